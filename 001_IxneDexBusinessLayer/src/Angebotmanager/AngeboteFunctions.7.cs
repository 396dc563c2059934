/*
 * Applies three kinds of stay-dependent price rules to the offers of one room inside an IBE
 * object: early-booking or last-minute discounts, short-stay surcharges and bonus discounts. Each
 * method loads the rules available for the hotel, language and stay through a configuration
 * helper. It then walks the room's List_Angebote and changes only offers whose arrival and
 * departure dates equal the passed dates and whose offer type the rule allows. Discounts are
 * written into dGesamtpreisRabatt and the daily price rows; surcharges go into dGesamtpreis, the
 * day rows and, when present, the discounted total. The methods share state only through the
 * offers they mutate: a discount uses an existing dGesamtpreisRabatt as its base, an early-booking
 * hit retypes the offer as Fruehbucher, each discount hit appends its label to sRabatt, and
 * failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    /// <summary> 
    /// Ein öffentliche Klasse. 
    /// <para>Hier sind alle Funktion enthalten für die Angebotsmanager-Funktion.</para>
    /// </summary> 
    public partial class AngeboteFunctions
    {
        /// <summary>
        /// Hinzufügen von Früh-/Last-Minute
        /// </summary>
        /// <param name="IBE_Temp">IBE</param>
        /// <param name="iIndex">Index</param>
        /// <param name="DateTime_Anreise">Anreise</param>
        /// <param name="DateTime_Abreise">Abreise</param>
        /// <param name="iTageAnreise">Tage Anreise</param>
        internal void Get_FruehbucherLastminute(ref IBE IBE_Temp, int iIndex, DateTime DateTime_Anreise, DateTime DateTime_Abreise, int iTageAnreise)
        {
            // Applies each available early-booking or last-minute rule to the offers of room
            // iIndex that match the given arrival and departure dates. The rule's price for the
            // offer's category is either a fixed amount or a percentage. The new discounted total
            // goes to dGesamtpreisRabatt, the saved amount comes off the first daily price row,
            // and the offer is retyped as Fruehbucher with the rule's label added to sRabatt. The
            // helper is created before the try so the catch block can log with it.
            Functions myFunction = new Functions();

            // Any exception from loading the rules or from indexing List_Zimmer with iIndex ends
            // in the catch block below.
            try
            {
                // The lookup receives hotel id, language, both dates, the night count as whole
                // days between them (12th to 15th gives 3), iTageAnreise and a caller tag; a null
                // result means nothing is applied.
                BusinessLayer.IBE.V5.Konfiguration.Fruehbucher_LastminuteFunctions fruehbucher = new BusinessLayer.IBE.V5.Konfiguration.Fruehbucher_LastminuteFunctions();

                //1. Alle (aktuelle) früh-/lastminuten holen, wo laut Gültigkeitszeitraum und Anreisezeitraum-Verfügbarkeit besteht.
                //Nur aktuelle (wo die Daten die aktuell-eingabe (von-bis) trifft). Gültig ist nur die Gültigkeitszeitraum (aktuell) oder die Ankunftszeitraum-Verfügbarkeit.
                List<Admin.Rabatte.Fruehbucher_LastMinute> list = fruehbucher.Get_FruehbucherLastminuteListeVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, DateTime_Anreise, DateTime_Abreise, DateTime_Abreise.Subtract(DateTime_Anreise).Days, iTageAnreise, "Angebotmanager");

                //Wenn irgendwelche Fr/LM vorhanden sind, dann die Angebote aktualisieren
                if (list != null)
                {
                    //2. Schauen ob das eine gültige Kategorie ist
                    for (int iHotdeal = 0; iHotdeal < list.Count; iHotdeal++)
                    {
                        //Jede Angebot durchgehen
                        if (IBE_Temp.List_Zimmer[iIndex].List_Angebote != null)
                        {
                            // The outer loop runs over the rules and this inner loop over the
                            // offers, so one rule is tried on every offer before the next rule
                            // starts.
                            for (int iAngebot = 0; iAngebot < IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count; iAngebot++)
                            {
                                //Anreise und Abreise-Datum von HotDeal prüfen, ob dieser HotDeal hier hinzugefügt werden soll
                                if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].DateTime_Anreise.Date == DateTime_Anreise.Date)
                                {
                                    // Only the Date parts are compared, so offers for the same
                                    // days match even when their times differ.
                                    if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].DateTime_Abreise.Date == DateTime_Abreise.Date)
                                    {
                                        // Stays false for any offer type the switch does not list,
                                        // so such offers are not discounted here.
                                        bool bHotdeal = false;
                                        // Fruehbucher has no case, so an offer retyped by an
                                        // earlier rule in the list is skipped by every later rule
                                        // and gets at most one early-booking or last-minute
                                        // discount per call.
                                        switch (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].enumAngebotArt)
                                        {
                                            // Each rule carries one flag per offer type that
                                            // allows it for that type.
                                            case EnumAngebotArt.Tagespreis:
                                                bHotdeal = list[iHotdeal].bTagespreis;
                                                break;
                                            case EnumAngebotArt.Arrangement:
                                                bHotdeal = list[iHotdeal].bArrangement;
                                                break;
                                            case EnumAngebotArt.HotDeal:
                                                bHotdeal = list[iHotdeal].bHotDeal;
                                                break;
                                        }

                                        // Next, the offer's category must be in the rule's
                                        // category list and active, and the rule must hold a
                                        // non-zero price for that category.
                                        if (bHotdeal == true)
                                        {
                                            //Anreise und Abreise-Datum stimmt überein.
                                            //KategorieId aus Angebot holen
                                            Guid KategorieId = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].KategorieId;

                                            //Ist in der HotDeal-Liste die Kategorie vorhanden?
                                            BusinessLayer.Kategorie kategorie = list[iHotdeal].L_K.FirstOrDefault(o => o.KId == KategorieId);

                                            //Kategorie gefunden
                                            if (kategorie != null && kategorie.bAktiv == true)
                                            {
                                                // The rule's price list is searched by the same
                                                // category id; with duplicates the first match is
                                                // used.
                                                BusinessLayer.Preis preis = list[iHotdeal].L_P.FirstOrDefault(o => o.KId == KategorieId);

                                                //Preis gefunden
                                                if (preis != null && preis.dPreis != 0)
                                                {
                                                    //alten Preis löschen.
                                                    double dTemp = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].dGesamtpreis;
                                                    // Holds the rule value: an amount to deduct for
                                                    // Betrag, otherwise a percentage.
                                                    double dGerabatterPreis = preis.dPreis;
                                                    // Will hold the money saved, which is later taken
                                                    // off the first daily price row.
                                                    double fruehbucher_Rabatt = 0;
                                                    // Overwritten by both branches below before it is
                                                    // read.
                                                    double fruehbucher_Rabatt_Wert = 999;

                                                    //wenn es schon einen rabatt gibt, dann gültigen rabatt holen
                                                    if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].dGesamtpreisRabatt > 0)
                                                    {
                                                        // A discount already applied becomes the base, so
                                                        // this rule stacks on it: with a total of 500 and an
                                                        // earlier discounted total of 450, a 10 percent rule
                                                        // gives 405, not 450.
                                                        dTemp = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].dGesamtpreisRabatt;
                                                    }


                                                    // Example Betrag: base 500 and rule value 40 give a
                                                    // new total of 460. Every other price type is
                                                    // treated as a percentage: base 500 and 10 give 500
                                                    // minus 50, so 450.
                                                    if (list[iHotdeal].enumPreisart == BusinessLayer.EnumPreisart.Betrag)
                                                    {
                                                        //Rabatt in Betrag ausrechnen
                                                        fruehbucher_Rabatt_Wert = Math.Round(dTemp - dGerabatterPreis, 2);
                                                    }
                                                    else
                                                    {
                                                        //Rabatt in Prozent ausrechnen
                                                        fruehbucher_Rabatt_Wert = Math.Round(dTemp - ((dGerabatterPreis / 100) * dTemp), 2);
                                                    }

                                                    // The saving is base minus new total, so 40 in the
                                                    // Betrag example and 50 in the percent example.
                                                    fruehbucher_Rabatt = Math.Round(dTemp - fruehbucher_Rabatt_Wert, 2);

                                                    //Gesamtpreis aktualisieren
                                                    IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].dGesamtpreisRabatt = fruehbucher_Rabatt_Wert;

                                                    //Tagespreis darin ändern
                                                    if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise.Count > 0)
                                                    {
                                                        // Whatever the sign of the rule value, the whole
                                                        // saving is taken off the first day row only; later
                                                        // day rows keep their prices.
                                                        if (dGerabatterPreis > 0)
                                                        {
                                                            // Example: a first-day price of 150 and a saving of
                                                            // 50 give 100; the lodging price of that day drops
                                                            // by the same amount.
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis - fruehbucher_Rabatt, 2);
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis - fruehbucher_Rabatt, 2);
                                                        }
                                                        else
                                                        {
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis - fruehbucher_Rabatt, 2);
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis - fruehbucher_Rabatt, 2);
                                                        }
                                                    }

                                                    // After retyping, Get_Kurzzeit and Get_Bonus decide
                                                    // through their bFruehbucher flags whether they
                                                    // still apply to this offer.
                                                    IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].enumAngebotArt = EnumAngebotArt.Fruehbucher;

                                                    // A comma separator is added only when a label
                                                    // already exists, so the first label has no leading
                                                    // comma.
                                                    if (string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].sRabatt) == false)
                                                    {
                                                        IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].sRabatt += ", ";
                                                    }
                                                    // The label is always taken from sBezDe, independent
                                                    // of IBE_Temp.sSprache.
                                                    IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].sRabatt += list[iHotdeal].sBezDe;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs hotel id, a fixed namespace text, the runtime type name, the method name,
                // the message and the stack trace.
                myFunction.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace; offers changed before the failure
                // stay changed, because IBE_Temp is mutated in place.
                throw;
            }
        }

        /// <summary>
        /// Kurzzeit
        /// </summary>
        /// <param name="IBE_Temp">IBE</param>
        /// <param name="iIndex">Index</param>
        /// <param name="DateTime_Anreise">Anreise</param>
        /// <param name="DateTime_Abreise">Abreise</param>
        internal void Get_Kurzzeit(ref IBE IBE_Temp, int iIndex, DateTime DateTime_Anreise, DateTime DateTime_Abreise)
        {
            // Adds short-stay surcharges to the daily price rows of the room's offers whose dates
            // match the given stay. Each day's surcharge is also added to the offer's dGesamtpreis
            // and, if one exists, to dGesamtpreisRabatt. Unlike the discount methods it works day
            // by day, and a day row that already carries a positive dPreisAufpreis is left alone.
            Functions myFunction = new Functions();

            // Exceptions are logged and rethrown in the catch block below.
            try
            {
                // The lookup gets the arrival date and the night count but neither the departure
                // date nor a days-before-arrival value; a null list or a null offer list leaves
                // everything unchanged.
                BusinessLayer.IBE.V5.Konfiguration.KurzzeitFunctions kurzzeit = new BusinessLayer.IBE.V5.Konfiguration.KurzzeitFunctions();

                //1. Alle (aktuelle) Kurzzeit holen, wo laut Gültigkeitszeitraum und Anreisezeitraum-Verfügbarkeit besteht.
                //Nur aktuelle (wo die Daten die aktuell-eingabe (von-bis) trifft). Gültig ist nur die Gültigkeitszeitraum (aktuell) oder die Ankunftszeitraum-Verfügbarkeit.
                List<Admin.Zusatzoptionen.Kurzzeit> list = kurzzeit.Get_KurzzeitVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, DateTime_Anreise, DateTime_Abreise.Subtract(DateTime_Anreise).Days, "Angebotsmanager");

                //Wenn irgendwelche Kurzzeit vorhanden sind, dann die Angebote aktualisieren
                if (list != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote != null)
                {
                    //2. Schauen ob das eine gültige Kategorie ist
                    for (int iKurzzeit = 0; iKurzzeit < IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count; iKurzzeit++)
                    {
                        //Jede Angebot durchgehen

                        //Anreise und Abreise-Datum von HotDeal prüfen, ob dieser HotDeal hier hinzugefügt werden soll
                        if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].DateTime_Anreise.Date == DateTime_Anreise.Date)
                        {
                            // The loop order is the reverse of Get_FruehbucherLastminute: offers
                            // outside, rules inside, so all rules are applied to one offer before
                            // the next offer is looked at.
                            if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].DateTime_Abreise.Date == DateTime_Abreise.Date)
                            {
                                // Rules are applied in list order. Because a day row marked with a
                                // positive surcharge is skipped, the first rule that adds a
                                // positive surcharge to a day is the only one applied to that day.
                                for (int iKurzzeit_Liste = 0; iKurzzeit_Liste < list.Count; iKurzzeit_Liste++)
                                {
                                    // Offer types missing in the switch leave this false, so they
                                    // get no surcharge.
                                    bool b_Kurzzeit_Liste = false;
                                    // Unlike the early-booking method, offers already typed
                                    // Fruehbucher are included, controlled by the rule's
                                    // bFruehbucher flag.
                                    switch (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].enumAngebotArt)
                                    {
                                        case EnumAngebotArt.Tagespreis:
                                            b_Kurzzeit_Liste = list[iKurzzeit_Liste].bTagespreis;
                                            break;
                                        case EnumAngebotArt.Arrangement:
                                            b_Kurzzeit_Liste = list[iKurzzeit_Liste].bArrangement;
                                            break;
                                        case EnumAngebotArt.HotDeal:
                                            b_Kurzzeit_Liste = list[iKurzzeit_Liste].bHotDeal;
                                            break;
                                        case EnumAngebotArt.Fruehbucher:
                                            b_Kurzzeit_Liste = list[iKurzzeit_Liste].bFruehbucher;
                                            break;
                                    }

                                    // Category, price and allowance lists must all be present; a
                                    // rule with any of them null is skipped instead of failing.
                                    if (b_Kurzzeit_Liste == true &&
                                        list[iKurzzeit_Liste].L_K != null &&
                                        list[iKurzzeit_Liste].L_P != null &&
                                        list[iKurzzeit_Liste].L_Z != null)
                                    {
                                        //Anreise und Abreise-Datum stimmt überein.
                                        //KategorieId aus Angebot holen
                                        Guid KategorieId = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].KategorieId;

                                        //Ist in der HotDeal-Liste die Kategorie vorhanden?
                                        BusinessLayer.Kategorie kategorie = list[iKurzzeit_Liste].L_K.FirstOrDefault(o => o.KId == KategorieId);

                                        //Kategorie gefunden
                                        if (kategorie != null && kategorie.bAktiv == true)
                                        {
                                            // A zero price or an offer without daily price rows
                                            // skips this rule for the offer.
                                            BusinessLayer.Preis preis = list[iKurzzeit_Liste].L_P.FirstOrDefault(o => o.KId == KategorieId);

                                            //Preis gefunden
                                            if (preis != null && preis.dPreis != 0 && IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise != null)
                                            {
                                                // One pass per daily price row; each row is checked
                                                // and charged on its own date.
                                                for (int iKurzzeit_Preis = 0; iKurzzeit_Preis < IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise.Count; iKurzzeit_Preis++)
                                                {
                                                    // A row already carrying a positive surcharge is not
                                                    // charged again; rows with zero or negative
                                                    // dPreisAufpreis are still processed.
                                                    if (!(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].dPreisAufpreis > 0))
                                                    {
                                                        // Only rules that are not valid throughout and use
                                                        // partial calculation filter by date; all other
                                                        // rules apply to every eligible day.
                                                        if (list[iKurzzeit_Liste].bDurchgehendGueltig == false && list[iKurzzeit_Liste].enumBerechnung == Admin.Zusatzoptionen.Kurzzeit.EnumBerechnung.Teil)
                                                        {
                                                            //Datum holen:
                                                            DateTime DateTime_Temp = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].DateTime_Datum.Date;

                                                            // The allowance entry for the day's year is found
                                                            // first, then the day itself in that entry's L_A
                                                            // list.
                                                            BusinessLayer.Zulassen zulassen = list[iKurzzeit_Liste].L_Z.FirstOrDefault(o => o.iJahr == DateTime_Temp.Year);

                                                            //Zulassen gefunden
                                                            if (zulassen != null)
                                                            {
                                                                //Aktiv suchen
                                                                BusinessLayer.Aktiv aktiv = zulassen.L_A.FirstOrDefault(o => o.Datum == DateTime_Temp);

                                                                //Wenn ein Eintrag vorhanden ist, dann muss der auf bAktiv sein, um diese Kurzzeit gültig zu machen.
                                                                if (aktiv != null)
                                                                {
                                                                    // Only an explicit inactive entry excludes the day;
                                                                    // a missing year entry or a missing day entry leaves
                                                                    // the day chargeable.
                                                                    if (aktiv.bAktiv == false)
                                                                    {
                                                                        // Skips only this day row; the loop goes on with the
                                                                        // next day of the same offer.
                                                                        continue;
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // The surcharge is computed from the day's current
                                                        // price and lodging price, which may already hold
                                                        // changes made by earlier rules or methods.
                                                        double dGesamtpreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].dPreis;
                                                        // The lodging price is surcharged separately, so a
                                                        // percentage rule scales it by its own value.
                                                        double dGesamtpreisLogis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].dPreisLogis;
                                                        // Rule value: an amount or a percentage, depending
                                                        // on enumPreisart.
                                                        double dAufpreis = preis.dPreis;

                                                        double dAufpreis_Aktuell = 0;
                                                        // Overwritten by each of the four price types below.
                                                        double dAufpreis_neu = 999;
                                                        // Starts at the current lodging price of the day.
                                                        double dAufpreis_neu_Logis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].dPreisLogis;

                                                        //Preis-Logis berechnungen
                                                        if (list[iKurzzeit_Liste].enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.Betrag)
                                                        {
                                                            // Example Betrag: a day price of 100 and a rule
                                                            // value of 20 give 120.
                                                            dAufpreis_neu = Math.Round(dGesamtpreis + dAufpreis, 2);
                                                            dAufpreis_neu_Logis = Math.Round(dGesamtpreisLogis + dAufpreis, 2);
                                                        }
                                                        else if (list[iKurzzeit_Liste].enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.Prozent)
                                                        {
                                                            // Example Prozent: a day price of 100 and a rule
                                                            // value of 10 give 110.
                                                            dAufpreis_neu = Math.Round(dGesamtpreis + ((dAufpreis / 100) * dGesamtpreis), 2);
                                                            dAufpreis_neu_Logis = Math.Round(dGesamtpreisLogis + ((dAufpreis / 100) * dGesamtpreisLogis), 2);
                                                        }
                                                        else if (list[iKurzzeit_Liste].enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.BetragProPerson)
                                                        {
                                                            // Example BetragProPerson: 20 per adult with
                                                            // iBelegungErwachsene 2 gives 100 plus 40, so 140;
                                                            // only the adult count is used.
                                                            dAufpreis_neu = Math.Round(dGesamtpreis + (dAufpreis * IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].iBelegungErwachsene), 2);
                                                            dAufpreis_neu_Logis = Math.Round(dGesamtpreisLogis + (dAufpreis * IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].iBelegungErwachsene), 2);
                                                        }
                                                        else if (list[iKurzzeit_Liste].enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.ProzentProPerson)
                                                        {
                                                            // Example ProzentProPerson: 10 percent of 100 times
                                                            // 2 adults gives 120.
                                                            dAufpreis_neu = Math.Round(dGesamtpreis + (((dAufpreis / 100) * dGesamtpreis) * IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].iBelegungErwachsene), 2);
                                                            dAufpreis_neu_Logis = Math.Round(dGesamtpreisLogis + (((dAufpreis / 100) * dGesamtpreisLogis) * IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].iBelegungErwachsene), 2);
                                                        }

                                                        // The day's surcharge is new minus old price, so 20,
                                                        // 10, 40 and 20 in the examples above; a negative
                                                        // rule value gives a negative difference that lowers
                                                        // the price.
                                                        dAufpreis_Aktuell = Math.Round(dAufpreis_neu - dGesamtpreis, 2);

                                                        // Only a positive rule value records the day's
                                                        // surcharge in dPreisAufpreis, which then blocks
                                                        // later rules for that day; with a negative value
                                                        // the day row stays open for further rules.
                                                        if (dAufpreis > 0)
                                                        {
                                                            //Kurzzeitaufpreiszeilen aktualisieren
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].dPreis = dAufpreis_neu;
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].dPreisLogis = dAufpreis_neu_Logis;
                                                            // This is the value the check on dPreisAufpreis at
                                                            // the start of the day loop reads.
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].dPreisAufpreis = dAufpreis_Aktuell;

                                                            //add
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].dGesamtpreis += dAufpreis_Aktuell;
                                                        }
                                                        else
                                                        {
                                                            //Kurzzeitaufpreiszeilen aktualisieren
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].dPreis = dAufpreis_neu;
                                                            // With a negative rule value the prices change but
                                                            // dPreisAufpreis keeps its old value.
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].List_Tagespreise[iKurzzeit_Preis].dPreisLogis = dAufpreis_neu_Logis;

                                                            //add
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].dGesamtpreis += dAufpreis_Aktuell;
                                                        }

                                                        //rabatt wird mitangepasst wenn vorhanden
                                                        if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].dGesamtpreisRabatt > 0)
                                                        {
                                                            // Keeps an existing discounted total in step with
                                                            // the surcharge so the discount stays the same
                                                            // amount; an offer without a discount only has
                                                            // dGesamtpreis raised.
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iKurzzeit].dGesamtpreisRabatt += dAufpreis_Aktuell;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Same logging as the other methods; day rows changed before the error keep their
                // new values.
                myFunction.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows with the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Bonus
        /// </summary>
        /// <param name="IBE_Temp">IBE</param>
        /// <param name="iIndex">Index</param>
        /// <param name="DateTime_Anreise">Anreise</param>
        /// <param name="DateTime_Abreise">Abreise</param>
        /// <param name="iTageAnreise">Tage Anreise</param>
        internal void Get_Bonus(ref IBE IBE_Temp, int iIndex, DateTime DateTime_Anreise, DateTime DateTime_Abreise, int iTageAnreise)
        {
            // Applies bonus discounts to the offers of room iIndex that match the given dates. It
            // handles four price types: a fixed amount off the total, a percentage off, an amount
            // per night, or a number of free nights taken from the cheapest days. Bonuses stack on
            // an existing discounted total, and a bonus whose bBonus flag is false stops further
            // bonuses for that offer.
            Functions myFunction = new Functions();

            // Errors are logged and rethrown in the catch block below.
            try
            {
                // The helper supplies the bonus rules available for this stay.
                BusinessLayer.IBE.V5.Konfiguration.BonusFunctions saisongrab = new BusinessLayer.IBE.V5.Konfiguration.BonusFunctions();

                // The lookup uses the room's own arrival and departure dates, while the night
                // count comes from the passed dates.
                List<Admin.Rabatte.Bonus> list = saisongrab.Get_BonusListeVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, "", IBE_Temp.List_Zimmer[iIndex].DateTime_Anreise.Date, IBE_Temp.List_Zimmer[iIndex].DateTime_Abreise.Date, DateTime_Abreise.Subtract(DateTime_Anreise).Days, iTageAnreise, "Angebotmanager");

                //Wenn irgendwelche Boni vorhanden sind, dann die Angebote aktualisieren
                if (list != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote != null)
                {
                    //nächte anzahl berechnen
                    int iZusatznaechte = DateTime_Abreise.Subtract(DateTime_Anreise).Days;

                    //2. Schauen ob das eine gültige Kategorie ist
                    for (int iAngebot = 0; iAngebot < IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count; iAngebot++)
                    {
                        //Jede Angebot durchgehen
                        //Anreise und Abreise-Datum von HotDeal prüfen, ob dieser HotDeal hier hinzugefügt werden soll
                        if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].DateTime_Anreise.Date == DateTime_Anreise.Date)
                        {
                            // Only offers whose dates equal the passed stay get a bonus; as in
                            // Get_Kurzzeit, all rules are tried on one offer before the next
                            // offer.
                            if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].DateTime_Abreise.Date == DateTime_Abreise.Date)
                            {
                                // Rules run in list order and stack, because each one reads the
                                // discounted total left by the previous one.
                                for (int iBonus = 0; iBonus < list.Count; iBonus++)
                                {
                                    // Offer types without a case leave this false, so they get no
                                    // bonus.
                                    bool bBonus = false;
                                    // Offers retyped as Fruehbucher are included when the rule's
                                    // bFruehbucher flag allows it.
                                    switch (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].enumAngebotArt)
                                    {
                                        case EnumAngebotArt.Tagespreis:
                                            bBonus = list[iBonus].bTagespreis;
                                            break;
                                        case EnumAngebotArt.Arrangement:
                                            bBonus = list[iBonus].bArrangement;
                                            break;
                                        case EnumAngebotArt.HotDeal:
                                            bBonus = list[iBonus].bHotDeal;
                                            break;
                                        case EnumAngebotArt.Fruehbucher:
                                            bBonus = list[iBonus].bFruehbucher;
                                            break;
                                    }
                                    // The category must be present and active in the rule, and the
                                    // rule must hold a non-zero price for it.
                                    if (bBonus == true)
                                    {
                                        //KategorieId aus Angebot holen
                                        Guid KategorieId = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].KategorieId;

                                        //Ist in der HotDeal-Liste die Kategorie vorhanden?
                                        BusinessLayer.Kategorie kategorie = list[iBonus].L_K.FirstOrDefault(o => o.KId == KategorieId);

                                        //Kategorie gefunden
                                        if (kategorie != null && kategorie.bAktiv == true)
                                        {
                                            // First price entry for the offer's category.
                                            BusinessLayer.Preis preis = list[iBonus].L_P.FirstOrDefault(o => o.KId == KategorieId);

                                            //Preis gefunden
                                            if (preis != null && preis.dPreis != 0)
                                            {
                                                //alten Preis löschen.
                                                double dTemp = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].dGesamtpreis;
                                                // Rule value: an amount, a percentage, an amount per
                                                // night or a count of free nights, depending on
                                                // enumPreisart.
                                                double dAktuellerPreis = preis.dPreis;
                                                // Each of the four price types overwrites it, and
                                                // the result becomes the new discounted total.
                                                double bonus_rabatt = 999;

                                                //wenn es schon einen rabatt gibt, dann gültigen rabatt holen
                                                if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].dGesamtpreisRabatt > 0)
                                                {
                                                    // An earlier discount becomes the base: a bonus of
                                                    // 20 on a discounted total of 450 gives 430.
                                                    dTemp = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].dGesamtpreisRabatt;
                                                }

                                                //1. Preis direkt berechnen
                                                if (list[iBonus].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.Betrag)
                                                {
                                                    // Example: base 500 and bonus 50 give 450; the whole
                                                    // 50 is taken off the first day row.
                                                    bonus_rabatt = Math.Round(dTemp - dAktuellerPreis, 2);
                                                    // Day rows change only when the offer has at least
                                                    // one.
                                                    if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise.Count > 0)
                                                    {
                                                        // Whatever the sign of the rule value, the full
                                                        // bonus amount comes off the first day's price and
                                                        // lodging price; later rows keep theirs.
                                                        if (dAktuellerPreis > 0)
                                                        {
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis - dAktuellerPreis, 2);
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis - dAktuellerPreis, 2);
                                                        }
                                                        else
                                                        {
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis - dAktuellerPreis, 2);
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis - dAktuellerPreis, 2);
                                                        }
                                                    }
                                                }
                                                else if (list[iBonus].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.Prozent)
                                                {
                                                    // Example: base 500 and 10 percent give a new total
                                                    // of 450.
                                                    bonus_rabatt = Math.Round(dTemp - ((dAktuellerPreis / 100) * dTemp), 2);

                                                    // The saving itself, 50 in the example, which is
                                                    // taken off the first day row without rounding.
                                                    double ddd = Math.Round(dTemp - bonus_rabatt, 2);

                                                    if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise.Count > 0)
                                                    {
                                                        // Both branches reduce the first day's price and
                                                        // lodging price by the saving; only a non-positive
                                                        // rule value also adds the negative saving to
                                                        // dPreisAufpreis.
                                                        if (dAktuellerPreis > 0)
                                                        {
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis - ddd;
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis - ddd;
                                                        }
                                                        else
                                                        {
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreis - ddd;
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisLogis - ddd;
                                                            // Adding minus the saving lowers dPreisAufpreis by
                                                            // that amount.
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisAufpreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[0].dPreisAufpreis + (ddd * -1);
                                                        }
                                                    }
                                                }
                                                else if (list[iBonus].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.BetragProTag)
                                                {
                                                    // Example: 3 nights at 15 per night turn a base of
                                                    // 450 into 405.
                                                    bonus_rabatt = Math.Round(dTemp - (dAktuellerPreis * iZusatznaechte), 2);

                                                    // The per-night amount also comes off every day row,
                                                    // so with 3 rows each loses 15, matching the 45 off
                                                    // the total when the row count equals the night
                                                    // count.
                                                    if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise != null)
                                                    {
                                                        for (int iTemp = 0; iTemp < IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise.Count; iTemp++)
                                                        {
                                                            // Both branches subtract the amount from price and
                                                            // lodging price; only a non-positive value also
                                                            // changes dPreisAufpreis.
                                                            if (dAktuellerPreis > 0)
                                                            {
                                                                IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis - dAktuellerPreis, 2);
                                                                IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreisLogis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreisLogis - dAktuellerPreis, 2);
                                                            }
                                                            else
                                                            {
                                                                IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis - dAktuellerPreis, 2);
                                                                IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreisLogis = Math.Round(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreisLogis - dAktuellerPreis, 2);
                                                                // Adding minus the rule value lowers dPreisAufpreis
                                                                // by it, or raises it when the value is negative.
                                                                IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreisAufpreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreisAufpreis + (dAktuellerPreis * -1);
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (list[iBonus].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.AnzahlNaechte)
                                                {
                                                    // The rule value is read as a number of free nights,
                                                    // rounded to the nearest whole number by
                                                    // Convert.ToInt32, so 2.0 gives 2.
                                                    int iBonusNaechte = System.Convert.ToInt32(dAktuellerPreis);

                                                    // Starts from the base total; each free night then
                                                    // subtracts that night's price.
                                                    bonus_rabatt = dTemp;

                                                    // One pass per free night; each pass zeroes the
                                                    // cheapest remaining positive day.
                                                    for (int iLoop = 0; iLoop < iBonusNaechte; iLoop++)
                                                    {
                                                        // -1 means no day row qualified in this pass.
                                                        int intergerIndex = -1;
                                                        // Only day prices above zero and below this starting
                                                        // value can be chosen.
                                                        double double_Preis_Naechter_pP = 99999;

                                                        // This first search finds a day only while the
                                                        // offer's sRabatt is still empty, since that
                                                        // condition does not depend on the row.
                                                        for (int iTemp = 0; iTemp < IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise.Count; iTemp++)
                                                        {
                                                            if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis < double_Preis_Naechter_pP && IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis > 0 && string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].sRabatt) == true)
                                                            {
                                                                double_Preis_Naechter_pP = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis;
                                                                intergerIndex = iTemp;
                                                            }
                                                        }

                                                        // When the first search found nothing, for example
                                                        // because a label is already present, the same
                                                        // search runs again without the sRabatt condition.
                                                        if (intergerIndex == -1)
                                                        {
                                                            double_Preis_Naechter_pP = 99999;
                                                            for (int iTemp = 0; iTemp < IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise.Count; iTemp++)
                                                            {
                                                                // The strict less-than keeps the earliest row when
                                                                // several days share the lowest price.
                                                                if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis < double_Preis_Naechter_pP && IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis > 0)
                                                                {
                                                                    double_Preis_Naechter_pP = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[iTemp].dPreis;
                                                                    intergerIndex = iTemp;
                                                                }
                                                            }
                                                        }
                                                        
                                                        // When every day row is already zero, the remaining
                                                        // free nights are skipped.
                                                        if (intergerIndex != -1)
                                                        {
                                                            // Example: rows 100, 80 and 90 with base 270 and 2
                                                            // free nights; the first pass zeroes 80 and the
                                                            // second 90, leaving a total of 100.
                                                            bonus_rabatt = bonus_rabatt - IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[intergerIndex].dPreis;

                                                            // A zeroed row fails the greater-than-zero test, so
                                                            // a later pass cannot pick it again.
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[intergerIndex].dPreis = 0;
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].List_Tagespreise[intergerIndex].dPreisLogis = 0;
                                                        }
                                                    }
                                                }

                                                //Gesamtpreis aktualisieren
                                                IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].dGesamtpreisRabatt = bonus_rabatt;

                                                // The separator is added only when a label exists,
                                                // so labels form a comma-separated list.
                                                if (string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].sRabatt) == false)
                                                {
                                                    IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].sRabatt += ", ";
                                                }
                                                // The label is taken from the rule's sBezDe,
                                                // whatever the language.
                                                IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAngebot].sRabatt += list[iBonus].sBezDe;

                                                //wenn nur 1 angeboten ist, dann wird den löschen die schleife
                                                if (list[iBonus].bBonus == false)
                                                {
                                                    // A bonus with bBonus false is the last one applied
                                                    // to this offer, and rules after it in the list are
                                                    // not tried for it; a true flag lets further bonuses
                                                    // stack.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Same logging as the other methods; changes made before the error remain in
                // IBE_Temp.
                myFunction.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows with the original stack trace.
                throw;
            }
        }


    }
}

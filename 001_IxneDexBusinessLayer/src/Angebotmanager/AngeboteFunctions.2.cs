/*
 * Saves a booking offer as reservation rows inside one TransactionScope, and only does so once
 * Check_Verfuegbarkeiten has confirmed availability for the IBE object. Each selected offer of
 * each room becomes its own RESERVIERUNG row. All of these rows share one reservation number and
 * one time-derived code, and the room index tells them apart. Daily prices, booked extras and
 * guests go into child tables keyed by the reservation id. The method writes the generated numbers
 * back into the IBE object it was passed by reference, and it can send an email about sold-out
 * categories. Any exception is logged and rethrown, so the scope ends without Complete.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Transactions;
using IxneDex.Database;
using IxneDex.Translation.IBE;
using IxneDex.Translation.Admin;
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.IBE.V5;
using System.Reflection;

namespace IxneDex.BusinessLayer.Angebotmanager
{
     using Verfuegbarkeit = global::IxneDex.BusinessLayer.IBE.V5.Verfuegbarkeit;
     /// <summary>
     /// Klasse Angebote &amp; Reservierungen.
     /// </summary>
     public partial class AngeboteFunctions
     {
          #region Methoden
          /// <summary>
          /// Legt die Reservierung in der Datenbank an
          /// </summary>
          /// <param name="IBE_Temp">Referenz: Objekt</param>
          /// <param name="bVormerkungZahlung">Indikator: Zahlung vormerken</param>
          /// <returns>
          /// True = Daten gefunden 
          /// False = Fehler beim Erstellen oder keine Daten gefunden
          /// </returns>
          public Boolean Save_Angebot(ref IBE IBE_Temp, Boolean bVormerkungZahlung)
          {
               //------------------------------------------------------------------------------------
               // Deklaration
               //
               Functions clsFunctions = new Functions();
               // The database helper is shared by every insert below and also supplies the new
               // reservation number.
               SqlFunctions clsDb = new SqlFunctions();
 
               // Salutation texts default to English and switch to German for German-language
               // requests. They are resolved once per call and reused for both the booker and
               // every guest.
               String sAnredeFrau;
               String sAnredeHerr;

               // Check_Verfuegbarkeiten fills this list through ref. After the rows are saved, it
               // decides whether a sold-out email is sent.
               List<BusinessLayer.IBE.V5.Verfuegbarkeit> listVerfuegbarkeit_Unbuchbar;
               // Starts as the id used to request the reservation number. Each selected offer then
               // replaces it, so after the offer loop it holds the id of the last RESERVIERUNG row
               // written.
               Guid guidReservierung;
               Int32 iReservierungsnummer;
               Int32 iReservierungscode;
               Boolean bSix;
               DateTime dtJetzt;
               Int32 iZi;
               Int32 iAn;
               Boolean bSix_Payone;
               Boolean bSix_Inaktiv;
               // The overnight price may first take a discounted value and then lose the meal
               // price. What remains goes into GESAMTPREIS_UEBERNACHTUNG.
               Double dGesamtpreisUebernachtung;
               Guid guidVerpflegungenId;
               Double dGesamtpreisVerpflegung;
               String sAnredeBesteller;
               DateTime dtKreditkartenInhaberGueltigBis;
               Int32 iA;
               String sSql;

               try
               {
                    //------------------------------------------------------------------------------------
                    // Initialisierung
                    //
                    sAnredeFrau = "Ms.";
                    sAnredeHerr = "Mr.";
                    // Upper-casing before Contains means "de", "de-DE" and "DE-AT" all select the
                    // German salutations. Any other value keeps "Ms." and "Mr.".
                    if (IBE_Temp.sSprache.ToUpper().Contains("DE"))
                    {
                         sAnredeFrau = "Frau";
                         sAnredeHerr = "Herr";
                    }
                    listVerfuegbarkeit_Unbuchbar = new List<BusinessLayer.IBE.V5.Verfuegbarkeit>();
                    
                    // Nothing is committed unless Complete is reached on the success path.
                    // Returning false or throwing disposes the scope without Complete, so the
                    // inserts made inside it are not committed.
                    using (TransactionScope transactionScope = new TransactionScope())
                    {
                         // Nothing is written when the availability check fails. The method then
                         // returns false at the end of the using block.
                         if (clsFunctions.Check_Verfuegbarkeiten(ref listVerfuegbarkeit_Unbuchbar, IBE_Temp))
                         {                              
                              //------------------------------------------------------------------------------------
                              // Erstelle GUID
                              //
                              guidReservierung = Guid.NewGuid();

                              //------------------------------------------------------------------------------------
                              // Erstelle neue Reservierungsnummer
                              //
                              iReservierungsnummer = 0;
                              // Both numbers start at zero and are assigned right after. One
                              // reservation number and one code are shared by all rooms and offers
                              // saved in this call.
                              iReservierungscode = 0;

                              bSix = false;
                              // The freshly created id is passed to number generation. The
                              // reservation rows themselves get new ids per offer further down.
                              iReservierungsnummer = clsDb.Get_NeueReservierungsnnummer(guidReservierung);
                              dtJetzt = DateTime.Now;
                              // The code is the plain sum of the timestamp components, not a
                              // concatenation. With month and day at least 1 and the rest at least
                              // 0, it lies between the year plus 2 and the year plus 1206
                              // (12+31+23+59+59+999).
                              iReservierungscode = (dtJetzt.Year + dtJetzt.Month + dtJetzt.Day + dtJetzt.Hour + dtJetzt.Minute + dtJetzt.Second + dtJetzt.Millisecond);
                              
                              //------------------------------------------------------------------------------------
                              // Gutschein
                              //
                              if (IBE_Temp.sGutscheinNr != null && IBE_Temp.dGutscheinBetrag > 0)
                              {
                                   // If booking the voucher payment fails, the voucher number and
                                   // amount are cleared. The rows then store an empty voucher and
                                   // an amount of 0 instead of the requested values.
                                   if (new BusinessLayer.IBE.V5.Konfiguration.VoucherFunctions().Set_GutscheinZahlung(IBE_Temp.sHotelId, IBE_Temp.sGutscheinNr, IBE_Temp.dGutscheinBetrag) == false)
                                   {
                                        IBE_Temp.sGutscheinNr = "";
                                        IBE_Temp.dGutscheinBetrag = 0;
                                   }
                              }

                              //------------------------------------------------------------------------------------
                              // Prüfe Quelle
                              //
                              if (clsFunctions.Check_Eingaben(IBE_Temp.sQuelle, true, -1) == "")
                              {
                                   // When Check_Eingaben yields an empty string for the source,
                                   // "cleo" becomes the stored QUELLE. This value is written back
                                   // into the passed object.
                                   IBE_Temp.sQuelle = "cleo";
                              }

                              //------------------------------------------------------------------------------------
                              // Erstelle Anschreiben Zeitstempel
                              //
                              if (IBE_Temp.DateTime_AngebotFreihalten == DateTime.MinValue)
                              {
                                   // An unset hold timestamp (DateTime.MinValue) becomes the
                                   // current time. It is saved as VORMERKUNG_ANGEBOT_GUELTIG_BIS
                                   // for every row.
                                   IBE_Temp.DateTime_AngebotFreihalten = DateTime.Now;
                              }

                              //------------------------------------------------------------------------------------
                              // Erstelle Reservierung
                              //
                              if (IBE_Temp.List_Zimmer != null)
                              {
                                   // The loop index iZi is stored as RESERVIERUNGSZUSATZ. It is
                                   // also appended to the per-room number and code, so the room
                                   // order defines those suffixes.
                                   for (iZi = 0; iZi < IBE_Temp.List_Zimmer.Count; iZi++)
                                   {
                                        //------------------------------------------------------------------------------------
                                        // Prüfe die Buchungsintervall
                                        //
                                        if (IBE_Temp.List_Zimmer[iZi].DateTime_Buchungsdatum == DateTime.MinValue)
                                        {
                                             // A room without a booking date gets the current
                                             // time. That value is written to BUCHUNGSDATUM for
                                             // each of its offer rows.
                                             IBE_Temp.List_Zimmer[iZi].DateTime_Buchungsdatum = DateTime.Now;
                                        }

                                        //------------------------------------------------------------------------------------
                                        // Angebot
                                        //
                                        if (IBE_Temp.List_Zimmer[iZi].List_Angebote != null)
                                        {
                                             for (iAn = 0; iAn < IBE_Temp.List_Zimmer[iZi].List_Angebote.Count; iAn++)
                                             {
                                                  // Only selected offers are saved. A room with
                                                  // several selected offers produces several
                                                  // RESERVIERUNG rows with the same number and suffix
                                                  // but different ids.
                                                  if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].bAusgewaehlt == true)
                                                  {
                                                       // Each saved offer gets its own id, so its daily
                                                       // prices and extras attach to that row only.
                                                       guidReservierung = Guid.NewGuid();

                                                       // bSix_Inaktiv starts as the inverse of the
                                                       // interface check. It is forced to true only when
                                                       // bSix and bSix_Payone are both true. These flags
                                                       // feed ABGEHOLT, ABGEHOLT_STORNO, ABGEHOLT_AENDERUNG
                                                       // and ABGEHOLT_VORMERKUNG_ANGEBOT.
                                                       bSix_Payone = clsFunctions.Check_SchnittstellenAktiv(IBE_Temp.sHotelId, false, true);
                                                       bSix_Inaktiv = !(bSix_Payone);
                                                       if (bSix == true && bSix_Payone == true)
                                                       {
                                                            bSix_Inaktiv = true;
                                                       }

                                                       dGesamtpreisUebernachtung = IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].dGesamtpreis;

                                                       // The offer's meal id is the starting value. The
                                                       // meal loop below may replace it with the first
                                                       // matching meal entry's id.
                                                       guidVerpflegungenId = IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].VerpflegungId;
                                                       dGesamtpreisVerpflegung = 0;

                                                       sAnredeBesteller = "";
                                                       // This default of 1 January of the current year is
                                                       // stored whenever the card expiry string is missing,
                                                       // too short or fails to parse.
                                                       dtKreditkartenInhaberGueltigBis = new DateTime(DateTime.Now.Year, 1, 1);

                                                       //------------------------------------------------------------------------------------
                                                       // Prüfe Rabatt
                                                       //
                                                       if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].dGesamtpreisRabatt > 0)
                                                       {
                                                            // A positive discounted total replaces the normal
                                                            // total. A discount of 0 or less keeps dGesamtpreis.
                                                            dGesamtpreisUebernachtung = IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].dGesamtpreisRabatt;
                                                       }
                                                       // The room total is set here, before the meal price
                                                       // is subtracted. So it keeps the meal included and
                                                       // then grows by the extras. With several selected
                                                       // offers, the last one's values win.
                                                       IBE_Temp.List_Zimmer[iZi].dGesamtpreis = dGesamtpreisUebernachtung;

                                                       //------------------------------------------------------------------------------------
                                                       // Prüfe die Verpflegung
                                                       //
                                                       if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Verpflegungen != null && IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Verpflegungen.Count > 0)
                                                       {
                                                            for (iA = 0; iA < IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Verpflegungen.Count; iA++)
                                                            {
                                                                 // The first entry that is active, mandatory, or
                                                                 // equal to the offer's meal id wins, and break stops
                                                                 // the search. Example: total 500 with a matching
                                                                 // meal priced 80 stores 420 as overnight and 80 as
                                                                 // meal.
                                                                 if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Verpflegungen[iA].bAktiv == true || IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Verpflegungen[iA].bBuchungPflicht == true || IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Verpflegungen[iA].Id == guidVerpflegungenId)
                                                                 {
                                                                      // The chosen entry's id replaces the offer's meal
                                                                      // id. This can differ from the offer's own id when
                                                                      // an earlier entry is active or mandatory.
                                                                      guidVerpflegungenId = IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Verpflegungen[iA].Id;
                                                                      dGesamtpreisVerpflegung = IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Verpflegungen[iA].dPreis;

                                                                      dGesamtpreisUebernachtung = dGesamtpreisUebernachtung - dGesamtpreisVerpflegung;

                                                                      break;
                                                                 }
                                                            }
                                                       }

                                                       //------------------------------------------------------------------------------------
                                                       // Prüfe die Extraleistung
                                                       //
                                                       if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen != null)
                                                       {
                                                            // Only extras with a positive quantity count.
                                                            // Quantity times price is added to the room total;
                                                            // for example, 2 × 15 adds 30.
                                                            for (iA = 0; iA < IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen.Count; iA++)
                                                            {
                                                                 if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen[iA].iMenge > 0)
                                                                 {
                                                                      IBE_Temp.List_Zimmer[iZi].dGesamtpreis = IBE_Temp.List_Zimmer[iZi].dGesamtpreis + (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen[iA].iMenge * IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen[iA].dPreis);
                                                                 }
                                                            }
                                                       }

                                                       //------------------------------------------------------------------------------------
                                                       // Anrede aus Enumerator erstellen
                                                       //
                                                       if (IBE_Temp.enumBestellerAnrede == EnumAnrede.Frau)
                                                       {
                                                            // Salutations other than Frau or Herr leave an empty
                                                            // string. The numeric enum value is still stored
                                                            // separately in RECHNUNG_ANREDE_ENUM.
                                                            sAnredeBesteller = sAnredeFrau;
                                                       }
                                                       else if (IBE_Temp.enumBestellerAnrede == EnumAnrede.Herr)
                                                       {
                                                            sAnredeBesteller = sAnredeHerr;
                                                       }

                                                       //------------------------------------------------------------------------------------
                                                       // Kreditkarte Gültigkeit
                                                       //
                                                       if (!String.IsNullOrEmpty(IBE_Temp.sKKGueltigBis) && IBE_Temp.sKKGueltigBis.Length > 6)
                                                       {
                                                            // The expiry is read as month from characters 0–1
                                                            // and year from characters 3–6, so it needs a
                                                            // separator at index 2. The day is the month's last
                                                            // day; "02/2028" gives 29 February.
                                                            try
                                                            {
                                                                 dtKreditkartenInhaberGueltigBis = new DateTime(Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(3, 4)),
                                                                                                                Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(0, 2)),
                                                                                                                DateTime.DaysInMonth(Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(3, 4)), Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(0, 2))));
                                                            }
                                                            catch (Exception exc)
                                                            {
                                                                 // A parse failure is only logged and saving
                                                                 // continues with the default expiry. The outer catch
                                                                 // and the transaction are not affected.
                                                                 clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
                                                            }
                                                       }

                                                       //------------------------------------------------------------------------------------
                                                       // Defaultwert
                                                       //
                                                       if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].Stornofrist == DateTime.MinValue)
                                                       {
                                                            // An unset cancellation deadline defaults to the
                                                            // room's arrival date at midnight. It is written
                                                            // back into the offer and saved as STORNOFRIST.
                                                            IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].Stornofrist = IBE_Temp.List_Zimmer[iZi].DateTime_Anreise.Date;
                                                       }

                                                       //------------------------------------------------------------------------------------
                                                       // Erstelle SQL-Befehl
                                                       //
                                                       sSql = "insert RESERVIERUNG (" +
                                                              "ID, VERPFLEGUNG_ID, KATEGORIE_ID, ARRANGEMENT_ID, HOTEL_ID, " +
                                                              "RESERVIERUNGSNUMMER, RESERVIERUNGSCODE, RESERVIERUNGSZUSATZ, " +
                                                              "FREMDSYSTEM_RESERVIERUNG_ID, FREMDSYSTEM_RESERVIERUNG_NUMMER, " +
                                                              "STORNIERT, BEARBEITET, ANREISE, ABREISE, " +
                                                              "ANZAHL_ERWACHSENE, ANZAHL_KINDER, ALTER_KIND1, ALTER_KIND2, ALTER_KIND3, ALTER_KIND4, ALTER_KIND5, " +
                                                              "ALTER_KIND6, ALTER_KIND7, ALTER_KIND8, ALTER_KIND9, ALTER_KIND10, BUCHUNGSCODE, WAEHRUNG, " +
                                                              "GESAMTPREIS_UEBERNACHTUNG, GESAMTPREIS_VERPFLEGUNG, GESAMTPREIS_EXTRALEISTUNG, " +
                                                              "RECHNUNG_ANREDE, RECHNUNG_VORNAME, RECHNUNG_NACHNAME, RECHNUNG_FIRMA, RECHNUNG_TITEL, " +
                                                              "RECHNUNG_STRASSE, RECHNUNG_PLZ, RECHNUNG_ORT, RECHNUNG_TELEFON, RECHNUNG_FAX, RECHNUNG_EMAIL, " +
                                                              "SONDERWUENSCHE, NEWSLETTER, SIX_TRANSACTION_ID, QUELLE, BUCHUNGSDATUM, " +
                                                              "KREDITKARTE_GUELTIGBIS, KREDITKARTE_INHABER, KREDITKARTE_TOKEN_CVV, KREDITKARTE_TOKEN_NUMMER, RECHNUNG_ANREDE_ENUM, ABGEHOLT, ABGEHOLT_STORNO, RECHNUNG_LAND, KREDITKARTE_TYP, KREDITKARTE_BETRAG, KREDITKARTE_WAEHRUNG, VORAUSZAHLUNG, BUCHUNGSGARANTIE, STORNOFRIST, XML, ANGEBOT_ART, STORNOFRIST_UHRZEIT, GUTSCHEIN_NUMMER, GUTSCHEIN_BETRAG, ABGEHOLT_AENDERUNG, AENDERUNG, BEZAHLT, GARANTIE, ANZAHLUNG, VORMERKUNG_ZAHLUNG, RABATT, SIX_REQUEST_TOKEN, HOBEX_CHECKOUT_ID, HOBEX_TRANSACTION_ID, VORMERKUNG_ANGEBOT, VORMERKUNG_ANGEBOT_GUELTIG_BIS, ABGEHOLT_VORMERKUNG_ANGEBOT, ANGEBOT_NUMMER, KREDITKARTE_BETRAG_ZIMMER) " +
                                                              "values ('" + guidReservierung.ToString() + "', '" + guidVerpflegungenId.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].KategorieId.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].ArrangementId.ToString() + "', N'" +
                                                              clsFunctions.Check_Eingaben(IBE_Temp.sHotelId, true, 50) + "', '" + iReservierungsnummer.ToString() + "', '" + iReservierungscode.ToString() + "', '" + iZi.ToString() + "', N'', N'', '" + false.ToString() + "', '" + false.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].DateTime_Anreise.Date + "', '" + IBE_Temp.List_Zimmer[iZi].DateTime_Abreise.Date + "', '" +
                                                              IBE_Temp.List_Zimmer[iZi].iAnzahlErwachsene.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAnzahlKinder.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAlterKind1.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAlterKind2.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAlterKind3.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAlterKind4.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAlterKind5.ToString() + "', '" +
                                                              IBE_Temp.List_Zimmer[iZi].iAlterKind6.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAlterKind7.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAlterKind8.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAlterKind9.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].iAlterKind10.ToString() + "', N'', '" + ((Int32)IBE_Temp.enumWaehrung).ToString() + "', '" +
                                                              dGesamtpreisUebernachtung.ToString().Replace(",", ".") + "', '" + dGesamtpreisVerpflegung.ToString().Replace(",", ".") + "', '" + Get_GesamtpreisExtraleistung(IBE_Temp, iZi, iAn).ToString().Replace(",", ".") + "', N'" +
                                                              clsFunctions.Check_Eingaben(sAnredeBesteller, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerVorname, true, 100) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerNachname, true, 100) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerFirma, true, 200) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerTitel, true, 50) + "', N'" +
                                                              clsFunctions.Check_Eingaben(IBE_Temp.sBestellerStrasse, true, 200) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerPlz, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerOrt, true, 100) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerTelefon, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerFax, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerEmail, true, 100) + "', N'" +
                                                              clsFunctions.Check_Eingaben(IBE_Temp.sBestellerZusatzinfo, true, -1) + "', '" + IBE_Temp.bNews.ToString() + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sSixTransactionId, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sQuelle, true, 50) + "', '" + IBE_Temp.List_Zimmer[iZi].DateTime_Buchungsdatum.ToString() + "', '" +
                                                              dtKreditkartenInhaberGueltigBis.ToString() + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sKKInhaber, true, 100) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sTokenKKCvv, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sTokenKK, true, 50) + "', '" + ((Int32)IBE_Temp.enumBestellerAnrede).ToString() + "', '" + bSix_Inaktiv.ToString() + "', '" + (!bSix_Payone).ToString() + "', '" + ((Int32)IBE_Temp.enumBestellerLand).ToString() + "', N'" +
                                                              clsFunctions.Check_Eingaben(IBE_Temp.sKKTyp, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sKKBetrag, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sKKWaehrung, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].sVorauszahlung, true, 500) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].sBuchungsgarantie, true, 500) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].sStornofrist, true, 500) + "', N'', '" +
                                                              ((Int32)IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].enumAngebotArt).ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].Stornofrist.ToString() + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sGutscheinNr, true, 50) + "', '" + IBE_Temp.dGutscheinBetrag.ToString().Replace(",", ".") + "', '" + (!bSix_Payone).ToString() + "', '" + bSix.ToString() + "', '" +
                                                              IBE_Temp.bBezahlt.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].bGarantie.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].dAnzahlung.ToString().Replace(",", ".") + "', '" + bVormerkungZahlung.ToString() + "', '" + clsFunctions.Check_Eingaben(IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].sRabatt, true, -1) + "', N'" +
                                                              clsFunctions.Check_Eingaben(IBE_Temp.sSixToken, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sHobexCheckoutId, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sHobexTransactionId, true, 50) + "', '" + IBE_Temp.bAngebotFreihalten.ToString() + "', '" + IBE_Temp.DateTime_AngebotFreihalten.ToString() + "', '" + bSix_Inaktiv.ToString() + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.sAngebotNummer, true, -1) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.List_Zimmer[iZi].sKKBetrag, true, 50) + "')";

                                                       //------------------------------------------------------------------------------------
                                                       // Speichere Reservierung
                                                       //
                                                       clsDb.Save_DataToDatabase(sSql, false);
                                                       // The row written above holds the prices, the
                                                       // booker's address, card data, voucher values and
                                                       // interface flags. Decimals have commas replaced by
                                                       // dots, so a German-formatted 420,5 becomes 420.5.
                                                       // Each RESERVIERUNG insert is then logged with its
                                                       // id and full SQL text.
                                                       clsFunctions.Write_ProtokollDaten(null, null, "ERSTELLEN", "Reservierung", this.GetType().ToString() + " - " + MethodInfo.GetCurrentMethod().Name, IBE_Temp.sHotelId, guidReservierung.ToString(), sSql);

                                                       //------------------------------------------------------------------------------------
                                                       // Speichere Tagespreis
                                                       //
                                                       if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Tagespreise != null)
                                                       {
                                                            // One RESERVIERUNG_PREISE row per daily price is
                                                            // created, each with a fresh id, linked to the
                                                            // current offer's reservation id, and with the
                                                            // price's comma turned into a dot.
                                                            for (Int32 i = 0; i < IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Tagespreise.Count; i++)
                                                            {
                                                                 //------------------------------------------------------------------------------------
                                                                 // Erstelle SQL-Befehl
                                                                 //
                                                                 sSql = "insert RESERVIERUNG_PREISE (" +
                                                                        "ID, RESERVIERUNG_ID, DATUM, PREIS) " +
                                                                        "values ('" + Guid.NewGuid().ToString() + "', '" + guidReservierung.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Tagespreise[i].DateTime_Datum.Date + "', '" +
                                                                        IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Tagespreise[i].dPreis.ToString().Replace(",", ".") + "')";

                                                                 //------------------------------------------------------------------------------------
                                                                 // Speichere Tagespreis
                                                                 //
                                                                 clsDb.Save_DataToDatabase(sSql, false);
                                                            }
                                                       }

                                                       //------------------------------------------------------------------------------------
                                                       // Speichere Extraleistung
                                                       //
                                                       if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen != null)
                                                       {
                                                            for (Int32 i = 0; i < IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen.Count; i++)
                                                            {
                                                                 // The same positive-quantity rule as the price
                                                                 // calculation applies. Each booked extra is stored
                                                                 // with quantity, price, pricing type and unit price
                                                                 // under the current offer's reservation id.
                                                                 if (IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen[i].iMenge > 0)
                                                                 {
                                                                      //------------------------------------------------------------------------------------
                                                                      // Erstelle SQL-Befehl
                                                                      //
                                                                      sSql = "insert RESERVIERUNG_EXTRALEISTUNG (" +
                                                                             "ID, RESERVIERUNG_ID, EXTRALEISTUNG_ID, ANZAHL, PREIS, PREISART, EINZELPREIS) " +
                                                                             "values ('" + Guid.NewGuid().ToString() + "', '" + guidReservierung.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen[i].Id.ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen[i].iMenge.ToString() + "', '" +
                                                                             IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen[i].dPreis.ToString().Replace(",", ".") + "', '" + ((Int32)IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen[i].enumPreisgestaltung).ToString() + "', '" + IBE_Temp.List_Zimmer[iZi].List_Angebote[iAn].List_Extraleistungen[i].dEinzelpreis.ToString().Replace(",", ".") + "')";

                                                                      //------------------------------------------------------------------------------------
                                                                      // Speichere Extraleistung
                                                                      //
                                                                      clsDb.Save_DataToDatabase(sSql, false);
                                                                 }
                                                            }
                                                       }
                                                  }
                                             }
                                        }

                                        //------------------------------------------------------------------------------------
                                        // Übergebene Gäste
                                        //
                                        if (IBE_Temp.List_Zimmer[iZi].List_Gaeste != null)
                                        {
                                             // Guests are linked to guidReservierung as left by
                                             // the offer loop, which is the last offer row
                                             // written. Moving this block changes which
                                             // reservation row the guests belong to.
                                             for (Int32 iG = 0; iG < IBE_Temp.List_Zimmer[iZi].List_Gaeste.Count; iG++)
                                             {
                                                  //------------------------------------------------------------------------------------
                                                  // Anrede aus Enumerator erstellen
                                                  //
                                                  sAnredeBesteller = "";
                                                  // The salutation is reset per guest so that an
                                                  // unknown salutation does not inherit the previous
                                                  // guest's or the booker's text.
                                                  if (IBE_Temp.List_Zimmer[iZi].List_Gaeste[iG].enumAnrede == EnumAnrede.Frau)
                                                  {
                                                       sAnredeBesteller = sAnredeFrau;
                                                  }
                                                  else if (IBE_Temp.List_Zimmer[iZi].List_Gaeste[iG].enumAnrede == EnumAnrede.Herr)
                                                  {
                                                       sAnredeBesteller = sAnredeHerr;
                                                  }

                                                  //------------------------------------------------------------------------------------
                                                  // Geburtsdatum
                                                  //
                                                  String sGeburtsdatum = "";

                                                  //------------------------------------------------------------------------------------
                                                  // Datum
                                                  //
                                                  if (IBE_Temp.List_Zimmer[iZi].List_Gaeste[iG].DateTime_Geburtstag != null)
                                                  {
                                                       // A null birthday is stored as an empty string;
                                                       // otherwise it is written in the form dd.MM.yyyy.
                                                       sGeburtsdatum = IBE_Temp.List_Zimmer[iZi].List_Gaeste[iG].DateTime_Geburtstag.Value.ToString("dd.MM.yyyy");
                                                  }

                                                  //------------------------------------------------------------------------------------
                                                  // Erstelle SQL-Befehl
                                                  //
                                                  sSql = "insert RESERVIERUNG_GAST (" +
                                                         "ID, RESERVIERUNG_ID, ANREDE, VORNAME, NACHNAME, ANREDE_ENUM, GEBURTSDATUM) " +
                                                         "values ('" + Guid.NewGuid().ToString() + "', '" + guidReservierung.ToString() + "', N'" + clsFunctions.Check_Eingaben(sAnredeBesteller, true, 50) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.List_Zimmer[iZi].List_Gaeste[iG].sVorname, true, 150) + "', N'" + clsFunctions.Check_Eingaben(IBE_Temp.List_Zimmer[iZi].List_Gaeste[iG].sNachname, true, 150) + "', '" + ((Int32)IBE_Temp.List_Zimmer[iZi].List_Gaeste[iG].enumAnrede).ToString() + "', '" + sGeburtsdatum + "')";

                                                  //------------------------------------------------------------------------------------
                                                  // Speichere Gäste
                                                  //
                                                  clsDb.Save_DataToDatabase(sSql, false);
                                             }
                                        }

                                        //------------------------------------------------------------------------------------
                                        // Fülle Reservierungsstammdaten
                                        //
                                        IBE_Temp.List_Zimmer[iZi].sReservierungsnummer = (iReservierungsnummer.ToString() + "-" + iZi.ToString());
                                        // Per-room values append the room index to the shared
                                        // values; for example, number 1234 yields "1234-0" and
                                        // "1234-1" for two rooms.
                                        IBE_Temp.List_Zimmer[iZi].sReservierungscode = (iReservierungscode.ToString() + "-" + iZi.ToString());
                                   }
                              }

                              //------------------------------------------------------------------------------------
                              // Fülle Reservierungsstammdaten
                              //
                              IBE_Temp.sReservierungscode = iReservierungscode.ToString();
                              // The overall number and code are stored without a suffix. They are
                              // written only after all rooms are saved.
                              IBE_Temp.sReservierungsnummer = iReservierungsnummer.ToString();

                              // The email is sent when any unbookable entry has at least one date
                              // with availability of 0 or less. An empty list sends nothing.
                              if (listVerfuegbarkeit_Unbuchbar.FindAll(delegate(BusinessLayer.IBE.V5.Verfuegbarkeit o)
                              {
                                   return (o.ListDatumVerfuegbarkeit.FindAll(delegate(DatumVerfuegbarkeit p)
                                         {
                                              return p.iVerfuegbarkeit <= 0;
                                         }).Count > 0);
                              }
                              ).Count > 0)
                              {
                                   // The email uses the reservation number assigned just above. It
                                   // is sent before Complete, still inside the scope.
                                   clsFunctions.Write_EmailKategorieAusgebuchtV5(IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, listVerfuegbarkeit_Unbuchbar);
                              }

                              //------------------------------------------------------------------------------------
                              // Beende Transaktion
                              //
                              transactionScope.Complete();

                              //------------------------------------------------------------------------------------
                              // Rückgabe: OK
                              //
                              return true;
                         }
                         
                         //------------------------------------------------------------------------------------
                         // Rückgabe
                         //
                         return false;
                    }
               }
               catch (Exception exc)
               {
                    // Errors are logged under the Angebotmanager area, and then throw rethrows the
                    // original exception with its stack trace.
                    clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exc.Message, exc.StackTrace);

                    // Rethrowing means callers get an exception rather than false for failed
                    // saves. False is only returned when the availability check fails.
                    throw;
               }
          }
          #endregion Methoden
     }
}

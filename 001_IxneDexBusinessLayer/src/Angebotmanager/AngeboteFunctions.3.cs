/*
 * Prepares and reads the booking-engine state object (IBE) for the offer manager. It requests a
 * card alias pair from Datatrans, sums the prices of chosen extras, and loads a stored offer row
 * whose XML is turned back into an IBE. It also builds the full per-room offer list from hotel
 * settings, tracking keys and payment-interface flags. Get_AlleAngebote is the main path: it loads
 * the hotel settings once, calls Get_Tracking, sets payment flags, then for each room adds guests,
 * fills offers through Get_Angebote, and sorts, caps and renumbers them. Each method logs any
 * exception through Write_ProtokollFehler with the hotel id and then rethrows it.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using IxneDex.Database;
using System.Xml.Serialization;
#endregion

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public partial class AngeboteFunctions
	{
        /// <summary>
        /// Returns the same IBE instance it receives. A request is sent only when a transaction id
        /// is present and both card aliases are still empty; in every other case the object comes
        /// back unchanged.
        /// </summary>
        public IBE Get_Token(IBE IBE_Temp)
        {
            //Beschreibung: Funktion um den Token für die Datatrans Formularversion von Datatrans anzufordern (https://docs.datatrans.ch/v1.1/docs/upp-integration-lightbox-truecard-(lights-on))
            Functions Functions = new Functions();
            try
            {
                // With no transaction id there is nothing to exchange for a token, so the method
                // skips straight to the return.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sKKTransactionId))
                {
                    // Both aliases must be blank. If either one is already filled, no request is
                    // made and the missing one stays empty.
                    if (string.IsNullOrWhiteSpace(IBE_Temp.sTokenKKCvv) && string.IsNullOrWhiteSpace(IBE_Temp.sTokenKK))
                    {
                    // der Datatrans Endpunkt zum Anfordern von Datatrans Token

                    using (var webClient = new WebClient())
                    {
                        // Authentifikation
                        string username = "<DATATRANS_MERCHANT_ID>";
                        string password = "<DATATRANS_PASSWORD>";
                        string credentials = string.Format("{0}:{1}", username, password);
                        // Basic authentication: the "user:password" pair is encoded as UTF-8
                        // bytes, then Base64, and prefixed with "Basic ".
                        webClient.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));

                        // Header
                        webClient.Headers[HttpRequestHeader.Accept] = "application/json";
                        webClient.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";

                        // The transaction id is sent as a query string parameter on the GET
                        // request below, not in a body.
                        webClient.QueryString.Add("transactionId", IBE_Temp.sKKTransactionId);
                            webClient.Encoding = System.Text.Encoding.UTF8;
                            // ServicePointManager is process-wide, so this TLS 1.2 setting also
                            // applies to every later outgoing connection in the process, not just
                            // this one.
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                            try
                            {
                                // GET Request
                                dynamic response = JsonConvert.DeserializeObject(webClient.DownloadString("https://api.datatrans.com/upp/services/v1/inline/token"));
                                // The JSON body is read as a dynamic object. The CVV alias and the
                                // card alias come from its aliasCVV and aliasCC properties.
                                IBE_Temp.sTokenKKCvv = response.aliasCVV;
                                IBE_Temp.sTokenKK = response.aliasCC;
                            }
                            catch (WebException wex)
                            {
                                // bei allen nicht Success Rückgabewerten landen wir hier im Catch
                                string pageContent = new StreamReader(wex.Response.GetResponseStream()).ReadToEnd();
                                // The response body has been read, and the WebException is
                                // rethrown unchanged. The outer catch then logs it with the hotel
                                // id and rethrows it to the caller.
                                throw;
                            }
                        }
                    }
                }
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                // Logging uses the "IxneDex.BusinessLayer/IBE" area string, unlike the other
                // methods here, which log under the Angebotmanager namespace string.
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// The first index selects the entry in List_Zimmer and the second selects the entry in
        /// that room's List_Angebote. The result is the sum of price times quantity over all extras
        /// of that offer. An out-of-range index throws, and the exception is logged and rethrown.
        /// </summary>
        private double Get_GesamtpreisExtraleistung(IBE IBE_Temp, int iIndexAngebot, int iIndexZimmer)

        {
            //Beschreibung:         Funktion um den Gesamtpreis für gewählte Extraleistungen zu erhalten.
            Functions Functions = new Functions();

            try
            {
                // The sum starts at 0, which is also the result when the offer has no extras.
                double dGesamtpreisExtraleistung = 0;

                // A null or empty extras list returns 0 without entering the loop.
                if (IBE_Temp.List_Zimmer[iIndexAngebot].List_Angebote[iIndexZimmer].List_Extraleistungen != null && IBE_Temp.List_Zimmer[iIndexAngebot].List_Angebote[iIndexZimmer].List_Extraleistungen.Count > 0)
                {
                    for (int i = 0; i < IBE_Temp.List_Zimmer[iIndexAngebot].List_Angebote[iIndexZimmer].List_Extraleistungen.Count; i++)
                    {
                        // Extras with quantity 0 or less are skipped, so only chosen items count.
                        if (IBE_Temp.List_Zimmer[iIndexAngebot].List_Angebote[iIndexZimmer].List_Extraleistungen[i].iMenge > 0)
                        {
                            // Example: extras (20.0, qty 2), (5.5, qty 0) and (10.0, qty 1) give
                            // 40.0 + 10.0 = 50.0. The item with qty 0 adds nothing.
                            dGesamtpreisExtraleistung += IBE_Temp.List_Zimmer[iIndexAngebot].List_Angebote[iIndexZimmer].List_Extraleistungen[i].dPreis * IBE_Temp.List_Zimmer[iIndexAngebot].List_Angebote[iIndexZimmer].List_Extraleistungen[i].iMenge;
                        }
                    }
                }

                return dGesamtpreisExtraleistung;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Looks up one row of ANGEBOTE by id and hotel id. If no row matches, an Angebote with
        /// default values is returned, and the XML is not parsed. If several rows match, each one
        /// overwrites the fields, so the last row's values are kept.
        /// </summary>
        public Angebote Get_Angebot(Guid AngebotId, string sHotelId)
        {
            //Beschreibung:         Funktion um den gewählten Gesamtpreis, gewählte Extraleistungen der gegebenen Angebots-Id zu erhalten.
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                Angebote Angebot = new Angebote();

                // The hotel id passes through Check_Eingaben before it is put into the query text.
                // The Guid is inserted as its string form.
                DataTable dtDaten = SqlFunctions.Get_DataFromDatabase("select * from ANGEBOTE where ID='" + AngebotId + "' and HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "'");

                for (int i = 0; i < dtDaten.Rows.Count; i++)
                {
                    // Each column goes through Check_NullValues with a type tag before the cast or
                    // conversion.
                    Angebot.Id = (Guid)Functions.Check_NullValues(dtDaten.Rows[i]["ID"], "GUID");
                    Angebot.UserId = (Guid)Functions.Check_NullValues(dtDaten.Rows[i]["USER_ID"], "GUID");
                    Angebot.sHotelId = sHotelId;
                    Angebot.sAngebotXml = Functions.Check_NullValues(dtDaten.Rows[i]["ANGEBOTE"], "STRING").ToString();
                    Angebot.sAngebotNummer = Functions.Check_NullValues(dtDaten.Rows[i]["ANGEBOT_NUMMER"], "STRING").ToString();
                    // The date is turned into a string and parsed again with Convert.ToDateTime,
                    // which uses the current culture's format.
                    Angebot.DateTime_Datum = Convert.ToDateTime(Functions.Check_NullValues(dtDaten.Rows[i]["DATUM"], "DATETIME").ToString());
                    // The IBEV5 license comes from a separate check on the hotel id, not from the
                    // row.
                    Angebot.bLizenzV5 = Functions.Check_Lizenz(sHotelId, "IBEV5");
                    Angebot.bDeaktiviert = Convert.ToBoolean(Functions.Check_NullValues(dtDaten.Rows[i]["DEAKTIVIERT"], "BOOL").ToString());

                    // XML is parsed only when the column gave a non-null string.
                    if (Angebot.sAngebotXml != null)
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(IBE));
                        // The first 39 characters are skipped before the rest is deserialized into
                        // an IBE. A stored string shorter than 39 characters makes Substring
                        // throw, and that exception is logged and rethrown.
                        Angebot.IBE_Temp = (IBE)xmlSerializer.Deserialize(new StringReader(Angebot.sAngebotXml.Substring(39)));

                        // bBuchen is only decided here when the stored IBE has a reservation
                        // number and bAngebotFreihalten is false. Otherwise bBuchen keeps whatever
                        // value the new Angebote started with.
                        if (string.IsNullOrWhiteSpace(Angebot.IBE_Temp.sReservierungsnummer) == false && Angebot.IBE_Temp.bAngebotFreihalten == false)
                        {
                            Angebot.bBuchen = false;

                            // The offer stays bookable if it is unpaid, or if it is paid but a
                            // payment option or payment obligation is set. Example: bBezahlt true
                            // with both flags false leaves bBuchen false. bBezahlt false always
                            // sets it to true.
                            if (Angebot.IBE_Temp.bBezahlt == false || (Angebot.IBE_Temp.bBezahlt == true && (Angebot.IBE_Temp.bZahlungOption == true || Angebot.IBE_Temp.bZahlungPflicht == true)))
                            { 
                                Angebot.bBuchen = true;
                            }
                        }
                    }
                }
                return Angebot;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// The IBE is changed in place through ref. Settings, categories, the offer-manager config,
        /// child price levels and the minimum-stay data are each loaded once before the room loop.
        /// They are then passed into every Get_Angebote call, so they must be ready before that
        /// loop.
        /// </summary>
        public void Get_AlleAngebote(ref IBE IBE_Temp, string sPfadBilder)
        {
            Functions Functions = new Functions();

            try
            {
                Admin.Konfiguration.AllgemeinFunctions AllgemeinFunctions = new Admin.Konfiguration.AllgemeinFunctions();
                Admin.Konfiguration.KategorieFunctions KategorieFunctions = new Admin.Konfiguration.KategorieFunctions();
                IxneDex.BusinessLayer.IBE.V5.BuchbareZimmerFunctions BuchbareZimmerFunctions = new IxneDex.BusinessLayer.IBE.V5.BuchbareZimmerFunctions();
                Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDatenFunctions MindestaufenthaltDatenFunctions = new Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDatenFunctions();
                Admin.Angebotmanager.AngebotmanagerFunctions AngebotmanagerFunctions = new Admin.Angebotmanager.AngebotmanagerFunctions();

                Admin.Konfiguration.Allgemein Allgemein = AllgemeinFunctions.Get_Allgemein(IBE_Temp.sHotelId);
                List<Admin.Konfiguration.Kategorie> List_Kategorien = KategorieFunctions.Get_Kategorieliste(IBE_Temp.sHotelId, false, "");
                Admin.Angebotmanager.Angebotmanager Angebotmanager = AngebotmanagerFunctions.Get_Angebotmanager(IBE_Temp.sHotelId, "Angebotmanager");
                List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen = BuchbareZimmerFunctions.Get_Kinderpreisstufen(IBE_Temp.sHotelId);
                Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDaten MindestaufenthaltDaten = MindestaufenthaltDatenFunctions.Get_Mindestaufenthalt(IBE_Temp.sHotelId, "Angebotmanager");

                // The earliest bookable calendar date comes from Check_Vorausbuchungsfrist, using
                // the general settings.
                DateTime DateTime_Kalender = Functions.Check_Vorausbuchungsfrist(Allgemein, IBE_Temp.sHotelId);

                // The offer number is the local time as 14 digits (year, month, day, hour, minute,
                // second). Two calls within the same second produce the same number.
                IBE_Temp.sAngebotNummer = DateTime.Now.ToString("yyyyMMddHHmmss");
                IBE_Temp.enumWaehrung = Allgemein.enumWaehrung;
                IBE_Temp.enumKomplett = Allgemein.enumKomplettauslastung;
                IBE_Temp.enumFristNGarBuchung = Allgemein.enumFristNGarantBuchung;
                IBE_Temp.enumBuchungsart = Allgemein.enumBuchungsart;
                IBE_Temp.enumGarantie = Allgemein.enumGarantie;
                IBE_Temp.enumAnzArt = Allgemein.enumAnzahlungArt;
                IBE_Temp.enumZimmerMeldung = Allgemein.enumZimmerMeldung;
                IBE_Temp.enumSprache = Allgemein.enumSprache;
                IBE_Temp.dAnzahlung = Allgemein.dAnzahlungHoehe;
                IBE_Temp.bNewsSB = Allgemein.bNewsletter;
                IBE_Temp.sHotelname = Allgemein.sHotelname;
                IBE_Temp.sDomain = Allgemein.sHomepage.Replace("https://", "").Replace("http://", "").Replace("www.", "");
                IBE_Temp.sLinkAgb = Allgemein.sLinkAgb;
                IBE_Temp.sLinkBuchBed = Allgemein.sLinkBuchBed;
                IBE_Temp.sLinkDatenschutz = Allgemein.sLinkDatenschutz;
                IBE_Temp.sLinkInfoblatt = Allgemein.sLinkInfoblatt;
                IBE_Temp.sLinkStornoBed = Allgemein.sLinkStornobed;

                // Tracking IDs
                Get_Tracking(ref IBE_Temp);

                // After Get_Tracking has copied the tracking keys, the credit-card guarantee flag
                // is set from the hotel's KREDITKARTEN license.
                IBE_Temp.bLizenzGarantie = Functions.Check_Lizenz(IBE_Temp.sHotelId, "KREDITKARTEN");

                // The flag is reset to false first. Only a non-empty list of child price levels
                // below switches it back to true.
                IBE_Temp.bKindSB = false;
                IBE_Temp.DateTime_Kalender = DateTime_Kalender;
                IBE_Temp.sLogo = Allgemein.sLogoDateiname;
                IBE_Temp.sHomepage = Allgemein.sHomepage;
                IBE_Temp.bKK_AmericanExpress = Allgemein.bKK_AmericanExpress;
                IBE_Temp.bKK_Bancontact = Allgemein.bKK_Bancontact;
                IBE_Temp.bKK_DinersClub = Allgemein.bKK_DinersClub;
                IBE_Temp.bKK_Discover = Allgemein.bKK_Discover;
                IBE_Temp.bKK_Jcb = Allgemein.bKK_Jcb;
                IBE_Temp.bKK_Maestro = Allgemein.bKK_Maestro;
                IBE_Temp.bKK_Mastercard = Allgemein.bKK_Mastercard;
                IBE_Temp.bKK_UnionPay = Allgemein.bKK_UnionPay;
                IBE_Temp.bKK_Visa = Allgemein.bKK_Visa;

                // The English price text is the default. It is replaced only when sSprache is set
                // and starts with "DE" in any letter case, so a null language keeps the English
                // text.
                IBE_Temp.sPreisInfo = Allgemein.sPreisInfoEnglisch;

                if (IBE_Temp.sSprache != null && IBE_Temp.sSprache.ToUpper().StartsWith("DE"))
                {
                    IBE_Temp.sPreisInfo = Allgemein.sPreisInfoDeutsch;
                }

                if (List_Kinderpreisstufen.Count > 0)
                {
                    IBE_Temp.bKindSB = true;
                }

                Admin.MasterLogin.Lizenz Lizenz = Functions.Get_AktiveSchnittstellen(IBE_Temp.sHotelId);
                // Voucher support is false when no active-interface license record exists.
                IBE_Temp.bVoucher = Lizenz != null && Lizenz.bVoucher;

                // Each licensed payment interface reads its own settings table. Every block that
                // finds a row overwrites bZahlungPflicht, so the last such block decides its final
                // value. The final block is the only one that also stores a merchant account.
                if (Lizenz != null)
                {
                    //Prüfung ob SIX aktiv ist
                    if (Lizenz.bSix == true)
                    {
                        DataTable dtSchnittstelle = Functions.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_SIX", "");

                        // Only the first row is read. A null result or an empty table leaves the
                        // earlier flag values unchanged.
                        if (dtSchnittstelle != null && dtSchnittstelle.Rows.Count > 0)
                        {
                            IBE_Temp.bSixAktiv = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["AKTIV"], "BOOL").ToString());
                            IBE_Temp.bZahlungPflicht = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                        }
                    }
                    //Prüfung ob Adyen aktiv ist
                    if (Lizenz.bAdyen == true)
                    {
                        DataTable dtSchnittstelle = Functions.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_ADYEN", "");

                        if (dtSchnittstelle != null && dtSchnittstelle.Rows.Count > 0)
                        {
                            IBE_Temp.bAdyenAktiv = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["AKTIV"], "BOOL").ToString());
                            IBE_Temp.bZahlungPflicht = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                        }
                    }
                    //Prüfung ob Concardis aktiv ist
                    if (Lizenz.bConcardis == true)
                    {
                        DataTable dtSchnittstelle = Functions.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_CONCARDIS", "");

                        if (dtSchnittstelle != null && dtSchnittstelle.Rows.Count > 0)
                        {
                            IBE_Temp.bConcardisAktiv = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["AKTIV"], "BOOL").ToString());
                            IBE_Temp.bZahlungPflicht = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                        }
                    }
                    //Prüfung ob Hobex aktiv ist
                    if (Lizenz.bHobex == true)
                    {
                        DataTable dtSchnittstelle = Functions.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_HOBEX", "");

                        if (dtSchnittstelle != null && dtSchnittstelle.Rows.Count > 0)
                        {
                            IBE_Temp.bHobexAktiv = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["AKTIV"], "BOOL").ToString());
                            IBE_Temp.bZahlungPflicht = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                        }
                    }
                    //Prüfung ob Adyen aktiv ist
                    if (Lizenz.bAdyen == true)
                    {
                        DataTable dtSchnittstelle = Functions.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_ADYEN", "");

                        if (dtSchnittstelle != null && dtSchnittstelle.Rows.Count > 0)
                        {
                            IBE_Temp.bAdyenAktiv = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["AKTIV"], "BOOL").ToString());
                            IBE_Temp.bZahlungPflicht = Convert.ToBoolean(Functions.Check_NullValues(dtSchnittstelle.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                            // The MERCHANTID column becomes the merchant account used for that
                            // payment interface.
                            IBE_Temp.sAdyenMerchantAccount = Functions.Check_NullValues(dtSchnittstelle.Rows[0]["MERCHANTID"], "STRING").ToString();
                        }
                    }
                }

                for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                {
                    // One Gast is added per adult and child, numbered from the current list count
                    // plus one. Example: 2 adults, 1 child and an empty list give guests 1, 2 and
                    // 3. If the list already holds guests, new ones are appended and numbering
                    // continues after them.
                    for (int j = 0; j < IBE_Temp.List_Zimmer[i].iAnzahlErwachsene + IBE_Temp.List_Zimmer[i].iAnzahlKinder; j++)
                    {
                        IBE_Temp.List_Zimmer[i].List_Gaeste.Add(new Gast() { iNummer = (IBE_Temp.List_Zimmer[i].List_Gaeste.Count + 1) });
                    }

                    // Check-in and check-out are cut to their date parts before offers are built
                    // for room i with the preloaded settings.
                    Get_Angebote(ref IBE_Temp, i, IBE_Temp.List_Zimmer[i].DateTime_Anreise.Date, IBE_Temp.List_Zimmer[i].DateTime_Abreise.Date, sPfadBilder, Allgemein, List_Kategorien, List_Kinderpreisstufen, MindestaufenthaltDaten, Angebotmanager);

                    if (IBE_Temp.List_Zimmer[i].List_Angebote.Count > 0)
                    {
                        // LINQ OrderBy is stable, so offers with equal iSortierung keep the order
                        // Get_Angebote produced.
                        IBE_Temp.List_Zimmer[i].List_Angebote = IBE_Temp.List_Zimmer[i].List_Angebote.OrderBy(o => o.iSortierung).ToList();

                        int iAngebotCount = 0;
                        int iAngebotArrangementCount = 0;

                        for (int j = 0; j < IBE_Temp.List_Zimmer[i].List_Angebote.Count; j++)
                        {
                            // Offers without an arrangement (empty Guid) count against
                            // iAnzahlAngeboteAnzeige. Offers with an arrangement count against
                            // iAnzahlAngeboteArrangementAnzeige. Because the list is sorted first,
                            // the lowest iSortierung values are kept.
                            if (IBE_Temp.List_Zimmer[i].List_Angebote[j].ArrangementId == new Guid())
                            {
                                if (iAngebotCount < Angebotmanager.iAnzahlAngeboteAnzeige)
                                {
                                    iAngebotCount = iAngebotCount + 1;
                                }
                                else
                                {
                                    // Removing the item shifts the next one into index j, and
                                    // decrementing j checks that item instead of skipping it.
                                    // Example: a limit of 2 with plain offers A, B and C keeps A
                                    // and B and removes C. A limit of 0 removes every offer of
                                    // that kind.
                                    IBE_Temp.List_Zimmer[i].List_Angebote.RemoveAt(j);
                                    j--;
                                }
                            }
                            else
                            {
                                if (iAngebotArrangementCount < Angebotmanager.iAnzahlAngeboteArrangementAnzeige)
                                {
                                    iAngebotArrangementCount = iAngebotArrangementCount + 1;
                                }
                                else
                                {
                                    IBE_Temp.List_Zimmer[i].List_Angebote.RemoveAt(j);
                                    j--;
                                }
                            }
                        }

                        //Nach dem Löschen der überzähligen Elemente müssen die Angebotsnummer angepasst werden, da ansonsten Lücken entstehen können.
                        for (int iAngebotNummer = 0; iAngebotNummer < IBE_Temp.List_Zimmer[i].List_Angebote.Count; iAngebotNummer++)
                        {
                            // Numbers are reassigned from 1 to the remaining count in list order,
                            // so removals leave no gaps.
                            IBE_Temp.List_Zimmer[i].List_Angebote[iAngebotNummer].iAngebotNummer = iAngebotNummer + 1;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // Any failure while loading settings or building a room's offers is logged and
                // rethrown, which may leave the IBE partly filled.
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// The IBE is changed in place. Keys are copied only when the Angebotmanager license exists
        /// and each tracker record is present, active and licensed. Otherwise the IBE's existing
        /// tracking fields are left as they were, not cleared.
        /// </summary>
        public void Get_Tracking(ref IBE IBE_Temp)
        {
            Functions Functions = new Functions();

            try
            {
                //####################### Tracking
                Admin.MasterLogin.LizenzFunctions LizenzFunctions = new Admin.MasterLogin.LizenzFunctions();
                Admin.Schnittstellen.WeitereSysteme.EtrackerFunctions EtrackerFunctions = new Admin.Schnittstellen.WeitereSysteme.EtrackerFunctions();
                Admin.Schnittstellen.WeitereSysteme.FacebookFunctions FacebookFunctions = new Admin.Schnittstellen.WeitereSysteme.FacebookFunctions();
                Admin.Schnittstellen.WeitereSysteme.GoogleFunctions GoogleFunctions = new Admin.Schnittstellen.WeitereSysteme.GoogleFunctions();
                Admin.Schnittstellen.WeitereSysteme.Portal.TrivagoFunctions TrivagoFunctions = new Admin.Schnittstellen.WeitereSysteme.Portal.TrivagoFunctions();

                // The license is fetched for the "Angebotmanager" area with false as its third
                // argument. A null result skips all tracking assignments.
                Admin.MasterLogin.Lizenz Lizenz = LizenzFunctions.Get_Lizenz(IBE_Temp.sHotelId, "Angebotmanager", false); //Lizenzierung der Schnittstelle
                Admin.Schnittstellen.WeitereSysteme.Etracker Etracker = EtrackerFunctions.Get_Etracker(IBE_Temp.sHotelId); //Tracking Eintrag
                Admin.Schnittstellen.WeitereSysteme.Facebook Facebook = FacebookFunctions.Get_Facebook(IBE_Temp.sHotelId); //Tracking Eintrag
                Admin.Schnittstellen.WeitereSysteme.Google Google = GoogleFunctions.Get_Google(IBE_Temp.sHotelId); //Tracking Eintrag
                Admin.Schnittstellen.WeitereSysteme.Portal.Trivago Trivago = TrivagoFunctions.Get_Trivago(IBE_Temp.sHotelId); //Tracking Eintrag

                if (Lizenz != null)
                {
                    //Prüfung ob Etracker aktiv ist
                    if (Etracker != null && Etracker.bAktiv == true && Lizenz.bEtracker == true)
                    {
                        // The tracker's key goes into sEtrackerKey, which the front end can read
                        // from the IBE.
                        IBE_Temp.sEtrackerKey = Etracker.sSchluessel;
                    }
                    //Prüfung ob Facebook aktiv ist
                    if (Facebook != null && Facebook.bAktiv == true && Lizenz.bFacebook == true)
                    {
                        // The pixel id is stored as sFacebookKey.
                        IBE_Temp.sFacebookKey = Facebook.sPixel;
                    }
                    //Prüfung ob Google aktiv ist
                    if (Google != null && Google.bAktiv == true && Lizenz.bGoogle == true)
                    {
                        // All five Google values are copied together, whether or not each one is
                        // filled.
                        IBE_Temp.sGoogleAnalytics = Google.sAnalytics;
                        IBE_Temp.sGoogleConversionTrackerId = Google.sConversionTrackerId;
                        IBE_Temp.sGoogleConversionTrackerLabel = Google.sConversionTrackerLabel;
                        IBE_Temp.sGoogleTagManager = Google.sTagManager;
                        IBE_Temp.sGoogleUniversalAnalytics = Google.sUniversalAnalytics;
                    }
                    //Prüfung ob Trivago aktiv ist
                    if (Trivago != null && Trivago.bAktiv == true && Lizenz.bTrivago == true)
                    {
                        // The Trivago partner id, API key and user id are stored in the
                        // sMyhotelshop fields.
                        IBE_Temp.sMyhotelshopKey = Trivago.sPartnerId;
                        IBE_Temp.sMyhotelshopApiKey = Trivago.sApiKey;
                        IBE_Temp.sMyhotelshopUserId = Trivago.sUserId;
                    }
                }
            }

            catch (Exception ex)
            {
                // Errors from any of the lookups above are logged with the hotel id and rethrown,
                // so Get_AlleAngebote also logs them again in its own catch.
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }     
    }
}

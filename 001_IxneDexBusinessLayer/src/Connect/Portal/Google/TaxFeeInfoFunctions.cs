/*
 * Builds a hotel's mandatory extra charges as a TaxFeeInfo message and posts it to Google's tax
 * upload endpoint. Send_DatenKomplett first maps the hotel currency and checks the hotel ID and
 * Google settings. It then calls DeleteTaxes, which posts a message with the hotel ID and an empty
 * fee list. Next it turns each qualifying extra service into Fee entries, one per run of active
 * days from today to the end of the year after next, limited to the room categories enabled for
 * that extra. The message is sent only if fees were produced. Failures are logged and emailed
 * instead of being passed to the caller.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;
using IxneDex.BusinessLayer.Connect.Portal.Google;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;


namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    public class TaxFeeInfoFunctions
    {
        #region "DeleteTaxes"

        /// <summary>
        /// Builds a Steuern whose Property has the hotel ID and no fees, serializes it as UTF-8,
        /// then logs the request, posts it and logs the response. The response is not checked.
        /// Exceptions are rethrown so they reach the handler in Send_DatenKomplett, where they stop
        /// the upload.
        /// </summary>
        private void DeleteTaxes(string sHotelId)
        {
            var Functions = new Functions();

            try
            {
                var steuern = new TaxFeeInfo.Steuern();
                // The id is made from the clock with four fractional-second digits, giving an
                // 18-digit number, so each call gets a new id unless two calls fall in the same
                // tick.
                steuern.id = DateTime.Now.ToString("yyyyMMddHHmmssffff");
                // The T is copied literally and zzz adds the UTC offset with a colon, as in
                // 2024-01-01T14:05:09+01:00.
                steuern.TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
                steuern.partner = Common.sSystemNameGoogle;
                // This replaces the Property the Steuern constructor already created. The new one
                // also starts with an empty Fees list, so the serialized message holds an empty
                // Fees wrapper.
                steuern.Property = new TaxFeeInfo.Property();
                steuern.Property.HotelId = sHotelId;



                var serializer = new XmlSerializer(typeof(TaxFeeInfo.Steuern));

                var text = Functions.Get_ResponseXml(serializer, steuern, null, "UTF-8");

                Functions.Write_ProtokollWebservice("Connect", text, "TaxFeeInfo", "https://www.google.com/travel/hotels/uploads/taxes Request", sHotelId, "Google", null, null);
                var rueckgabe = Functions.Send_Request("https://www.google.com/travel/hotels/uploads/taxes", text, "", "", "application/xml", false, null, "POST", "", null, false, "");
                Functions.Write_ProtokollWebservice("Connect", rueckgabe, "TaxFeeInfo", "https://www.google.com/travel/hotels/uploads/taxes Response", sHotelId, "Google", null, null);
            }
            catch (Exception)
            {

                throw;
            }

        }

        #endregion

        #region "DatenSenden"

        /// <summary>
        /// Builds the complete fee message for one hotel and uploads it. It returns normally in
        /// every case, because any exception is logged and emailed in the catch block at the end.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            var Functions = new Functions();

            try
            {
                var GoogleFunctions = new GoogleFunctions();
                var KategorieFunctions = new KategorieFunctions();
                var ExtraleistungDatenFunctions = new ExtraleistungDatenFunctions();
                var ExtraleistungPreiseFunctions = new ExtraleistungPreiseFunctions();
                var AllgemeinFunctions = new AllgemeinFunctions();


                // The Google settings and currency are read before the hotel ID check below, so
                // these calls run even for an ID that check rejects.
                var Google = GoogleFunctions.Get_Google(sHotelId, "Connect");
                var Waehrung = AllgemeinFunctions.Get_Waehrung(sHotelId);

                // EUR is the default, so any currency value not matched below is also sent as EUR.
                string sWaehrung = "EUR";

                        switch (Waehrung)
                        {
                            case EnumWaehrung.Euro:
                                sWaehrung = "EUR";
                                break;

                            case EnumWaehrung.Dollar:
                                sWaehrung = "USD";
                                break;

                    case EnumWaehrung.BritischePfund:
                        sWaehrung = "GBP";
                        break;

                    case EnumWaehrung.SchweizerFranken:
                        sWaehrung = "CHF";
                        break;

                }



                // All three guards must pass: a valid hotel ID, active Google settings, and an Id
                // whose text is not empty. Otherwise nothing is sent, not even the deletion.
                if (Functions.Check_HotelId(sHotelId))
                {
                    if (Google.bAktiv)
                    {
                        if (Google.Id.ToString() != "")
                        {

                            // The deletion is posted before the new message is built. If
                            // DeleteTaxes throws, the catch below handles it and no fees are sent.
                            DeleteTaxes(sHotelId);

                            var steuern = new TaxFeeInfo.Steuern();
                            steuern.id = DateTime.Now.ToString("yyyyMMddHHmmssffff");
                            steuern.TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
                            steuern.partner = Common.sSystemNameGoogle;
                            steuern.Property = new TaxFeeInfo.Property();
                            steuern.Property.HotelId = sHotelId;

 

                            #region "Extraleistungen"

                            var List_Extraleistung = ExtraleistungDatenFunctions.Get_Extraleistungen(sHotelId);
                            var List_Kategorie = KategorieFunctions.Get_Kategorieliste(sHotelId, false, "");

                            // Each list entry is replaced by the record Get_Extraleistung returns
                            // for its Id. All filters and prices below read these replaced
                            // records.
                            for (int i = 0; i < List_Extraleistung.Count; i++)
                            {
                                List_Extraleistung[i] = ExtraleistungDatenFunctions.Get_Extraleistung(List_Extraleistung[i].Id, "", sHotelId, "Connect");
                            }

                            for (int i = 0; i < List_Extraleistung.Count; i++)
                            {
                                // Only extras with bBuchungPflicht set, bBuchungZimmerpreis not
                                // set and a non-null L_K are turned into fees.
                                if (List_Extraleistung[i].bBuchungPflicht && List_Extraleistung[i].bBuchungZimmerpreis == false && List_Extraleistung[i].L_K != null)
                                {
                                    var listKategorie = new List<TaxFeeInfo.RoomType>();

                                    for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                                    {
                                        // A hotel category is kept only if L_K has an entry whose
                                        // KId matches the category Id and whose bAktiv is set. The
                                        // RoomType id is the category Id as text.
                                        var Kategorie = List_Extraleistung[i].L_K.FirstOrDefault(x => x.KId == List_Kategorie[iKategorie].Id);

                                        if (Kategorie != null && Kategorie.bAktiv)
                                        {
                                            listKategorie.Add(new TaxFeeInfo.RoomType
                                            {
                                                id = List_Kategorie[iKategorie].Id.ToString()
                                            });
                                        }
                                    
                                    }

                                    // An extra with no kept category produces no fees.
                                    if (listKategorie.Count > 0)
                                    {
                                        // sBasis and sRegelmaeszigkeit stay empty if
                                        // enumPreisgestaltung matches none of the five cases. sGmA
                                        // is percent only for ProzentLogis and amount otherwise.
                                        string sBasis = "";
                                        string sRegelmaeszigkeit = "";
                                        string sGmA = "amount";

                                        switch (List_Extraleistung[i].enumPreisgestaltung)
                                        {
                                            case ExtraleistungDaten.EnumPreisgestaltung.ProPerson:
                                                sBasis = "person";
                                                sRegelmaeszigkeit = "stay";
                                                break;

                                            case ExtraleistungDaten.EnumPreisgestaltung.ProZimmer:
                                                sBasis = "room";
                                                sRegelmaeszigkeit = "stay";
                                                break;

                                            case ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag:
                                                sBasis = "room";
                                                sRegelmaeszigkeit = "night";
                                                break;

                                            case ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag:
                                                sBasis = "person";
                                                sRegelmaeszigkeit = "night";
                                                break;

                                            case ExtraleistungDaten.EnumPreisgestaltung.ProzentLogis:
                                                sBasis = "room";
                                                sRegelmaeszigkeit = "stay";
                                                sGmA = "percent";
                                                break;

                                        }

                                        int iJahrVon = DateTime.Now.Year;
                                        
                                        // The loop covers three calendar years: the current year
                                        // and the two after it.
                                        for (int iJahr = iJahrVon; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++) 
                                        {
                                            // In the current year the scan starts today; in later
                                            // years it starts on 1 January. The day loop compares
                                            // only the Date part, so the time of day is ignored.
                                            DateTime DateTime_Aktiv_Von = DateTime.Now;

                                            if (iJahr != DateTime.Now.Year)
                                            {
                                                DateTime_Aktiv_Von = new DateTime(iJahr, 1, 1);
                                            }

                                            // The code takes the L_Z entry whose iJahr matches the
                                            // year. A year with no such entry, or whose entry has
                                            // a null L_A, produces no fees.
                                            var Zulassungen = List_Extraleistung[i].L_Z != null ? List_Extraleistung[i].L_Z.FirstOrDefault(x => x.iJahr == iJahr) : null;

                                            if (Zulassungen != null && List_Extraleistung[i].L_Z != null && Zulassungen.L_A != null)
                                            {
                                                // DateTime_Aenderung marks the first day of the
                                                // current run. bAktiv holds that run's state, active
                                                // or inactive.
                                                DateTime DateTime_Aenderung = DateTime_Aktiv_Von;

                                                bool bAktiv = false;

                                                for (DateTime DateTime_Temp = DateTime_Aktiv_Von.Date; DateTime_Temp.Date <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                {
                                                    // A day with no entry in L_A is skipped and the
                                                    // current state carries over, so gaps do not split a
                                                    // run.
                                                    var Aktiv = Zulassungen.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);

                                                    if (Aktiv != null)
                                                    {
                                                        // On the first scanned day the state is taken from
                                                        // its entry, so that day never counts as a change.
                                                        if (DateTime_Temp.Date == DateTime_Aktiv_Von.Date)
                                                        {
                                                            bAktiv = Aktiv.bAktiv;
                                                        }

                                                        // A change closes the previous run. Example: entries
                                                        // are active from day D and first inactive on D+10.
                                                        // On D, bAktiv becomes true; on D+10 a fee from D to
                                                        // D+9 is added, and a new inactive run starts at
                                                        // D+10. A later active entry starts a new run but
                                                        // adds no fee.
                                                        if (bAktiv != Aktiv.bAktiv)
                                                        {
                                                            if (bAktiv)
                                                            {
                                                                // A fee is added only when dPreis is above 0 and not
                                                                // equal to 999. Runs that fail this test are
                                                                // dropped, but the run tracking below still moves
                                                                // on.
                                                                if (List_Extraleistung[i].dPreis > 0 && List_Extraleistung[i].dPreis != 999)
                                                                {
                                                                    var fee = new TaxFeeInfo.Fee
                                                                    {
                                                                        Basis = sBasis,
                                                                        Period = sRegelmaeszigkeit,
                                                                        Type = sGmA,
                                                                        Amount = List_Extraleistung[i].dPreis.ToString("N2", CultureInfo.InvariantCulture),
                                                                        Currency = sWaehrung,
                                                                        StayDates = new TaxFeeInfo.StayDates
                                                                        {
                                                                            application = "all",
                                                                            DateRange = new List<TaxFeeInfo.DateRange>
                                                                                {
                                                                               new TaxFeeInfo.DateRange
                                                                                   {
                                                                                       // The run ends on the day before the change, because
                                                                                       // the changing day belongs to the next run.
                                                                                       start = DateTime_Aenderung.Date.ToString("yyyy-MM-dd"),
                                                                                       end = DateTime_Temp.Subtract(new TimeSpan(1,0,0,0)).Date.ToString("yyyy-MM-dd")
                                                                                   }
                                                                                }
                                                                        }
                                                                    };

                                                                    // The same RoomType objects are added to every fee
                                                                    // of this extra.
                                                                    fee.RoomTypes.AddRange(listKategorie);

                                                                    steuern.Property.Fees.Add(fee);
                                                                }

                                                            }

                                                            DateTime_Aenderung = DateTime_Temp;
                                                            bAktiv = Aktiv.bAktiv;

                                                        }

                                                        // A run still open at the year's last day is closed
                                                        // only if that day has an entry in L_A. In that case
                                                        // the range runs through the last day inclusive. If
                                                        // the last day is itself a change to active, the
                                                        // range covers that one day.
                                                        if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                                        {
                                                            if (bAktiv)
                                                            {
                                                                if (List_Extraleistung[i].dPreis > 0 && List_Extraleistung[i].dPreis != 999)
                                                                {
                                                                    var fee = new TaxFeeInfo.Fee
                                                                    {
                                                                        Basis = sBasis,
                                                                        Period = sRegelmaeszigkeit,
                                                                        Type = sGmA,
                                                                        Amount = List_Extraleistung[i].dPreis.ToString("N2", CultureInfo.InvariantCulture),
                                                                        Currency = sWaehrung,
                                                                        StayDates = new TaxFeeInfo.StayDates
                                                                        {
                                                                            application = "all",
                                                                            DateRange = new List<TaxFeeInfo.DateRange>
                                                                                     {
                                                                                         new TaxFeeInfo.DateRange
                                                                                             {
                                                                                                 start = DateTime_Aenderung.Date.ToString("yyyy-MM-dd"),
                                                                                                 end = DateTime_Temp.Date.ToString("yyyy-MM-dd")

                                                                                             }
                                                                                     }
                                                                        }
                                                                    };
                                                                    fee.RoomTypes.AddRange(listKategorie);

                                                                    steuern.Property.Fees.Add(fee);
                                                                }

                                                                DateTime_Aenderung = DateTime_Temp;
                                                                bAktiv = Aktiv.bAktiv;

                                                            }
                                                        }

                                                    }
                                                }
                                            }


                                        }


                                    }
                                }
                            }

                            #endregion

                            // With no fees, nothing further is sent, so the hotel is left with
                            // only the deletion posted earlier.
                            if (steuern.Property.Fees.Count > 0)
                            {
                                var serializer = new XmlSerializer(typeof(TaxFeeInfo.Steuern));

                                var text = Functions.Get_ResponseXml(serializer, steuern, null, "UTF-8");

                                // In this method the request is logged after the post returns, and
                                // both request and response are logged together.
                                var rueckgabe = Functions.Send_Request("https://www.google.com/travel/hotels/uploads/taxes", text, "", "", "application/xml", false, null, "POST", "", null, false, "");

                                Functions.Write_ProtokollWebservice("Connect", text, "TaxFeeInfo", "https://www.google.com/travel/hotels/uploads/taxes Request", sHotelId, "Google", null, null);
                                Functions.Write_ProtokollWebservice("Connect", rueckgabe, "TaxFeeInfo", "https://www.google.com/travel/hotels/uploads/taxes Response", sHotelId, "Google", null, null);
                                
                                // The response counts as accepted if, ignoring case, it contains
                                // either SUCCESS or INTERNAL MESSAGE PROCESSING ERROR. Any other
                                // response sends a support email with both request and response.
                                if (rueckgabe.ToUpper().Contains("SUCCESS") || rueckgabe.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR"))
                                {
                                }
                                else
                                {

                                    Functions.Write_EmailFehlerConnectFuerSupport(sHotelId, text, rueckgabe, "Google", "");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //Fehler schreiben
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is written to the error log and emailed. It is not rethrown, so the
                // caller cannot tell from the return that the upload failed.
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

            }
        }
        #endregion
    }
}

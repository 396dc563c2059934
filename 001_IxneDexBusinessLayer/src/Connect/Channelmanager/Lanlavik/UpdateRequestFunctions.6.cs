/*
 * Pushes changed room prices from a DataTable to Lanlavik connections and then marks the rows as
 * handled. The hotel's board options, categories, child price levels, quotas and connection list
 * are loaded once and shared by all connections. The price lists and quota availability are loaded
 * as rows need them. For each connection, the rows are turned into single-day DateRanges grouped
 * by mapped product, adjacent ranges are merged, and the result is serialized to XML, logged,
 * posted and checked. Marking comes last, after every connection has been sent. It marks each row
 * once per connection that did not report an error.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;


namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    public partial class UpdateRequestFunctions
    {
        /// <summary>
        /// Sends the changed prices in DataTable_Temp to every active Lanlavik connection of the
        /// hotel. Each connection gets one UpdateRequest holding one ProductUpdate per mapped
        /// category, and each changed row adds one single-day DateRange per rate it produces. Rows
        /// are afterwards marked as processed, except for those whose connection answered with an
        /// error.
        /// </summary>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            // Created outside the try block so the catch block can still use it to log and email
            // an exception.
            Functions Functions_Temp = new Functions();

            #region Try

            try
            {
                // Receives the NUMMER of every row once per sending connection, so the same id can
                // appear several times; the ids left here at the end are the ones marked as
                // processed.
                List<int> List_Ids = new List<int>();
                // Collects the NUMMER values of every connection whose response contained an
                // error; these are later removed from List_Ids.
                List<int> List_Fehler = new List<int>();

                Dirs21Functions Dirs21Functions_Temp = new Dirs21Functions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KinderpreisstufenFunctions Kinderpreisstufenfunctions_Temp = new KinderpreisstufenFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();

                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new HpVpZuschlagPreiseFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                // These lists are loaded once per call and shared by every connection and every
                // row below.
                List<HpVpZuschlagDaten> List_Verpflegungen = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                List<Kategorie> List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<Kinderpreisstufen> List_Kps = Kinderpreisstufenfunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Only the connection ids come from this list; each connection is reloaded in full
                // by Get_Lanlavik inside the loop.
                List<Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik> List_Systeme = Dirs21Functions_Temp.Get_Dirs21Liste(sHotelId);

                // Start empty and are replaced whenever a row's JAHR differs from the one loaded
                // last; they keep their contents from one connection to the next.
                Admin.Preise.Preisliste Preisliste_Temp = new Admin.Preise.Preisliste();
                Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();

                // Keeps only active quotas that have not expired. After RemoveAt the index steps
                // back one, so the element that moved into the freed slot is not skipped. A null
                // date string converts to DateTime.MinValue and so counts as expired.
                for (int iDeleteKontingente = 0; iDeleteKontingente < List_Kontingente.Count; iDeleteKontingente++)
                {
                    if (List_Kontingente[iDeleteKontingente].bAktiv)
                    {
                        // A date string that Convert.ToDateTime cannot parse throws, and the catch
                        // block then ends the whole method before anything is sent.
                        DateTime DateTime_Verfallsdatum = Convert.ToDateTime(List_Kontingente[iDeleteKontingente].sVerfallsdatum);

                        if (DateTime_Verfallsdatum.Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(iDeleteKontingente);
                            iDeleteKontingente--;
                            continue;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(iDeleteKontingente);
                        iDeleteKontingente--;
                    }
                }

                // When the hotel id fails this check nothing is sent, and with both id lists empty
                // the method falls through to the call with 0 at the end.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int iHotel = 0; iHotel < List_Systeme.Count; iHotel++)
                    {
                        // Inactive or missing connections, and connections with neither price flag
                        // set, add no ids. Their rows are therefore not marked on their behalf.
                        Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik Lanlavik_Hotel = Dirs21Functions_Temp.Get_Lanlavik(sHotelId, sUser, List_Systeme[iHotel].sHotelIdLanlavik);

                        if (Lanlavik_Hotel != null && Lanlavik_Hotel.bAktiv)
                        {
                            if (Lanlavik_Hotel.bPreise || Lanlavik_Hotel.bKinderpreise)
                            {
                                // Holds the JAHR whose price lists are currently loaded. It starts
                                // at 0 for each connection, so the first row with a JAHR other
                                // than 0 triggers a load.
                                int iEtappenwechsel = 0;

                                // Holds the ids of this connection only, so an error response
                                // marks just this connection's rows as failed.
                                List<int> List_HotelsIds = new List<int>();

                                // A new request is built per connection, with its send time and
                                // the connection's Lanlavik hotel id converted to a long.
                                UpdateRequest.Daten UpdateRequest_Temp = new UpdateRequest.Daten()
                                {
                                    sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                                    lPropertyId = Functions_Temp.Get_Long(Lanlavik_Hotel.sHotelIdLanlavik)
                                };

                                // Every row is visited for every connection; rows that fail a
                                // check below still add their NUMMER first.
                                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                                {
                                    List_Ids.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                    List_HotelsIds.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                                    // Created fresh for each row and filled only once the row
                                    // passes the category and mapping checks, one entry per
                                    // remaining quota.
                                    List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListen = new List<KontingentVerfuegbarkeitListe>();

                                    // Rows whose LANLAVIK flag is already set produce no rate, but
                                    // their NUMMER is still collected above and marked as
                                    // processed at the end.
                                    if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["LANLAVIK"]))
                                    {
                                        // Rows are not sorted here, so the price lists are
                                        // reloaded each time JAHR changes from one row to the
                                        // next.
                                        int iEtappe = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));

                                        if (iEtappenwechsel != iEtappe)
                                        {
                                            Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iEtappe);
                                            Preisliste_Verpflegung_Temp = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, sUser, iEtappe);
                                            iEtappenwechsel = iEtappe;
                                        }

                                        // A row whose category is not in the hotel's category list
                                        // adds no DateRange but keeps its NUMMER.
                                        Kategorie Kategorie_Temp = List_Kategorien.FirstOrDefault(c => c.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                                        if (Kategorie_Temp != null)
                                        {
                                            // Stays 0 when the connection has no availability list
                                            // or no entry whose KId matches the category.
                                            int iAvailability = 0;
                                            if (Lanlavik_Hotel.List_Verfuegbarkeiten != null)
                                            {
                                                var Verfuegbarkeit_Temp = Lanlavik_Hotel.List_Verfuegbarkeiten.FirstOrDefault(c => c.KId == Kategorie_Temp.Id);
                                                if (Verfuegbarkeit_Temp != null)
                                                {
                                                    iAvailability = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                                }
                                            }

                                            // Looks up the product id for this category and
                                            // connection. If the result equals the category's own
                                            // sMapping, the row adds nothing for this connection.
                                            string sProductUpdateId = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "LANLAVIK", "KATEGORIE_ID", Lanlavik_Hotel.Id.ToString());

                                            if (sProductUpdateId != Kategorie_Temp.sMapping)
                                            {
                                                // Rows for the same product id share one
                                                // ProductUpdate, so the request holds one
                                                // ProductUpdate per distinct id.
                                                UpdateRequest.ProductUpdate ProductUpdate_Temp = UpdateRequest_Temp.List_ProductUpdate.FirstOrDefault(c => c.lId == Convert.ToInt64(sProductUpdateId));

                                                if (ProductUpdate_Temp == null || ProductUpdate_Temp.lId == 0)
                                                {
                                                    ProductUpdate_Temp = new UpdateRequest.ProductUpdate()
                                                    {
                                                        lId = Functions_Temp.Get_Long(sProductUpdateId)
                                                    };

                                                    UpdateRequest_Temp.List_ProductUpdate.Add(ProductUpdate_Temp);
                                                }

                                                int iOccupancy = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                                int iPersoneanzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                                                Guid KinderpreisstufeId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");

                                                // Builds the stay date from the year and
                                                // day-of-year. January 1 of JAHR plus TAG minus 1
                                                // days, so TAG 1 is January 1 and TAG 32 is February
                                                // 1.
                                                DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1);

                                                // WERT_NEU is read as a string and parsed by
                                                // Get_Decimal before conversion to double; this base
                                                // value feeds every rate the row produces.
                                                double dWert = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));

                                                // Loads one availability list per remaining quota
                                                // for the month of the stay date. The list stays
                                                // index-aligned with List_Kontingente so
                                                // Get_Verfuegbarkeit can pair them.
                                                for (int iKontingente = 0; iKontingente < List_Kontingente.Count; iKontingente++)
                                                {
                                                    List_KontingentVerfuegbarkeitListen.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, sUser, List_Kontingente[iKontingente].Id, DateTime_Datum.Year, DateTime_Datum.Month));
                                                }

                                                // Without a standard rate code, the row's standard
                                                // adult and child rates are skipped. The
                                                // board-option rates below still run because that
                                                // block sits outside this condition.
                                                if (!string.IsNullOrWhiteSpace(Lanlavik_Hotel.sRateCodeStandard))
                                                {
                                                    double dAufpreis = dWert;

                                                    // A markup is applied only when both the
                                                    // connection's markup and the row's value are
                                                    // positive. With a value of 80 and a markup of 5, a
                                                    // Betrag markup gives 85 and a percentage markup
                                                    // gives 80 + 0.8 * 5 = 84.
                                                    if (Lanlavik_Hotel.dAufpreis > 0 && dWert > 0)
                                                    {
                                                        if (Lanlavik_Hotel.enumPreisart == EnumPreisart.Betrag)
                                                        {
                                                            dAufpreis += Lanlavik_Hotel.dAufpreis;
                                                        }
                                                        else
                                                        {
                                                            dAufpreis += (dAufpreis / 100) * Lanlavik_Hotel.dAufpreis;
                                                        }
                                                    }

                                                    // A PERSONENANZAHL of 0 selects the child path,
                                                    // which prices by the row's KINDERPREISSTUFE_ID
                                                    // instead of by occupancy.
                                                    if (iPersoneanzahl != 0)
                                                    {
                                                        if (Lanlavik_Hotel.bPreise)
                                                        {
                                                            // Each rate gets its own single-day range with equal
                                                            // start and end; adjacent days are merged later.
                                                            UpdateRequest.DateRange DateRange_Temp = new UpdateRequest.DateRange()
                                                            {
                                                                Availability = new UpdateRequest.Availability(),
                                                                List_RateUpdate = new List<UpdateRequest.RateUpdate>(),
                                                                sStart = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss"),
                                                                sEnd = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss")
                                                            };

                                                            // Fills the range's Availability through the ref
                                                            // parameter from the price list, the connection
                                                            // availability and the quota lists for this category
                                                            // and day.
                                                            Get_Verfuegbarkeit(ref DateRange_Temp, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Datum, sHotelId, iAvailability, List_Kontingente, List_KontingentVerfuegbarkeitListen);

                                                            // The adult standard rate sends dAufpreis with the
                                                            // markup, like the child rate below.
                                                            DateRange_Temp.List_RateUpdate.Add(new UpdateRequest.RateUpdate()
                                                            {
                                                                iId = Functions_Temp.Get_Integer(Lanlavik_Hotel.sRateCodeStandard),
                                                                sOccupancy = iPersoneanzahl.ToString(),
                                                                Rate = new UpdateRequest.Rate()
                                                                {
                                                                    dValue = Math.Round(dAufpreis, 2, MidpointRounding.AwayFromZero)
                                                                }
                                                            });

                                                            ProductUpdate_Temp.List_DateRange.Add(DateRange_Temp);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Child rates need the hotel's child price levels,
                                                        // the child-price flag and a level matching the
                                                        // row's id; if any is missing, the row adds no
                                                        // standard child rate.
                                                        if (List_Kps != null)
                                                        {
                                                            if (Lanlavik_Hotel.bKinderpreise)
												            {
                                                                Kinderpreisstufen Kinderpreisstufe_Temp = List_Kps.FirstOrDefault(c => c.Id == KinderpreisstufeId);

                                                                if (Kinderpreisstufe_Temp != null)
                                                                {
                                                                    UpdateRequest.DateRange DateRange_Temp = new UpdateRequest.DateRange()
                                                                    {
                                                                        Availability = new UpdateRequest.Availability(),
                                                                        List_RateUpdate = new List<UpdateRequest.RateUpdate>(),
                                                                        sStart = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss"),
                                                                        sEnd = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss")
                                                                    };

                                                                    Get_Verfuegbarkeit(ref DateRange_Temp, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Datum, sHotelId, iAvailability, List_Kontingente, List_KontingentVerfuegbarkeitListen);

                                                                    // Child rates carry the category's minimum and
                                                                    // maximum occupancy and the level's iBis as age
                                                                    // instead of a single occupancy.
                                                                    DateRange_Temp.List_RateUpdate.Add(new UpdateRequest.RateUpdate()
                                                                    {
                                                                        iId = Functions_Temp.Get_Integer(Lanlavik_Hotel.sRateCodeStandard),
                                                                        sOccupancyMin = Kategorie_Temp.iMin.ToString(),
                                                                        sOccupancyMax = Kategorie_Temp.iMax.ToString(),
                                                                        sAge = Kinderpreisstufe_Temp.iBis.ToString(),
                                                                        Rate = new UpdateRequest.Rate()
                                                                        {
                                                                            dValue = Math.Round(dAufpreis, 2, MidpointRounding.AwayFromZero)
                                                                        }
                                                                    });

                                                                    ProductUpdate_Temp.List_DateRange.Add(DateRange_Temp);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // For each board option, every entry in the
                                                // connection's L_R whose VId matches the option's Id
                                                // is a separate rate. Only entries with
                                                // bPreiseSenden set produce a DateRange.
                                                if (List_Verpflegungen != null)
                                                {
                                                    for (int iVerpflegung = 0; iVerpflegung < List_Verpflegungen.Count; iVerpflegung++)
                                                    {
                                                        List<Mapping> List_Systeme_Temp = Lanlavik_Hotel.L_R.Where(c => c.VId == List_Verpflegungen[iVerpflegung].Id).ToList();

                                                        if (List_Systeme_Temp != null)
                                                        {
                                                            foreach (Mapping MappingDaten_Temp in List_Systeme_Temp)
                                                            {
                                                                if (MappingDaten_Temp.bPreiseSenden && Preisliste_Verpflegung_Temp != null)
                                                                {
                                                                    if (iPersoneanzahl != 0)
                                                                    {
                                                                        if (Preisliste_Verpflegung_Temp.L_P != null && Lanlavik_Hotel.bPreise)
                                                                        {
                                                                            // Finds the board option's prices in the list loaded
                                                                            // for the row's JAHR, then the entry for the stay
                                                                            // date; without one no board rate is sent for that
                                                                            // day.
                                                                            Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Temp = Preisliste_Verpflegung_Temp.L_P.FirstOrDefault(c => c.Id == List_Verpflegungen[iVerpflegung].Id);

                                                                            if (Preise_Temp != null && Preise_Temp.L_PD != null)
                                                                            {
                                                                                Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatum_Temp = Preise_Temp.L_PD.FirstOrDefault(c => c.Datum.Date == DateTime_Datum.Date);

                                                                                if (PreisDatum_Temp != null)
                                                                                {
                                                                                    // The adult board price is charged per person. With
                                                                                    // a value of 80, a board price of 12 and 2 persons
                                                                                    // this gives 104, and a 5 percent markup then adds
                                                                                    // 5.2 to reach 109.2.
                                                                                    double dAufpreis = dWert + (PreisDatum_Temp.dPreis * iPersoneanzahl);

                                                                                    // The markup condition tests the row's base value,
                                                                                    // not the sum, so a base value of 0 gets no markup
                                                                                    // even when a board price is added.
                                                                                    if (Lanlavik_Hotel.dAufpreis > 0 && dWert > 0)
                                                                                    {
                                                                                        if (Lanlavik_Hotel.enumPreisart == EnumPreisart.Betrag)
                                                                                        {
                                                                                            dAufpreis += Lanlavik_Hotel.dAufpreis;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            dAufpreis += (dAufpreis / 100) * Lanlavik_Hotel.dAufpreis;
                                                                                        }
                                                                                    }

                                                                                    UpdateRequest.DateRange DateRange_Temp = new UpdateRequest.DateRange()
                                                                                    {
                                                                                        Availability = new UpdateRequest.Availability(),
                                                                                        List_RateUpdate = new List<UpdateRequest.RateUpdate>(),
                                                                                        sStart = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss"),
                                                                                        sEnd = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss")
                                                                                    };

                                                                                    Get_Verfuegbarkeit(ref DateRange_Temp, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Datum, sHotelId, iAvailability, List_Kontingente, List_KontingentVerfuegbarkeitListen);

                                                                                    // The rate id comes from the mapping entry's
                                                                                    // sMapSys, not from the standard rate code, so each
                                                                                    // board option is reported as its own rate.
                                                                                    DateRange_Temp.List_RateUpdate.Add(new UpdateRequest.RateUpdate()
                                                                                    {
                                                                                        iId = Functions_Temp.Get_Integer(MappingDaten_Temp.sMapSys),
                                                                                        sOccupancy = iPersoneanzahl.ToString(),
                                                                                        Rate = new UpdateRequest.Rate()
                                                                                        {
                                                                                            dValue = Math.Round(dAufpreis, 2, MidpointRounding.AwayFromZero)
                                                                                        }
                                                                                    });

                                                                                    ProductUpdate_Temp.List_DateRange.Add(DateRange_Temp);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else if (Preisliste_Verpflegung_Temp.L_P != null && Lanlavik_Hotel.bKinderpreise)
                                                                    {
                                                                        Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Temp = Preisliste_Verpflegung_Temp.L_P.FirstOrDefault(c => c.Id == List_Verpflegungen[iVerpflegung].Id);

                                                                        if (Preise_Temp != null && Preise_Temp.L_Kps != null)
                                                                        {
                                                                            // Looks up the board option's price for the row's
                                                                            // child price level, then the entry for the stay
                                                                            // date, in the same way as the adult path.
                                                                            Admin.Zusatzoptionen.HpVpZuschlag.Kinderpreisstufe Kinderpreisstufe_Temp = Preise_Temp.L_Kps.FirstOrDefault(c => c.Id == KinderpreisstufeId);

                                                                            if (Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.L_PD != null)
                                                                            {
                                                                                Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(c => c.Datum.Date == DateTime_Datum.Date);

                                                                                if (PreisDatum_Temp != null)
                                                                                {
                                                                                    // Unlike the adult path, the child board price is
                                                                                    // added once and not multiplied by a person count.
                                                                                    double dAufpreis = dWert + PreisDatum_Temp.dPreis;

                                                                                    if (Lanlavik_Hotel.dAufpreis > 0 && dWert > 0)
                                                                                    {
                                                                                        if (Lanlavik_Hotel.enumPreisart == EnumPreisart.Betrag)
                                                                                        {
                                                                                            dAufpreis += Lanlavik_Hotel.dAufpreis;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            dAufpreis += (dAufpreis / 100) * Lanlavik_Hotel.dAufpreis;
                                                                                        }
                                                                                    }

                                                                                    UpdateRequest.DateRange DateRange_Temp = new UpdateRequest.DateRange()
                                                                                    {
                                                                                        Availability = new UpdateRequest.Availability(),
                                                                                        List_RateUpdate = new List<UpdateRequest.RateUpdate>(),
                                                                                        sStart = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss"),
                                                                                        sEnd = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss")
                                                                                    };

                                                                                    Get_Verfuegbarkeit(ref DateRange_Temp, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Datum, sHotelId, iAvailability, List_Kontingente, List_KontingentVerfuegbarkeitListen);

                                                                                    DateRange_Temp.List_RateUpdate.Add(new UpdateRequest.RateUpdate()
                                                                                    {
                                                                                        iId = Functions_Temp.Get_Integer(MappingDaten_Temp.sMapSys),
                                                                                        sOccupancyMin = Kategorie_Temp.iMin.ToString(),
                                                                                        sOccupancyMax = Kategorie_Temp.iMax.ToString(),
                                                                                        sAge = Kinderpreisstufe_Temp.iBis.ToString(),
                                                                                        Rate = new UpdateRequest.Rate()
                                                                                        {
                                                                                            dValue = Math.Round(dAufpreis, 2, MidpointRounding.AwayFromZero)
                                                                                        }
                                                                                    });

                                                                                    ProductUpdate_Temp.List_DateRange.Add(DateRange_Temp);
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
                                }

                                // The request is sent only when at least one ProductUpdate was
                                // created. A ProductUpdate created for a row that then added no
                                // range is still sent.
                                if (UpdateRequest_Temp.List_ProductUpdate.Count > 0)
                                {
                                    for (int iProductUpdate = 0; iProductUpdate < UpdateRequest_Temp.List_ProductUpdate.Count; iProductUpdate++)
                                    {
                                        if (UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange != null)
                                        {
                                            // The "yyyy-MM-ddTHH:mm:ss" strings sort by text in
                                            // the same order as by date, so this puts each
                                            // product's ranges in date order.
                                            UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange = (UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange.OrderBy(x => x.sStart)).ToList<UpdateRequest.DateRange>();

                                            // Merges neighbouring ranges that Check_Daten accepts
                                            // and whose days are consecutive. With three single
                                            // days in a row all accepted, the first pass merges
                                            // days one and two, the index steps back, and the next
                                            // pass merges day three into the same range.
                                            for (int iDateRange = 0; iDateRange < UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange.Count; iDateRange++)
                                            {
                                                // The last range has no successor and is left
                                                // unchanged.
                                                if (iDateRange + 1 < UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange.Count)
                                                {
                                                    if (Check_Daten(sHotelId, UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange], UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange + 1]))
                                                    {
                                                        // Covers a successor that ends the day before the
                                                        // current range starts; the current range then takes
                                                        // over the successor's start.
                                                        if (Functions_Temp.Get_Datetime(UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange].sStart).Date == Functions_Temp.Get_Datetime(UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange + 1].sEnd).AddDays(1).Date)
                                                        {
                                                            UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange].sStart = UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange + 1].sStart;
                                                        }
                                                        else if (Functions_Temp.Get_Datetime(UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange].sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange + 1].sStart).Date)
                                                        {
                                                            UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange].sEnd = UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange[iDateRange + 1].sEnd;
                                                        }
                                                        else
                                                        {
                                                            // Ranges on the same day, such as the standard rate
                                                            // and a board rate for one date, are neither before
                                                            // nor after each other and are never merged.
                                                            continue;
                                                        }

                                                        // The successor has been absorbed, so it is removed
                                                        // and the index steps back to compare the widened
                                                        // range with its new neighbour.
                                                        UpdateRequest_Temp.List_ProductUpdate[iProductUpdate].List_DateRange.RemoveAt(iDateRange + 1);
                                                        iDateRange--;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Adds the usual xsd and xsi prefixes for the XML Schema
                                    // namespaces to the serialized request.
                                    XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                    XmlSerializerNamespaces_Temp.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                    XmlSerializerNamespaces_Temp.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(UpdateRequest.Daten));
                                    // The serialized request is logged before sending and is also
                                    // the body that is posted and attached to a support email on
                                    // error.
                                    string sWebserviceXml = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, UpdateRequest_Temp, XmlSerializerNamespaces_Temp, "UTF-16");

                                    Functions_Temp.Write_ProtokollWebservice("Connect", sWebserviceXml, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Request", sHotelId, "Lanlavik");

                                    // The provider credentials are read from Common and passed
                                    // with the request, so every connection uses the same provider
                                    // login.
                                    NameValueCollection Collection = new NameValueCollection()
                                    {
                                        { "provider_name", Common.sSystemDirs21Benutzername },
                                        { "provider_password", Common.sSystemDirs21Passwort }
                                    };

                                    // The response is logged right after the call, before it is
                                    // checked for an error.
                                    string sResponse_Lanlavik = Functions_Temp.Send_Request("https://v3.pms.lanlavik.de/api/default/update", sWebserviceXml, "", "", "text/xml", false, Collection);

                                    Functions_Temp.Write_ProtokollWebservice("Connect", sResponse_Lanlavik, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Response", sHotelId, "Lanlavik");

                                    // Any occurrence of "ERROR" in the response, in any letter
                                    // case, counts as failure for the whole connection. All of its
                                    // row ids are then excluded from marking.
                                    if (sResponse_Lanlavik.ToUpper().Contains("ERROR"))
                                    {
                                        List_Fehler.AddRange(List_HotelsIds);
                                        // Each failing connection sends its own support email,
                                        // with the request and the response.
                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sWebserviceXml, sResponse_Lanlavik, "Lanlavik", "");
                                    }
                                }
                            }
                        }
                    }
                }

                // RemoveAll deletes every match. A NUMMER that was collected once per connection
                // therefore leaves List_Ids after an error on any connection.
                if (List_Fehler.Count > 0)
                {
                    for (int i = 0; i < List_Fehler.Count; i++)
                    {
                        // The id is copied into a local before the lambda uses it, so each
                        // RemoveAll call compares against that iteration's value.
                        int iFehlerId = List_Fehler[i];
                        List_Ids.RemoveAll(c => c == iFehlerId);
                    }
                }

                // The call with 0 runs when no id was collected and no connection failed, which
                // covers an empty table. What that call does with the value 0 is decided in
                // Update_AenderungenSchnittstelle.
                if (List_Ids.Count == 0 && List_Fehler.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", 0);
                }
                else
                {
                    // List_Ids may hold the same NUMMER once per successful connection, so the
                    // same row can be marked several times. If every collected id was removed
                    // because of errors, nothing is marked.
                    for (int i = 0; i < List_Ids.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", List_Ids[i]);
                    }
                }

            }
            #endregion
            #region Catch

            catch (Exception ex_06)
            {
                // Any exception ends the method here. Requests already sent to earlier connections
                // are not undone, and no row is marked, because marking happens only after the
                // loop over all connections.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex_06.Message, ex_06.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex_06.Message, ex_06.StackTrace);
            }
            #endregion
        }
    }
}

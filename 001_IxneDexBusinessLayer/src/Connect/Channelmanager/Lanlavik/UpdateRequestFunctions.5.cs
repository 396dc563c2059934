/*
 * Builds and sends Lanlavik availability and package-rate updates for changed arrangement prices
 * of one hotel, then marks the handled changes. The changed rows arrive in a DataTable. For each
 * active Lanlavik connection that has arrangements enabled, every usable row becomes a one-day
 * date range under a product keyed by the mapped room category, either closed or open with a
 * per-night rate. Touching ranges are then merged, and the request is serialized to XML, logged,
 * posted with provider headers, and its response logged. Row numbers from connections whose
 * response contains ERROR are left out of the final Update_AenderungenSchnittstelle calls, and any
 * exception ends the run with an error log and an error email.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Arrangements;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using Preisliste = global::IxneDex.BusinessLayer.Admin.Preise.Preisliste;
    public partial class UpdateRequestFunctions
    {
            #region UpdateRequest - Anfrage fuer die Preise

        /// <summary>
        /// erstellt die Xml-Datei für die Verfügbarkeiten und die Preise der Produkt IDs
        /// </summary>
        /// <param name="DataTable_Temp">Daten die geaendert wurden</param>
        public void Send_ArrangementPreiseAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            // Created outside the try block so that the catch block can still use it to write the
            // error log and the error email.
            Functions Functions_Temp = new Functions();

            try
            {
                // L_Aenderungen collects the row numbers to be marked once every connection is
                // done. L_FehlerAenderungen collects the row numbers of connections whose response
                // reported an error.
                List<int> L_Aenderungen = new List<int>();
                List<int> L_FehlerAenderungen = new List<int>();
                Dirs21Functions Dirs21Functions_Temp = new Dirs21Functions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                KontingentDatenFunctions KontingentenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();
                ArrangementDatenFunctions ArrangementDatenFunctions_Temp = new ArrangementDatenFunctions();
                // These lists are loaded once per call and shared by every connection: categories,
                // connections, quotas and arrangements. Preisliste_Temp is only a starting value
                // and is replaced when the first price row of a year is read.
                List<Kategorie> L_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik> L_Lanlavik = Dirs21Functions_Temp.Get_Dirs21Liste(sHotelId);
                Preisliste Preisliste_Temp = new Preisliste();
                List<KontingentDaten> L_Kontingent = KontingentenFunctions_Temp.Get_KontingentListe(sHotelId);
                List<ArrangementDaten> L_ArrangementDaten = ArrangementDatenFunctions_Temp.Get_Arrangementliste(sHotelId);

                // Keeps only quotas that are active and whose expiry date is today or later.
                // RemoveAt shifts the later items down by one, so i is decremented to test the
                // moved item at the same index. An sVerfallsdatum that Convert.ToDateTime cannot
                // parse throws, and the whole method then ends in the catch block.
                for (int i = 0; i < L_Kontingent.Count; i++)
                {
                    if (L_Kontingent[i].bAktiv == true)
                    { 
                        if (Convert.ToDateTime(L_Kontingent[i].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            L_Kontingent.RemoveAt(i);
                            i -= 1;
                        }
                    }
                    else
                    {
                        L_Kontingent.RemoveAt(i);
                        i -= 1;
                    }
                }
                

                // When this check fails, no connection is processed. Both lists stay empty, so
                // only the final call with 0 runs.
                if (Functions_Temp.Check_HotelId(sHotelId) == true)
                {
                    for (int k = 0; k < L_Lanlavik.Count; k++)
                    {
                        // Loads the full settings of each connection by its Lanlavik hotel id. A
                        // connection is skipped when the result is null, inactive, or has
                        // bArrangement switched off.
                        Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik Lanlavik_Temp = Dirs21Functions_Temp.Get_Lanlavik(sHotelId, sUser, L_Lanlavik[k].sHotelIdLanlavik);

                        if (Lanlavik_Temp != null && Lanlavik_Temp.bAktiv == true && Lanlavik_Temp.bArrangement == true)
                        {
                            // Holds every row number handled for this connection alone, so the
                            // whole set can be counted as failed if this connection's response
                            // reports an error.
                            List<int> L_FehlerAenderungenTemp = new List<int>();
                            UpdateRequest.Daten UpdateRequest_Temp = new UpdateRequest.Daten();
                            // The request timestamp uses the sortable local-time format without
                            // time zone, taken once per connection.
                            UpdateRequest_Temp.sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                            UpdateRequest_Temp.lPropertyId = Functions_Temp.Get_Long(Lanlavik_Temp.sHotelIdLanlavik);
                            // Year of the price list that is currently loaded. It starts at 0 for
                            // each connection, so the first price row of every connection loads
                            // its list afresh.
                            int iPreislistenJahr = 0;

                            for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                            {
                                // Every row number is added once per active connection, so the
                                // list can hold duplicates. That is why every occurrence of a
                                // failed entry is removed below.
                                L_Aenderungen.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                L_FehlerAenderungenTemp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                                List<KontingentVerfuegbarkeitListe> L_KontingentDatenVerfuegbarkeiteProTyp = new List<KontingentVerfuegbarkeitListe>();

                                // Rows with the LANLAVIK flag set are skipped and get no update.
                                if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["LANLAVIK"]))
                                {
                                    int iPreistyp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT"));
                                    int iPersonenanzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    // JAHR and TAG give a day of the year: TAG 1 is 1 January and
                                    // TAG 32 is 1 February. A TAG of 0 gives 31 December of the
                                    // year before.
                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                    bool bZeitraum = false;
                                    
                                    // Rows whose PREISTYP is not 0 are not sent. They are marked
                                    // at once with their NUMMER, and that NUMMER also stays in
                                    // L_Aenderungen for the final marking.
                                    if (iPreistyp != 0)
                                    {
                                        int iArrangementId = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT"));
                                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", iArrangementId);
                                    }
                                    else
                                    {
                                        int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));

                                        // The price list is reloaded only when the year changes
                                        // between rows, so consecutive rows of one year reuse the
                                        // list that is already loaded.
                                        if (iPreislistenJahr != iJahr)
                                        {
                                            Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahr);
                                            iPreislistenJahr = iJahr;
                                        }

                                        // Rows whose category or arrangement id is not found in
                                        // the preloaded lists produce no update, but their numbers
                                        // are still in both lists.
                                        Kategorie Kategorie_Temp = L_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                        ArrangementDaten ArrangementDaten_Temp = L_ArrangementDaten.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ARRANGEMENT_ID"], "GUID"));

                                        if (ArrangementDaten_Temp != null && Kategorie_Temp != null)
                                        {
                                            // Mapping
                                            string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, ArrangementDaten_Temp.Id, ArrangementDaten_Temp.sMapping, "LANLAVIK", "ARRANGEMENT_ID", Lanlavik_Temp.Id.ToString());
                                            string sMapping2 = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "LANLAVIK", "KATEGORIE_ID", Lanlavik_Temp.Id.ToString());

                                            // A Get_MappingSystem result equal to the stored
                                            // sMapping counts as not mapped for this connection.
                                            // The row is sent only when both the arrangement and
                                            // the category have their own mapping. sMapping2
                                            // becomes the product id and sMapping the rate id.
                                            if (sMapping != ArrangementDaten_Temp.sMapping && sMapping2 != Kategorie_Temp.sMapping)
                                            {
                                                // There is one ProductUpdate per mapped category. A
                                                // found entry whose lId is 0 is treated as missing,
                                                // and a new entry is added.
                                                UpdateRequest.ProductUpdate ProductUpdate_Temp = UpdateRequest_Temp.List_ProductUpdate.FirstOrDefault(o => o.lId == Functions_Temp.Get_Long(sMapping2));

                                                if (ProductUpdate_Temp == null || ProductUpdate_Temp.lId == 0)
                                                {
                                                    ProductUpdate_Temp = new UpdateRequest.ProductUpdate();
                                                    ProductUpdate_Temp.lId = Functions_Temp.Get_Long(sMapping2);
                                                    UpdateRequest_Temp.List_ProductUpdate.Add(ProductUpdate_Temp);
                                                }

                                                // Each row produces a one-day range whose start and
                                                // end are the same date at midnight. The merge pass
                                                // below joins neighbouring days into longer ranges.
                                                UpdateRequest.DateRange DateRange_Temp = new UpdateRequest.DateRange();
                                                DateRange_Temp.Availability = new UpdateRequest.Availability();
                                                DateRange_Temp.List_RateUpdateArrangement = new List<UpdateRequest.RateUpdateArrangement>();
                                                DateRange_Temp.sStart = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss");
                                                DateRange_Temp.sEnd = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss");
                                                int iVerfuegbarkeitDTV = 0;

                                                // Finds the connection's availability setting for
                                                // the room category. It stays 0 when no entry
                                                // exists.
                                                if (Lanlavik_Temp.List_Verfuegbarkeiten != null)
                                                {
                                                    // Looks up the availability setting stored for this
                                                    // room category on the current connection.
                                                    Verfuegbarkeit Verfuegbarkeit_Temp = Lanlavik_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                                    if (Verfuegbarkeit_Temp != null)
                                                    {
                                                        iVerfuegbarkeitDTV = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                                    }
                                                }

                                                // Get_Verfuegbarkeit receives the range by
                                                // reference, together with the price list, category,
                                                // date, the connection's availability setting and
                                                // the filtered quotas.
                                                Get_Verfuegbarkeit(ref DateRange_Temp, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Datum, sHotelId, iVerfuegbarkeitDTV, L_Kontingent, L_KontingentDatenVerfuegbarkeiteProTyp);

                                                if (ArrangementDaten_Temp != null)
                                                {
                                                    // The weekday of the date picks the arrangement's
                                                    // matching flag. A Wednesday, for example, uses
                                                    // bAnMi, and when that flag is off the date is
                                                    // closed.
                                                    switch (DateTime_Datum.DayOfWeek)
                                                    {
                                                        case DayOfWeek.Sunday:
                                                            bZeitraum = ArrangementDaten_Temp.bAnSo;
                                                            break;
                                                        case DayOfWeek.Monday:
                                                            bZeitraum = ArrangementDaten_Temp.bAnMo;
                                                            break;
                                                        case DayOfWeek.Tuesday:
                                                            bZeitraum = ArrangementDaten_Temp.bAnDi;
                                                            break;
                                                        case DayOfWeek.Wednesday:
                                                            bZeitraum = ArrangementDaten_Temp.bAnMi;
                                                            break;
                                                        case DayOfWeek.Thursday:
                                                            bZeitraum = ArrangementDaten_Temp.bAnDo;
                                                            break;
                                                        case DayOfWeek.Friday:
                                                            bZeitraum = ArrangementDaten_Temp.bAnFr;
                                                            break;
                                                        case DayOfWeek.Saturday:
                                                            bZeitraum = ArrangementDaten_Temp.bAnSa;
                                                            break;
                                                    }

                                                    if (bZeitraum == true)
                                                    {
                                                        // The person range includes both ends. With iMin 2
                                                        // and iMax 4, rows for 2, 3 or 4 persons stay open
                                                        // and a row for 5 persons is closed.
                                                        if (ArrangementDaten_Temp.iMin <= iPersonenanzahl && ArrangementDaten_Temp.iMax >= iPersonenanzahl)
                                                        {
                                                            bZeitraum = true;
                                                        }
                                                        else
                                                        {
                                                            bZeitraum = false;
                                                        }
                                                    }

                                                    if (bZeitraum == true)
                                                    {
                                                        // When a calendar exists, the date must be listed
                                                        // in its year and marked active.
                                                        // A missing entry closes the date.
                                                        if (ArrangementDaten_Temp.L_Z != null)
                                                        {
                                                            // The date counts as closed unless an Aktiv entry
                                                            // for that exact date is found and its bAktiv is
                                                            // true.
                                                            bZeitraum = false;
                                                            Zulassen Zulassen_Temp = ArrangementDaten_Temp.L_Z.FirstOrDefault(o => o.iJahr == DateTime_Datum.Year);

                                                            if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
                                                            {
                                                                Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                                if (Aktiv_Temp != null)
                                                                {
                                                                    bZeitraum = Aktiv_Temp.bAktiv;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (bZeitraum == false)
                                                    {
                                                        // The loop runs exactly once, for iPersonenanzahl.
                                                        // The closed entry uses the arrangement mapping as
                                                        // id, carries no Rate, and its range is added to the
                                                        // product here.
                                                        for (int g = iPersonenanzahl; g <= iPersonenanzahl; g++)
                                                        {
                                                            DateRange_Temp.List_RateUpdateArrangement.Add(new UpdateRequest.RateUpdateArrangement()
                                                            {
                                                                iId = Functions_Temp.Get_Integer(sMapping),
                                                                sOccupancy = g.ToString(),
                                                                bPackage = true,
                                                                sStatus = "Closed"
                                                            });

                                                            ProductUpdate_Temp.List_DateRange.Add(DateRange_Temp);
                                                        }
                                                    }
                                                }

                                                // Only rows that passed the weekday, person-range
                                                // and calendar checks get an open rate.
                                                if (bZeitraum == true)
                                                {
                                                    double dWert = 0;
                                                    // WERT_NEU is read as text, parsed by Get_Decimal
                                                    // and converted to double. This new value is the
                                                    // price the sent rate is based on.
                                                    double dBestpreis = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));

                                                    for (int j = 0; j < L_Kontingent.Count; j++)
                                                    {
                                                        // Loads, for each remaining quota, its availability
                                                        // list for the month and year of the row's date, and
                                                        // adds it to this row's list.
                                                        L_KontingentDatenVerfuegbarkeiteProTyp.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, sUser, L_Kontingent[j].Id, DateTime_Datum.Year, DateTime_Datum.Month));
                                                    }

                                                    // Reads the stored price row for this arrangement
                                                    // and category with PREISTYP 0, the arrangement's
                                                    // standard person count iStd, and the loaded
                                                    // price-list year.
                                                    DataTable DataTable_Arrangementpreise = Functions_Temp.Get_DatenAusDatenbank(sHotelId, "ARRANGEMENT_PREISE", " and ARRANGEMENT_ID='" + ArrangementDaten_Temp.Id + "' and KATEGORIE_ID='" + Kategorie_Temp.Id + "' and PREISTYP='0' and PERSONENANZAHL='" + ArrangementDaten_Temp.iStd + "' and JAHR='" + iPreislistenJahr + "'");

                                                    if (DataTable_Arrangementpreise != null && DataTable_Arrangementpreise.Rows.Count > 0)
                                                    {
                                                        // The price column is named by the day of the year,
                                                        // padded to three digits: TAG 7 reads TAG007 and TAG
                                                        // 123 reads TAG123. A surcharge applies only when
                                                        // both it and the price are above 0. Betrag adds the
                                                        // amount; any other kind adds a percentage, so 200
                                                        // with a surcharge of 10 becomes 220.
                                                        dWert = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Arrangementpreise.Rows[0]["TAG" + iTag.ToString().PadLeft(3, '0')], "DOUBLE"));

                                                        if (Lanlavik_Temp.dAufpreis > 0 && dWert > 0)
                                                        {
                                                            if (Lanlavik_Temp.enumPreisart == EnumPreisart.Betrag)
                                                            {
                                                                dWert = dWert + Lanlavik_Temp.dAufpreis;
                                                            }
                                                            else
                                                            {
                                                                dWert = dWert + (dWert / 100 * Lanlavik_Temp.dAufpreis);
                                                            }
                                                        }
                                                    }

                                                    // Without sRateCodeStandard, an open row adds no
                                                    // rate, and its range is never attached to the
                                                    // product.
                                                    if (!string.IsNullOrWhiteSpace(Lanlavik_Temp.sRateCodeStandard))
                                                    {
                                                        // The row's new value gets the same surcharge rule
                                                        // as above. The rate sent below divides this
                                                        // surcharged price.
                                                        double dStandardpreis = dBestpreis;

                                                        // With a percentage surcharge of 5, a new value of
                                                        // 300 becomes 315. A new value of 0 stays unchanged.
                                                        if (Lanlavik_Temp.dAufpreis > 0 && dBestpreis > 0)
                                                        {
                                                            if (Lanlavik_Temp.enumPreisart == EnumPreisart.Betrag)
                                                            {
                                                                dStandardpreis = dStandardpreis + Lanlavik_Temp.dAufpreis;
                                                            }
                                                            else
                                                            {
                                                                dStandardpreis = dStandardpreis + (dStandardpreis / 100 * Lanlavik_Temp.dAufpreis);
                                                            }
                                                        }

                                                        // The sent rate is the price per night, rounded to
                                                        // two places with midpoints away from zero. For
                                                        // example, 315 over 3 nights gives 105, and 100 over
                                                        // 3 nights gives 33.33.
                                                        UpdateRequest.RateUpdateArrangement RateUpdateArrangement_Temp = new UpdateRequest.RateUpdateArrangement()
                                                        {
                                                            iId = Functions_Temp.Get_Integer(sMapping),
                                                            sOccupancy = iPersonenanzahl.ToString(),
                                                            bPackage = true,
                                                            sStatus = "Open",
                                                            Rate = new UpdateRequest.Rate()
                                                            {
                                                                dValue = Math.Round(dStandardpreis / ArrangementDaten_Temp.iAnzNaechte, 2, MidpointRounding.AwayFromZero),
                                                                sOffsetType = "FIXPREIS"
                                                            }
                                                        };

                                                        // A new value of 0 or 999 sends the status Closed,
                                                        // although the Rate is still filled. Any other value
                                                        // sets the minimum stay to the arrangement's night
                                                        // count, for example 3.
                                                        if (dBestpreis == 0 || dBestpreis == 999)
                                                        {
                                                            RateUpdateArrangement_Temp.sStatus = "Closed";
                                                        }
                                                        else
                                                        {
                                                            RateUpdateArrangement_Temp.sMinLos = ArrangementDaten_Temp.iAnzNaechte.ToString();
                                                        }

                                                        DateRange_Temp.List_RateUpdateArrangement.Add(RateUpdateArrangement_Temp);
                                                        ProductUpdate_Temp.List_DateRange.Add(DateRange_Temp);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A connection that collected no product sends nothing and so cannot
                            // add to the failure list.
                            if (UpdateRequest_Temp.List_ProductUpdate.Count > 0)
                            {
                                for (int j = 0; j < UpdateRequest_Temp.List_ProductUpdate.Count; j++)
                                {
                                    if (UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange != null)
                                    {
                                        // Sorting the ranges by sStart as text gives date order,
                                        // because every start uses the same fixed-width
                                        // year-month-day format.
                                        UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange = UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange.OrderBy(o => o.sStart).ToList();

                                        for (int h = 0; h < UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange.Count; h++)
                                        {
                                            if (h + 1 < UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange.Count)
                                            {
                                                // Two neighbouring ranges are joined only when
                                                // Check_Daten allows it. They must also touch, in
                                                // one of the two cases below.
                                                if (Check_Daten(sHotelId, UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h], UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h + 1]) == true)
                                                {
                                                    // When the next range ends the day before this one
                                                    // starts, this range takes over the next range's
                                                    // start.
                                                    if (Functions_Temp.Get_Datetime(UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h].sStart).Date == Functions_Temp.Get_Datetime(UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h + 1].sEnd).AddDays(1).Date)
                                                    {
                                                        UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h].sStart = UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h + 1].sStart;
                                                    }
                                                    else if (Functions_Temp.Get_Datetime(UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h].sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h + 1].sStart).Date)
                                                    {
                                                        // When this range ends the day before the next one
                                                        // starts, it takes over the next range's end. For
                                                        // example, a range for day 1 and a range for day 2
                                                        // become one range from day 1 to day 2.
                                                        UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h].sEnd = UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange[h + 1].sEnd;
                                                    }
                                                    else
                                                    {
                                                        // Ranges that do not touch are both kept, and the
                                                        // loop moves on to the next pair.
                                                        continue;
                                                    }

                                                    // The absorbed range is removed, and h is
                                                    // decremented so that after h++ the same range is
                                                    // compared with its new neighbour. Three consecutive
                                                    // days therefore fold into a single range.
                                                    UpdateRequest_Temp.List_ProductUpdate[j].List_DateRange.RemoveAt(h + 1);
                                                    h -= 1;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Adds the standard xsd and xsi prefixes to the namespaces written
                                // on the serialized root element.
                                XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                XmlSerializerNamespaces_Temp.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                XmlSerializerNamespaces_Temp.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                XmlSerializer Serializer_Temp = new XmlSerializer(typeof(UpdateRequest.Daten));
                                // The request is serialized by Get_ResponseXml with the encoding
                                // label UTF-16 and becomes the body that is sent.
                                string Content = Functions_Temp.Get_ResponseXml(Serializer_Temp, UpdateRequest_Temp, XmlSerializerNamespaces_Temp, "UTF-16");

                                // The request body is logged before sending and the response after
                                // it, both under UpdateRequest for this hotel.
                                Functions_Temp.Write_ProtokollWebservice("Connect", Content, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Request", sHotelId, "Lanlavik");
                                // The provider name and password headers take their values from
                                // Common.sSystemDirs21Benutzername and
                                // Common.sSystemDirs21Passwort.
                                NameValueCollection L_Header = new NameValueCollection()
                                {
                                    { "provider_name", Common.sSystemDirs21Benutzername },
                                    { "provider_password", Common.sSystemDirs21Passwort }
                                };
                                string sResult = Functions_Temp.Send_Request("https://v3.pms.lanlavik.de/api/default/update", Content, "", "", "text/xml", false, L_Header, "POST", "");
                                Functions_Temp.Write_ProtokollWebservice("Connect", sResult, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Response", sHotelId, "Lanlavik");

                                // Looks for ERROR anywhere in the response, ignoring case. On a
                                // match, every row number of this connection counts as failed, and
                                // support receives the request and the response by email.
                                if (sResult.ToUpper().Contains("ERROR"))
                                {
                                    L_FehlerAenderungen.AddRange(L_FehlerAenderungenTemp);
                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Content, sResult, "Lanlavik", "");
                                }
                            }
                        }
                    }
                }

                // Removes failed row numbers from the changes to be marked, including rows that
                // were also sent without error over another connection.
                if (L_FehlerAenderungen.Count > 0)
                {
                    for (int i = 0; i < L_FehlerAenderungen.Count; i++)
                    {
                        // RemoveAll drops every occurrence of the failed number, because the same
                        // row can be listed once for each connection.
                        L_Aenderungen.RemoveAll(o => o == L_FehlerAenderungen[i]);
                    }
                }

                // With nothing collected and nothing failed, the update is called once with 0.
                if (L_Aenderungen.Count == 0 && L_FehlerAenderungen.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", 0);
                }
                else
                {
                    // Each remaining entry is marked, duplicates included. A row sent without
                    // error over two connections is therefore marked twice.
                    for (int i = 0; i < L_Aenderungen.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", L_Aenderungen[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole run at that point: later connections are not sent
                // and no change is marked. The error is logged and emailed with its message and
                // stack trace.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

            #endregion
    }

}

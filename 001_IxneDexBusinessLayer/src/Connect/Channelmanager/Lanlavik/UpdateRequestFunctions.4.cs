/*
 * Turns a table of availability change rows into XML update requests for each active channel
 * manager connection of a hotel, and offers two lookups for per-category, per-date departure days
 * and minimum stays. Send_VerfuegbarkeitenAenderung loads categories, connections and Kontingent
 * lists once, then builds one request per connection with single-day ranges per mapped product and
 * merges neighbouring equal ranges. Each request is serialized, logged, posted and checked for an
 * error text. Row ids are then reported back through Update_AenderungenSchnittstelle, except those
 * of connections whose request was rejected. The two lookups search by category id and then by
 * date, fall back to a default, and log, email and rethrow any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneDex.BusinessLayer.Connect.Channelmanager;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using System.Xml.Serialization;
using System.Collections.Specialized;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    using IxneDex = global::IxneDex;
    public partial class UpdateRequestFunctions
    {
        #region Get_Abreisetage
        /// <summary>
        /// Returns the bAktiv flag stored for the category and calendar day, comparing dates only
        /// and ignoring the time. A null at any level, or no matching category or day, gives false.
        /// </summary>
        private bool Get_Abreisetage(Abreisetage Abreisetage_Temp, Guid KategorieId, DateTime DateTime_Temp, String sHotelId)
        {
            try
            {
                if (Abreisetage_Temp != null)
                {
                    if (Abreisetage_Temp.L_AbK != null)
                    {
                        // FirstOrDefault takes the first match, so if a category id appears twice,
                        // only its first entry counts.
                        AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId);

                        if (AbreisetageKategorie_Temp != null)
                        {
                            if (AbreisetageKategorie_Temp.L_A != null)
                            {
                                Aktiv Aktiv_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                if (Aktiv_Temp != null)
                                {
                                    return Aktiv_Temp.bAktiv;
                                }
                            }
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                Functions Functions_Temp = new Functions();

                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);

                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);

                // The error is logged and emailed here and then rethrown, so the caller still sees
                // the exception.
                throw;
            }
        }
        #endregion

        #region Get_Mindestaufenthalt
        /// <summary>
        /// Returns the minimum stay for the category and day. Any stored count of 1 or less, or no
        /// entry at all, gives 1; for example, a stored 0 returns 1 and a stored 3 returns 3.
        /// </summary>
        private int Get_Mindestaufenthalt(Mindestaufenthalt Mindestaufenthalt_Temp, Guid KategorieId, DateTime DateTime_Temp, String sHotelId)
        {
            try
            {
                if (Mindestaufenthalt_Temp != null)
                {
                    if (Mindestaufenthalt_Temp.L_MK != null)
                    {
                        MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);

                        if (MindestaufenthaltKategorie_Temp != null)
                        {
                            if (MindestaufenthaltKategorie_Temp.L_MD != null)
                            {
                                MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                if (MindestaufenthaltDatum_Temp != null)
                                {
                                    // Only values above 1 are passed through, so the result is
                                    // never below 1.
                                    if (MindestaufenthaltDatum_Temp.iAnz > 1)
                                    {
                                        return MindestaufenthaltDatum_Temp.iAnz;
                                    }
                                }
                            }
                        }
                    }
                }

                return 1;
            }
            catch (Exception e)
            {
                Functions Functions_Temp = new Functions();

                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);

                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);

                throw;
            }
        }
        #endregion

        #region Send_VerfuegbarkeitenAenderung
        /// <summary>
        /// Each row of DataTable_Temp is expected to carry NUMMER, LANLAVIK, KATEGORIE_ID, TAG,
        /// JAHR and WERT_NEU. Exceptions are logged and emailed but not rethrown; when one occurs,
        /// no row is reported back through Update_AenderungenSchnittstelle.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(System.Data.DataTable DataTable_Temp, String sHotelId, String sUser)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                // List_AenderungenId_Alle collects row ids to report as processed.
                // List_AenderungenId_Fehler collects the ids from every connection whose response
                // contained an error.
                List<int> List_AenderungenId_Alle = new List<int>();
                List<int> List_AenderungenId_Fehler = new List<int>();
                IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions Dirs21Functions_Temp = new Dirs21Functions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();
                // These three lists are loaded once and shared by all connections and rows below.
                List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik> List_Lanlavik = Dirs21Functions_Temp.Get_Dirs21Liste(sHotelId);
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);

                // Filtern von Kontingenten die aktiv und nicht abgelaufen sind
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    // Removing at i and stepping i back keeps the next element from being skipped.
                    // What remains is only active Kontingente whose expiry date is today or later.
                    // A value of sVerfallsdatum that cannot be parsed throws and ends the whole
                    // call in the catch block.
                    if (List_Kontingente[i].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(i);
                        i--;
                    }
                }

                // If the hotel id fails this check, no request is sent and both id lists stay
                // empty, which leads to the single call with id 0 at the end.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int i1 = 0; i1 < List_Lanlavik.Count; i1++)
                    {
                        // Each connection is loaded again by its own hotel id. Only connections
                        // that are active and have bVerfuegbarkeiten set are processed.
                        IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik Lanlavik_Temp = Dirs21Functions_Temp.Get_Lanlavik(sHotelId, sUser, List_Lanlavik[i1].sHotelIdLanlavik);

                        if (Lanlavik_Temp != null && Lanlavik_Temp.bAktiv && Lanlavik_Temp.bVerfuegbarkeiten)
                        {
                            // This list collects every row id seen for this connection, whether or
                            // not the row produced a range. It is moved to the error list only if
                            // this connection's response is rejected.
                            List<int> List_AenderungenId_Fehler_Hotel = new List<int>();

                            // One request object per connection holds the creation timestamp and
                            // the property id parsed as a long.
                            UpdateRequest.Daten Daten_Temp = new UpdateRequest.Daten
                            {
                                sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                                lPropertyId = Functions_Temp.Get_Long(Lanlavik_Temp.sHotelIdLanlavik)
                            };

                            #region Limitierter Bestand Zusatzoption + Lanlavik-Default (überschreibt Zusatzoption)
                            for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                            {
                                #region Hinzufügen von Aenderungen zur Liste
                                // Each row id is collected once per active hotel. With two hotels
                                // an id appears twice, and the removal further down takes out
                                // every one of these duplicate entries.
                                List_AenderungenId_Alle.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                List_AenderungenId_Fehler_Hotel.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                #endregion

                                // This list is created fresh for each row and filled once per
                                // Kontingent in the loop below.
                                List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeiten = new List<KontingentVerfuegbarkeitListe>();

                                // bei Aenderungen an Channelmanagern (LANLAVIK) wird nichts getan
                                if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["LANLAVIK"]))
                                {
                                    var Kategorie_Temp = List_Kategorien.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                                    if (Kategorie_Temp != null)
                                    {
                                        // This is the connection's configured amount for the
                                        // category. It defaults to 0 when none is set, and it is
                                        // subtracted from the new value.
                                        int iVerfuegbarkeit = 0;

                                        if (Lanlavik_Temp.List_Verfuegbarkeiten != null)
                                        {
                                            Verfuegbarkeit Verfuegbarkeit_Temp = Lanlavik_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                iVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                            }
                                        }

                                        String sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "LANLAVIK", "KATEGORIE_ID", Lanlavik_Temp.Id.ToString());

                                        // A row is sent only when the mapping returned for this
                                        // connection differs from the category's own sMapping.
                                        // Otherwise the row adds nothing to the request.
                                        if (sMapping != Kategorie_Temp.sMapping)
                                        {
                                            // Listeneintrag holen oder neu erstellen
                                            UpdateRequest.ProductUpdate ProductUpdate_Temp = Daten_Temp.List_ProductUpdate.FirstOrDefault(o => o.lId == Functions_Temp.Get_Long(sMapping));

                                            // Products are grouped by their mapped id, so rows of
                                            // the same category on different days add ranges to
                                            // one product entry.
                                            if (ProductUpdate_Temp == null || ProductUpdate_Temp.lId == 0)
                                            {
                                                ProductUpdate_Temp = new UpdateRequest.ProductUpdate
                                                {
                                                    lId = Functions_Temp.Get_Long(sMapping)
                                                };
                                                Daten_Temp.List_ProductUpdate.Add(ProductUpdate_Temp);
                                            }

                                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                            // TAG is a day of the year counted from 1. For
                                            // example, JAHR 2023 with TAG 32 gives 1 January plus
                                            // 31 days, which is 1 February 2023.
                                            DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                            int iVerfuegbarkeitNeu = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());
                                            // For example, with WERT_NEU 10 and a configured
                                            // amount of 2, the value is now 8.
                                            iVerfuegbarkeitNeu -= iVerfuegbarkeit;

                                            #region Limitiertes Kontingent suchen und anziehen
                                            // For each remaining Kontingent, the availability list
                                            // for the row's year and month is fetched. The
                                            // quantity for this category and day is subtracted,
                                            // but only if the Kontingent does not expire before
                                            // the row's date.
                                            for (int i11 = 0; i11 < List_Kontingente.Count; i11++)
                                            {
                                                // Kontingentverfuegbarkeit holen
                                                List_KontingentVerfuegbarkeiten.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, sUser, List_Kontingente[i11].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                                                if (Convert.ToDateTime(List_Kontingente[i11].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                                {
                                                    // Because the list keeps all earlier entries,
                                                    // FirstOrDefault returns the first list fetched for
                                                    // this Kontingent id within the current row.
                                                    var Kontingent_Temp = List_KontingentVerfuegbarkeiten.FirstOrDefault(o => o.Id == List_Kontingente[i11].Id);

                                                    if (Kontingent_Temp != null)
                                                    {
                                                        if (Kontingent_Temp.L_K != null)
                                                        {
                                                            var KontingentKategorie_Temp = Kontingent_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                                            if (KontingentKategorie_Temp != null)
                                                            {
                                                                if (KontingentKategorie_Temp.L_V != null)
                                                                {
                                                                    var KontingentVerfuegbarkeit_Temp = KontingentKategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                                    if (KontingentVerfuegbarkeit_Temp != null)
                                                                    {
                                                                        // Continuing the example, a Kontingent of 3 leaves 8
                                                                        // - 3 = 5.
                                                                        iVerfuegbarkeitNeu -= KontingentVerfuegbarkeit_Temp.iAnz;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion

                                            // The value is clamped at zero. With a Kontingent of 9
                                            // instead of 3, the result of 8 - 9 = -1 is sent as 0.
                                            if (iVerfuegbarkeitNeu < 0)
                                            {
                                                iVerfuegbarkeitNeu = 0;
                                            }

                                            if (ProductUpdate_Temp.List_DateRange == null)
                                            {
                                                ProductUpdate_Temp.List_DateRange = new List<UpdateRequest.DateRange>();
                                            }
                                            // Every row becomes a one-day range whose start and
                                            // end are the same day at midnight.
                                            ProductUpdate_Temp.List_DateRange.Add(new UpdateRequest.DateRange
                                            {
                                                Availability = new UpdateRequest.Availability
                                                {
                                                    dValue = iVerfuegbarkeitNeu
                                                },
                                                sStart = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss"),
                                                sEnd = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss")
                                            });
                                        }
                                    }
                                }
                            }
                            #endregion

                            // wenn Aenderungen vorhanden
                            if (Daten_Temp.List_ProductUpdate.Count > 0)
                            {
                                for (int i = 0; i < Daten_Temp.List_ProductUpdate.Count; i++)
                                {
                                    if (Daten_Temp.List_ProductUpdate[i].List_DateRange != null)
                                    {
                                        // Sortieren
                                        Daten_Temp.List_ProductUpdate[i].List_DateRange = Daten_Temp.List_ProductUpdate[i].List_DateRange.OrderBy(o => o.sStart).ToList();

                                        // Auf gleiche Verfuegbarkeiten pruefen
                                        for (int i2 = 0; i2 < Daten_Temp.List_ProductUpdate[i].List_DateRange.Count; i2++)
                                        {
                                            // Each range is compared only with its successor. The
                                            // last range has none and is left as it is.
                                            if (i2 + 1 < Daten_Temp.List_ProductUpdate[i].List_DateRange.Count)
                                            {
                                                // Neighbours are merged only when Check_Daten
                                                // accepts the pair. Otherwise they stay separate
                                                // ranges.
                                                if (Check_Daten(sHotelId, Daten_Temp.List_ProductUpdate[i].List_DateRange[i2], Daten_Temp.List_ProductUpdate[i].List_DateRange[i2 + 1]))
                                                {
                                                    // The first branch covers a successor that ends the
                                                    // day before this range starts. The second covers a
                                                    // successor that starts the day after this range
                                                    // ends. Ranges that are not adjacent in either way
                                                    // are skipped by continue.
                                                    if (Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[i2].sStart).Date == Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[i2 + 1].sEnd).AddDays(1).Date)
                                                    {
                                                        Daten_Temp.List_ProductUpdate[i].List_DateRange[i2].sStart = Daten_Temp.List_ProductUpdate[i].List_DateRange[i2 + 1].sStart;
                                                    }
                                                    else if (Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[i2].sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[i2 + 1].sStart).Date)
                                                    {
                                                        Daten_Temp.List_ProductUpdate[i].List_DateRange[i2].sEnd = Daten_Temp.List_ProductUpdate[i].List_DateRange[i2 + 1].sEnd;
                                                    }
                                                    else { continue; }

                                                    // After the successor is absorbed, i2 is stepped
                                                    // back so the loop compares the widened range with
                                                    // its new successor. For example, accepted days 5, 6
                                                    // and 7 collapse into one range from 5 to 7.
                                                    Daten_Temp.List_ProductUpdate[i].List_DateRange.RemoveAt(i2 + 1);
                                                    i2--;
                                                }
                                            }
                                        }
                                    }
                                }

                                // The xsd and xsi prefixes are declared so the serialized root
                                // uses these standard schema namespaces.
                                XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                XmlSerializerNamespaces_Temp.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                XmlSerializerNamespaces_Temp.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(UpdateRequest.Daten));
                                // The request is serialized with the UTF-16 encoding name passed
                                // to Get_ResponseXml.
                                String sXml = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Daten_Temp, XmlSerializerNamespaces_Temp, "UTF-16");

                                // Both the request and the response are written to the webservice
                                // protocol under the same hotel id.
                                Functions_Temp.Write_ProtokollWebservice("Connect", sXml, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Request", sHotelId, "Lanlavik");

                                // The provider name and password from Common are sent as HTTP
                                // headers with the POST.
                                NameValueCollection Header = new NameValueCollection
                                {
                                    { "provider_name", Common.sSystemDirs21Benutzername },
                                    { "provider_password", Common.sSystemDirs21Passwort }
                                };

                                String sResponse = Functions_Temp.Send_Request("https://v3.pms.lanlavik.de/api/default/update", sXml, "", "", "text/xml", false, Header, "POST");

                                Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Response", sHotelId, "Lanlavik");

                                // Rejection is recognised only by the text ERROR appearing
                                // anywhere in the response, in any letter case.
                                if (sResponse.ToUpper().Contains("ERROR"))
                                {
                                    // All rows seen for this connection are treated as failed, not
                                    // only those that produced ranges, and a support email
                                    // receives the request and the response.
                                    List_AenderungenId_Fehler.AddRange(List_AenderungenId_Fehler_Hotel);

                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXml, sResponse, "Lanlavik");
                                }
                            }
                        }
                    }
                }

                if (List_AenderungenId_Fehler.Count > 0)
                {
                    for (int i = 0; i < List_AenderungenId_Fehler.Count; i++)
                    {
                        // List.RemoveAll takes out every equal entry. An id collected for a
                        // rejected hotel is removed from List_AenderungenId_Alle entirely, even
                        // when it was also collected for other hotels. As a result, rows the
                        // channel manager refused are not marked as processed.
                        int iFehlerId = List_AenderungenId_Fehler[i];
                        List_AenderungenId_Alle.RemoveAll(o => o == iFehlerId);
                    }
                }

                // When nothing was collected and nothing was rejected, the call is still made,
                // with id 0.
                if (List_AenderungenId_Alle.Count == 0 && List_AenderungenId_Fehler.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", 0);
                }
                else
                {
                    // Each remaining id is reported separately, so an id collected for two
                    // accepted connections is reported twice.
                    for (int i = 0; i < List_AenderungenId_Alle.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", List_AenderungenId_Alle[i]);
                    }
                }
            }
            catch (Exception e)
            {
                // No rethrow follows, so the caller gets no exception and no row is reported back
                // for this call.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);

                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);
            }
        }
        #endregion
    }
}

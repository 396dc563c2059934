/*
 * Builds and posts XML update requests to the Lanlavik endpoint for pending change records: one
 * method sends minimum-stay values, the other arrival-day flags. Both walk the hotel's
 * channel-manager entries. For each active entry with the matching flag, each eligible row of the
 * change table becomes a one-day DateRange under the ProductUpdate of the row's mapped category.
 * Neighbouring equal days are then merged, and the request is serialized, posted and logged. Row
 * numbers are collected across all entries; after the loops, numbers from requests whose response
 * contained ERROR are dropped and the rest go to Update_AenderungenSchnittstelle, while exceptions
 * are logged and emailed instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Xml.Serialization;


namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    public partial class UpdateRequestFunctions
    {
        /// <summary>
        /// Sends minimum-stay changes from DataTable_Temp, whose rows need NUMMER, LANLAVIK, JAHR,
        /// TAG, KATEGORIE_ID and WERT_NEU columns. One request is posted per qualifying
        /// channel-manager entry that ends up with at least one ProductUpdate. An entry whose rows
        /// are all flagged or unmapped sends nothing, but its row numbers are still marked.
        /// </summary>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            // Functions_Temp is created outside the try so the catch block can still use it for
            // logging.
            Functions Functions_Temp = new Functions();

            try
            {
                // Row numbers to mark as done at the end; every row's number is added once per
                // qualifying entry, so numbers repeat when several entries qualify.
                List<int> List_AenderungenSchnittstelle = new List<int>();
                // Row numbers belonging to requests whose response contained ERROR; they are
                // subtracted from List_AenderungenSchnittstelle before marking.
                List<int> List_Gesendet = new List<int>();
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions Dirs21Functions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions();
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new Admin.Preise.PreiseFunctions();
                Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();
                Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();
                // Categories, channel-manager entries and surcharge data are loaded once per call,
                // before the hotel id check, and shared by every entry and row.
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik> List_Lanlavik = Dirs21Functions_Temp.Get_Dirs21Liste(sHotelId);
                // These hold the price lists of one year at a time; the row loop replaces them
                // whenever the year changes.
                Admin.Preise.Preisliste Preisliste_Temp = new Admin.Preise.Preisliste();
                Admin.Zusatzoptionen.HpVpZuschlag.Preisliste HpVpZuschlagPreisliste_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();
                List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_HpVpZuschlagDaten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                // When Check_HotelId fails, no entry is processed, both lists stay empty and the
                // record update below runs once with 0.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int i_Lanlavik = 0; i_Lanlavik < List_Lanlavik.Count; i_Lanlavik++)
                    {
                        // Each listed entry is fetched again by its Lanlavik hotel id to get its
                        // full settings; a null result skips the entry without collecting any row
                        // numbers.
                        Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik Lanlavik_Loop = Dirs21Functions_Temp.Get_Lanlavik(sHotelId, sUser, List_Lanlavik[i_Lanlavik].sHotelIdLanlavik);

                        if (Lanlavik_Loop != null)
                        {
                            if (Lanlavik_Loop.bAktiv)
                            {
                                // Only active entries with bMindestaufenthalt set take part; any
                                // other entry adds neither a request nor row numbers.
                                if (Lanlavik_Loop.bMindestaufenthalt)
                                {
                                    // List_Move keeps this entry's row numbers so they can be
                                    // moved to List_Gesendet if its request fails; Daten_Temp is
                                    // the request body for this entry alone.
                                    List<int> List_Move = new List<int>();
                                    UpdateRequest.Daten Daten_Temp = new UpdateRequest.Daten();
                                    Daten_Temp.sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                                    // The Lanlavik hotel id string is converted to the numeric
                                    // property id carried by the request.
                                    Daten_Temp.lPropertyId = Functions_Temp.Get_Long(Lanlavik_Loop.sHotelIdLanlavik);

                                    // Starting at 0 forces the price lists to load on the first
                                    // eligible row of each entry.
                                    int iJahr_Loop = 0;

                                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                                    {
                                        // Every row's number is collected here, including rows
                                        // already flagged LANLAVIK or skipped for a missing category
                                        // or mapping. Those rows are therefore marked as done as
                                        // well, unless the request fails.
                                        List_AenderungenSchnittstelle.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                        List_Move.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                                        // Only rows not yet flagged LANLAVIK are turned into date
                                        // ranges.
                                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["LANLAVIK"]) == false)
                                        {
                                            int iJahr_Temp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));

                                            // Price lists are reloaded only when the year differs
                                            // from the previous eligible row, so rows ordered by
                                            // year load each year once, while alternating years
                                            // reload on every switch.
                                            if (iJahr_Loop != iJahr_Temp)
                                            {
                                                Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahr_Temp);
                                                HpVpZuschlagPreisliste_Temp = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, sUser, iJahr_Temp);
                                                iJahr_Loop = iJahr_Temp;
                                            }

                                            // A row whose KATEGORIE_ID matches no loaded category
                                            // is skipped but stays in both number lists.
                                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                                            if (Kategorie_Temp != null)
                                            {
                                                // The mapping for this entry is compared with the
                                                // category's own sMapping; an equal result counts as
                                                // unmapped and the row sends nothing.
                                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "LANLAVIK", "KATEGORIE_ID", Lanlavik_Loop.Id.ToString());

                                                if (sMapping != Kategorie_Temp.sMapping)
                                                {
                                                    // Rows of the same mapped product share one
                                                    // ProductUpdate, found by the numeric mapping id.
                                                    UpdateRequest.ProductUpdate ProductUpdate_Temp = Daten_Temp.List_ProductUpdate.FirstOrDefault(o => o.lId == Functions_Temp.Get_Long(sMapping));

                                                    // A found ProductUpdate with lId 0 is not reused, so
                                                    // a mapping that converts to 0 gets a new
                                                    // ProductUpdate for each row.
                                                    if (ProductUpdate_Temp == null || ProductUpdate_Temp.lId == 0)
                                                    {
                                                        ProductUpdate_Temp = new UpdateRequest.ProductUpdate() { lId = Functions_Temp.Get_Long(sMapping) };
                                                        Daten_Temp.List_ProductUpdate.Add(ProductUpdate_Temp);
                                                    }

                                                    // Anreisedaten für Lanlavik füllen
                                                    int iAnreiseTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                                    // The arrival date is day TAG of year JAHR counted
                                                    // from 1 January: TAG 1 gives 1 January and TAG 32
                                                    // gives 1 February, while TAG 0 would fall on 31
                                                    // December of the year before.
                                                    DateTime DateTime_Anreise = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                                    DateTime_Anreise = DateTime_Anreise.AddDays(iAnreiseTag - 1);
                                                    // WERT_NEU is read as a string and converted to an
                                                    // integer, then handed on as text.
                                                    int iValue = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());

                                                    // Each row becomes a one-day range whose start
                                                    // equals its end; the merge step below widens such
                                                    // ranges.
                                                    UpdateRequest.DateRange Daten_Komplett = new UpdateRequest.DateRange() { List_RateUpdate = new List<UpdateRequest.RateUpdate>(), sStart = DateTime_Anreise.ToString("yyyy-MM-ddTHH:mm:ss"), sEnd = DateTime_Anreise.ToString("yyyy-MM-ddTHH:mm:ss") };
                                                    // The value goes into the first of the three value
                                                    // arguments with the other two empty, whereas
                                                    // Send_AnreisetageAenderung uses the second.
                                                    // Get_Preis fills the range by ref and also receives
                                                    // the category's iMin and iMax, the date, the loaded
                                                    // price and surcharge lists and the entry's bPreise
                                                    // flag.
                                                    Get_Preis(ref Daten_Komplett, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Anreise, Kategorie_Temp.iMin, Kategorie_Temp.iMax, sHotelId, iValue.ToString(), "", "", Lanlavik_Loop.bPreise, Lanlavik_Loop, List_HpVpZuschlagDaten, HpVpZuschlagPreisliste_Temp);
                                                    ProductUpdate_Temp.List_DateRange.Add(Daten_Komplett);
                                                }
                                            }
                                        }
                                    }

                                    // No request is sent for an entry whose rows produced no
                                    // ProductUpdate, yet its row numbers stay in
                                    // List_AenderungenSchnittstelle and are marked as done.
                                    if (Daten_Temp.List_ProductUpdate.Count > 0)
                                    {
                                        for (int i = 0; i < Daten_Temp.List_ProductUpdate.Count; i++)
                                        {
                                            // Sorting by sStart works as date order because the
                                            // fixed yyyy-MM-ddTHH:mm:ss format puts the year first
                                            // with fixed widths, so list neighbours are neighbours
                                            // in time.
                                            if (Daten_Temp.List_ProductUpdate[i].List_DateRange != null)
                                            {
                                                // Buchungszeiträume sortieren
                                                Daten_Temp.List_ProductUpdate[i].List_DateRange = Daten_Temp.List_ProductUpdate[i].List_DateRange.OrderBy(o => o.sStart).ToList();

                                                // Buchungszeiträume zusammenfassen wenn gleich mit Ausnahme des Datums
                                                for (int dr = 0; dr < Daten_Temp.List_ProductUpdate[i].List_DateRange.Count; dr++)
                                                {
                                                    // Only pairs with a successor are examined; the list
                                                    // shrinks as ranges merge, so the bound is read
                                                    // again on every pass.
                                                    if (dr + 1 < Daten_Temp.List_ProductUpdate[i].List_DateRange.Count)
                                                    {
                                                        // Check_Daten decides whether two ranges carry the
                                                        // same values apart from their dates; only such
                                                        // pairs are candidates for merging.
                                                        if (Check_Daten(sHotelId, Daten_Temp.List_ProductUpdate[i].List_DateRange[dr], Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1]))
                                                        {
                                                            // If the following range ends the day before the
                                                            // current one starts, the current range takes over
                                                            // its start.
                                                            if (Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[dr].sStart).Date == Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1].sEnd).AddDays(1).Date)
                                                            {
                                                                Daten_Temp.List_ProductUpdate[i].List_DateRange[dr].sStart = Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1].sStart;
                                                            }
                                                            else
                                                            {
                                                                // Otherwise, if the following range starts the day
                                                                // after the current one ends, the current range is
                                                                // extended to its end. Example: one-day ranges for
                                                                // days 5, 6 and 7 with equal values become 5–6 and
                                                                // then 5–7.
                                                                if (Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[dr].sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1].sStart).Date)
                                                                {
                                                                    Daten_Temp.List_ProductUpdate[i].List_DateRange[dr].sEnd = Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1].sEnd;
                                                                }
                                                                else
                                                                {
                                                                    // Equal values with a gap between them are not
                                                                    // merged, and the loop moves on to the next pair.
                                                                    continue;
                                                                }
                                                            }

                                                            // The absorbed range is removed and dr stepped back,
                                                            // so after the loop increment the same range is
                                                            // compared with its new neighbour; in the example
                                                            // above, index 0 is checked again against day 7.
                                                            Daten_Temp.List_ProductUpdate[i].List_DateRange.RemoveAt(dr + 1);
                                                            dr--;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The request is serialized with the xsd and xsi prefixes
                                        // declared and UTF-16 passed to Get_ResponseXml, then
                                        // logged before it is sent.
                                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                        XmlSerializerNamespaces_Temp.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                        XmlSerializerNamespaces_Temp.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(UpdateRequest.Daten));
                                        string sXmlServiceRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Daten_Temp, XmlSerializerNamespaces_Temp, "UTF-16");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlServiceRequest, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Request", sHotelId, "Lanlavik");

                                        // The provider name and password held in Common are passed
                                        // to Send_Request along with the XML body.
                                        NameValueCollection NameValueCollection_Temp = new NameValueCollection
                                        {
                                            { "provider_name", Common.sSystemDirs21Benutzername },
                                            { "provider_password", Common.sSystemDirs21Passwort }
                                        };

                                        // The request is posted as text/xml, and the response is
                                        // logged as returned, including when it reports an error.
                                        string sResponse = Functions_Temp.Send_Request("https://v3.pms.lanlavik.de/api/default/update", sXmlServiceRequest, string.Empty, string.Empty, "text/xml", false, NameValueCollection_Temp, "POST");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Response", sHotelId, "Lanlavik");

                                        // Failure is detected only by the text ERROR anywhere in
                                        // the response, in any letter case; every other reply
                                        // counts as success.
                                        if (sResponse.ToUpper().Contains("ERROR"))
                                        {
                                            // All of this entry's row numbers are queued for
                                            // removal, so none of its rows is marked as done, and
                                            // support is emailed the request and the response.
                                            List_Gesendet.AddRange(List_Move);
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlServiceRequest, sResponse, "Lanlavik");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Only numbers from passes whose response contained ERROR are in List_Gesendet.
                // Removing them keeps those change records from being marked as done below.
                // Every occurrence of such a number is removed, since each qualifying channel
                // manager entry adds every row number once.
                if (List_Gesendet.Count > 0)
                {
                    for (int i = 0; i < List_Gesendet.Count; i++)
                    {
                        List_AenderungenSchnittstelle.RemoveAll(o => o == List_Gesendet[i]);
                    }
                }

                // If no number was collected and no request failed,
                // Update_AenderungenSchnittstelle is called once with 0 instead of once per number.
                if (List_AenderungenSchnittstelle.Count == 0 && List_Gesendet.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", 0);
                }
                else
                {
                    // Example: two qualifying entries and rows 7 and 9 give 7, 9, 7, 9. If the
                    // second request failed, every number is removed and nothing is marked,
                    // because List_Gesendet is not empty; if neither failed,
                    // Update_AenderungenSchnittstelle runs four times.
                    for (int i = 0; i < List_AenderungenSchnittstelle.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", List_AenderungenSchnittstelle[i]);
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Any exception ends the whole call: remaining entries are not sent, no rows are
                // marked, and the error is logged and emailed instead of being rethrown.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Sends arrival-day flag changes in the same way as Send_MindestaufenthaltAenderung, but
        /// for entries with bAnreise set. WERT_NEU is read as a boolean and sent as "1" or "0" in
        /// the second value argument of Get_Preis.
        /// </summary>
        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            // Kept outside the try so the catch block can log through it.
            Functions Functions_Temp = new Functions();

            try
            {
                // List_AenderungenSchnittstelle collects every row number once per qualifying
                // entry, and List_Gesendet collects the numbers of failed requests.
                List<int> List_AenderungenSchnittstelle = new List<int>();
                List<int> List_Gesendet = new List<int>();
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions Dirs21Functions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions();
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new Admin.Preise.PreiseFunctions();
                Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();
                Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik> List_Lanlavik = Dirs21Functions_Temp.Get_Dirs21Liste(sHotelId);
                Admin.Preise.Preisliste Preisliste_Temp = new Admin.Preise.Preisliste();
                Admin.Zusatzoptionen.HpVpZuschlag.Preisliste HpVpZuschlagPreisliste_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();
                List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_HpVpZuschlagDaten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                // Without a valid hotel id nothing is sent, and the record update below runs once
                // with 0.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int i_Lanlavik = 0; i_Lanlavik < List_Lanlavik.Count; i_Lanlavik++)
                    {
                        // A null lookup result skips the entry without collecting any row numbers.
                        Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik Lanlavik_Loop = Dirs21Functions_Temp.Get_Lanlavik(sHotelId, sUser, List_Lanlavik[i_Lanlavik].sHotelIdLanlavik);

                        if (Lanlavik_Loop != null)
                        {
                            if (Lanlavik_Loop.bAktiv)
                            {
                                // Entries that are inactive or have bAnreise cleared contribute
                                // neither requests nor row numbers.
                                if (Lanlavik_Loop.bAnreise)
                                {
                                    // List_Move, Daten_Temp and iJahr_Loop start fresh for each
                                    // entry; iJahr_Loop at 0 forces a price list load on the first
                                    // eligible row.
                                    List<int> List_Move = new List<int>();
                                    UpdateRequest.Daten Daten_Temp = new UpdateRequest.Daten();
                                    Daten_Temp.sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                                    Daten_Temp.lPropertyId = Functions_Temp.Get_Long(Lanlavik_Loop.sHotelIdLanlavik);

                                    int iJahr_Loop = 0;

                                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                                    {
                                        // Numbers are collected before the LANLAVIK check, so
                                        // flagged, uncategorized and unmapped rows are marked as
                                        // well unless this entry's request fails.
                                        List_AenderungenSchnittstelle.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                        List_Move.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                                        // Rows already flagged LANLAVIK are only collected for
                                        // marking and are not sent.
                                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["LANLAVIK"]) == false)
                                        {
                                            int iJahr_Temp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));

                                            // The price lists are reloaded only when the year
                                            // changes between consecutive eligible rows.
                                            if (iJahr_Loop != iJahr_Temp)
                                            {
                                                Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahr_Temp);
                                                HpVpZuschlagPreisliste_Temp = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, sUser, iJahr_Temp);
                                                iJahr_Loop = iJahr_Temp;
                                            }

                                            // A row whose KATEGORIE_ID matches no loaded category
                                            // is skipped.
                                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                                            if (Kategorie_Temp != null)
                                            {
                                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "LANLAVIK", "KATEGORIE_ID", Lanlavik_Loop.Id.ToString());

                                                // A mapping equal to the category's own sMapping
                                                // counts as unmapped, and the row is skipped.
                                                if (sMapping != Kategorie_Temp.sMapping)
                                                {
                                                    UpdateRequest.ProductUpdate ProductUpdate_Temp = Daten_Temp.List_ProductUpdate.FirstOrDefault(o => o.lId == Functions_Temp.Get_Long(sMapping));

                                                    // An existing ProductUpdate is reused per mapping id
                                                    // unless its lId is 0.
                                                    if (ProductUpdate_Temp == null || ProductUpdate_Temp.lId == 0)
                                                    {
                                                        ProductUpdate_Temp = new UpdateRequest.ProductUpdate() { lId = Functions_Temp.Get_Long(sMapping) };
                                                        Daten_Temp.List_ProductUpdate.Add(ProductUpdate_Temp);
                                                    }

                                                    // Anreisedaten für Lanlavik füllen
                                                    int iAnreiseTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                                    // Day TAG of year JAHR: TAG 1 is 1 January, and TAG
                                                    // 60 is 1 March in a non-leap year.
                                                    DateTime DateTime_Anreise = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                                    DateTime_Anreise = DateTime_Anreise.AddDays(iAnreiseTag - 1);
                                                    // WERT_NEU is read as a boolean and becomes "1" when
                                                    // true and "0" otherwise.
                                                    bool bValue = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString());
                                                    string sCTA = "0";

                                                    if (bValue)
                                                    {
                                                        sCTA = "1";
                                                    }

                                                    UpdateRequest.DateRange Daten_Komplett = new UpdateRequest.DateRange() { List_RateUpdate = new List<UpdateRequest.RateUpdate>(), sStart = DateTime_Anreise.ToString("yyyy-MM-ddTHH:mm:ss"), sEnd = DateTime_Anreise.ToString("yyyy-MM-ddTHH:mm:ss") };
                                                    // The one-day range gets an empty first value
                                                    // argument and sCTA as the second, the reverse of
                                                    // the minimum-stay method.
                                                    Get_Preis(ref Daten_Komplett, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Anreise, Kategorie_Temp.iMin, Kategorie_Temp.iMax, sHotelId, "", sCTA, "", Lanlavik_Loop.bPreise, Lanlavik_Loop, List_HpVpZuschlagDaten, HpVpZuschlagPreisliste_Temp);
                                                    ProductUpdate_Temp.List_DateRange.Add(Daten_Komplett);
                                                }
                                            }
                                        }
                                    }

                                    // An entry without any ProductUpdate sends nothing, but its
                                    // row numbers still remain to be marked.
                                    if (Daten_Temp.List_ProductUpdate.Count > 0)
                                    {
                                        for (int i = 0; i < Daten_Temp.List_ProductUpdate.Count; i++)
                                        {
                                            // Each product's ranges are sorted by sStart, and then
                                            // adjacent ranges that Check_Daten finds equal are
                                            // merged in place.
                                            if (Daten_Temp.List_ProductUpdate[i].List_DateRange != null)
                                            {
                                                // Buchungszeiträume sortieren
                                                Daten_Temp.List_ProductUpdate[i].List_DateRange = Daten_Temp.List_ProductUpdate[i].List_DateRange.OrderBy(o => o.sStart).ToList();

                                                // Buchungszeiträume zusammenfassen wenn gleich mit Ausnahme des Datums
                                                for (int dr = 0; dr < Daten_Temp.List_ProductUpdate[i].List_DateRange.Count; dr++)
                                                {
                                                    if (dr + 1 < Daten_Temp.List_ProductUpdate[i].List_DateRange.Count)
                                                    {
                                                        if (Check_Daten(sHotelId, Daten_Temp.List_ProductUpdate[i].List_DateRange[dr], Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1]))
                                                        {
                                                            // Takes over the start when the following range ends
                                                            // the day before this one begins.
                                                            if (Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[dr].sStart).Date == Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1].sEnd).AddDays(1).Date)
                                                            {
                                                                Daten_Temp.List_ProductUpdate[i].List_DateRange[dr].sStart = Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1].sStart;
                                                            }
                                                            else
                                                            {
                                                                // Extends the end when the following range begins
                                                                // the day after this one ends; one-day ranges for
                                                                // days 3 and 4 with the same flag become 3–4.
                                                                if (Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[dr].sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1].sStart).Date)
                                                                {
                                                                    Daten_Temp.List_ProductUpdate[i].List_DateRange[dr].sEnd = Daten_Temp.List_ProductUpdate[i].List_DateRange[dr + 1].sEnd;
                                                                }
                                                                else
                                                                {
                                                                    // A gap between equal ranges leaves both ranges in
                                                                    // the list.
                                                                    continue;
                                                                }
                                                            }

                                                            // Removing the absorbed range and stepping dr back
                                                            // tests the grown range again against its next
                                                            // neighbour.
                                                            Daten_Temp.List_ProductUpdate[i].List_DateRange.RemoveAt(dr + 1);
                                                            dr--;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                        XmlSerializerNamespaces_Temp.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                        XmlSerializerNamespaces_Temp.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                        // The request is serialized in UTF-16 with the xsd and xsi
                                        // prefixes and logged before it is sent.
                                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(UpdateRequest.Daten));
                                        string sXmlServiceRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Daten_Temp, XmlSerializerNamespaces_Temp, "UTF-16");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlServiceRequest, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Request", sHotelId, "Lanlavik");

                                        NameValueCollection NameValueCollection_Temp = new NameValueCollection
                                        {
                                            { "provider_name", Common.sSystemDirs21Benutzername },
                                            { "provider_password", Common.sSystemDirs21Passwort }
                                        };

                                        // Posted as text/xml with the provider name and password
                                        // from Common; the response is logged in every case.
                                        string sResponse = Functions_Temp.Send_Request("https://v3.pms.lanlavik.de/api/default/update", sXmlServiceRequest, string.Empty, string.Empty, "text/xml", false, NameValueCollection_Temp, "POST");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Response", sHotelId, "Lanlavik");

                                        // Only a response that contains ERROR, in any letter case,
                                        // counts as a failed request for this entry.
                                        if (sResponse.ToUpper().Contains("ERROR"))
                                        {
                                            // All row numbers of this entry, whether sent or not,
                                            // are withheld from marking, and support receives the
                                            // request and response by email.
                                            List_Gesendet.AddRange(List_Move);
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlServiceRequest, sResponse, "Lanlavik");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Numbers from failed requests are removed in every occurrence, so those
                // records are not marked as done.
                if (List_Gesendet.Count > 0)
                {
                    for (int i = 0; i < List_Gesendet.Count; i++)
                    {
                        List_AenderungenSchnittstelle.RemoveAll(o => o == List_Gesendet[i]);
                    }
                }

                // With nothing collected and no request failed, Update_AenderungenSchnittstelle is
                // called once with 0.
                if (List_AenderungenSchnittstelle.Count == 0 && List_Gesendet.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", 0);
                }
                else
                {
                    // Each remaining occurrence causes one call, so a number collected for two
                    // successful entries is marked twice.
                    for (int i = 0; i < List_AenderungenSchnittstelle.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", List_AenderungenSchnittstelle[i]);
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // An exception stops all further entries and skips marking entirely; it is logged
                // and emailed, not rethrown.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }
    }
}

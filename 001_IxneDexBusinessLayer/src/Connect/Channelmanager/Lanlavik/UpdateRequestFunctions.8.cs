/*
 * Turns rows of a change table into per-account update requests and then flags the rows as
 * handled. For each account with bAktiv and bAbreise, rows not yet flagged in the LANLAVIK column
 * and whose category has an account mapping become single-day DateRanges. These are grouped into
 * one ProductUpdate per mapped id and filled by Get_Preis. Neighbouring ranges accepted by
 * Check_Daten are merged, and the request is serialized, logged, posted with provider credentials,
 * and its response logged. Afterwards Update_AenderungenSchnittstelle marks the row numbers of
 * posts whose response had no ERROR. The account loop needs Check_HotelId to pass, but the marking
 * step runs either way.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Net.Mail;
using System.Transactions;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    public partial class UpdateRequestFunctions
    {
        #region Public

        /// <summary>
        /// Builds one update request per active Lanlavik account with departure days enabled, posts
        /// it, and then marks the change rows as processed. Exceptions are logged and emailed,
        /// never rethrown.
        /// </summary>
        public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            // Created before the try block so the catch handler can use it for logging and email.
            Functions Functions_Temp = new Functions();

            try
            {
                // Gets every row's NUMMER once per processed account, so with two accounts each
                // number appears twice.
                List<int> List_Nummern = new List<int>();
                // Gets the row numbers of every post whose response contained ERROR; these are
                // later removed from List_Nummern.
                List<int> List_Fehler = new List<int>();

                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions Dirs21Functions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new HpVpZuschlagPreiseFunctions();

                // These lists are loaded before Check_HotelId runs, so they are fetched even when
                // the account loop is then skipped.
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);
                List<Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik> List_Lanlavik = Dirs21Functions_Temp.Get_Dirs21Liste(sHotelId);

                Admin.Preise.Preisliste Preisliste_Temp = new Admin.Preise.Preisliste();
                Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();

                List<HpVpZuschlagDaten> List_Verpflegungen = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    #region Update
                    for (int j = 0; j < List_Lanlavik.Count; j++)
                    {
                        // The list entry only supplies the account id, and the full account is
                        // reloaded here; a null result skips this account.
                        Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik Lanlavik_Temp = Dirs21Functions_Temp.Get_Lanlavik(sHotelId, sUser, List_Lanlavik[j].sHotelIdLanlavik);

                        if (Lanlavik_Temp != null)
                        {
                            if (Lanlavik_Temp.bAktiv && Lanlavik_Temp.bAbreise)
                            {
                                // Holds only this account's row numbers, so a failed post can mark
                                // exactly its own rows as failed.
                                List<int> List_IdsProPost = new List<int>();

                                #region Rates
                                UpdateRequest.Daten UpdateRequest_Daten_Temp = new UpdateRequest.Daten();

                                // Local time without an offset, in the same pattern used for the
                                // range dates.
                                UpdateRequest_Daten_Temp.sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                                UpdateRequest_Daten_Temp.lPropertyId = Functions_Temp.Get_Long(Lanlavik_Temp.sHotelIdLanlavik);

                                // Caches the price lists by year and starts at 0, so the first row
                                // with a nonzero year triggers a load; rows that alternate between
                                // years reload the lists each time the year changes.
                                int iJahrFilter = 0;

                                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                                {
                                    // Rows are counted here before any filter, so rows skipped
                                    // below for an unknown category or missing mapping are still
                                    // marked as processed later.
                                    List_Nummern.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                    List_IdsProPost.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                                    // Rows already flagged as sent to Lanlavik are still counted,
                                    // but they add no date range.
                                    if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["LANLAVIK"]))
                                    {
                                        #region Vorbereitung
                                        int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));

                                        if (iJahrFilter != iJahr)
                                        {
                                            Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahr);
                                            Preisliste_Verpflegung_Temp = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, sUser, iJahr);

                                            iJahrFilter = iJahr;
                                        }

                                        // Matches the row's category id against the hotel's
                                        // categories; an unknown id skips the row.
                                        Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                                        if (Kategorie_Temp != null)
                                        {
                                            string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "LANLAVIK", "KATEGORIE_ID", Lanlavik_Temp.Id.ToString());

                                            // If the lookup returns the category's own mapping
                                            // unchanged, no Lanlavik mapping exists for this account
                                            // and the row is skipped.
                                            if (sMapping != Kategorie_Temp.sMapping)
                                            {
                                                // Groups rows that map to the same product id into
                                                // one ProductUpdate. If the mapping parses to 0, the
                                                // lId == 0 test makes every such row create a new
                                                // entry instead of sharing one.
                                                UpdateRequest.ProductUpdate ProductUpdate_Filter = UpdateRequest_Daten_Temp.List_ProductUpdate.FirstOrDefault(o => o.lId == Functions_Temp.Get_Long(sMapping));

                                                if (ProductUpdate_Filter == null || ProductUpdate_Filter.lId == 0)
                                                {
                                                    ProductUpdate_Filter = new UpdateRequest.ProductUpdate();

                                                    ProductUpdate_Filter.lId = Functions_Temp.Get_Long(sMapping);

                                                    UpdateRequest_Daten_Temp.List_ProductUpdate.Add(ProductUpdate_Filter);
                                                }

                                                // TAG is the day of the year. For example, TAG 1
                                                // gives 1 January, and TAG 32 gives 1 January plus
                                                // 31 days, which is 1 February of JAHR.
                                                int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));

                                                DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);

                                                DateTime_Datum = DateTime_Datum.AddDays(iTag - 1);

                                                // WERT_NEU true becomes "1" and false becomes "0",
                                                // and Get_Preis receives that as sWert.
                                                bool bWert = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString());
                                                string sWert = "0";

                                                if (bWert)
                                                {
                                                    sWert = "1";
                                                }

                                                // Every row starts as a one-day range with equal
                                                // start and end at midnight; the merge step below
                                                // may widen it.
                                                UpdateRequest.DateRange DateRange_Temp = new UpdateRequest.DateRange();

                                                DateRange_Temp.List_RateUpdate = new List<UpdateRequest.RateUpdate>();
                                                DateRange_Temp.sStart = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss");
                                                DateRange_Temp.sEnd = DateTime_Datum.ToString("yyyy-MM-ddTHH:mm:ss");

                                                // The range goes by ref so Get_Preis can fill or
                                                // replace it before it is added to the product.
                                                Get_Preis(ref DateRange_Temp, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Datum, Kategorie_Temp.iMin, Kategorie_Temp.iMax, sHotelId, "", "", sWert, Lanlavik_Temp.bPreise, Lanlavik_Temp, List_Verpflegungen, Preisliste_Verpflegung_Temp);

                                                ProductUpdate_Filter.List_DateRange.Add(DateRange_Temp);
                                            }
                                        }
                                        #endregion
                                    }
                                }

                                // An account whose rows produced no product gets no post, and its
                                // rows are not added to List_Fehler.
                                if (UpdateRequest_Daten_Temp.List_ProductUpdate.Count > 0)
                                {
                                    #region Zeiträume zusammenfassen
                                    for (int k = 0; k < UpdateRequest_Daten_Temp.List_ProductUpdate.Count; k++)
                                    {
                                        if (UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange != null)
                                        {
                                            // Sorting the strings works chronologically because
                                            // the fixed yyyy-MM-ddTHH:mm:ss format orders
                                            // lexically in date order.
                                            UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange = UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange.OrderBy(o => o.sStart).ToList();

                                            for (int l = 0; l < UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange.Count; l++)
                                            {
                                                if (l + 1 < UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange.Count)
                                                {
                                                    // Only neighbours for which Check_Daten returns true
                                                    // are considered; others stay as separate ranges.
                                                    if (Check_Daten(sHotelId, UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l], UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l + 1]))
                                                    {
                                                        DateTime DateTime_Datum = Functions_Temp.Get_Datetime(UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l].sStart).Date;

                                                        // Case where the following range ends the day before
                                                        // this one starts: this range takes over its start.
                                                        if (DateTime_Datum == Functions_Temp.Get_Datetime(UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l + 1].sEnd).AddDays(1).Date)
                                                        {
                                                            UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l].sStart = UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l + 1].sStart;
                                                        }
                                                        else
                                                        {
                                                            // Case where this range ends the day before the next
                                                            // one starts: for example, day 3–3 and day 4–4
                                                            // become day 3–4.
                                                            if (Functions_Temp.Get_Datetime(UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l].sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l + 1].sStart).Date)
                                                            {
                                                                UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l].sEnd = UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange[l + 1].sEnd;
                                                            }
                                                            else
                                                            {
                                                                // The ranges are not adjacent, so both are kept and
                                                                // the loop moves on without removing anything.
                                                                continue;
                                                            }
                                                        }

                                                        // The absorbed neighbour is removed and l is stepped
                                                        // back, so the widened range is compared with its
                                                        // new neighbour. Days 3, 4 and 5 therefore collapse
                                                        // into one range 3–5 over successive passes.
                                                        UpdateRequest_Daten_Temp.List_ProductUpdate[k].List_DateRange.RemoveAt(l + 1);
                                                        l--;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                    #region Webservice-Aufruf
                                    XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                    XmlSerializer XmlSerializer_Temp;
                                    string sRequest;
                                    NameValueCollection NameValueCollection_Temp;
                                    string sResponse;

                                    // Declares the xsd and xsi prefixes on the root element of the
                                    // serialized request.
                                    XmlSerializerNamespaces_Temp.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                    XmlSerializerNamespaces_Temp.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                    XmlSerializer_Temp = new XmlSerializer(typeof(UpdateRequest.Daten));
                                    // The request string is produced with the UTF-16 encoding
                                    // name, and this same string is both logged and posted.
                                    sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, UpdateRequest_Daten_Temp, XmlSerializerNamespaces_Temp, "UTF-16");
                                    // The request is logged before sending, so it stays recorded
                                    // even if the post throws.
                                    Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Request", sHotelId, "Lanlavik");

                                    // Provider name and password come from Common and are sent as
                                    // name-value pairs next to the XML body.
                                    NameValueCollection_Temp = new NameValueCollection { { "provider_name", Common.sSystemDirs21Benutzername }, { "provider_password", Common.sSystemDirs21Passwort } };
                                    sResponse = Functions_Temp.Send_Request("https://v3.pms.lanlavik.de/api/default/update", sRequest, "", "", "text/xml", false, NameValueCollection_Temp);

                                    Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Response", sHotelId, "Lanlavik");

                                    // A case-insensitive match of ERROR anywhere in the response
                                    // fails the whole post. All of this account's row numbers go
                                    // to List_Fehler, and the request and response are emailed to
                                    // support.
                                    if (sResponse.ToUpper().Contains("ERROR"))
                                    {
                                        List_Fehler.AddRange(List_IdsProPost);
                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Lanlavik");
                                    }
                                    #endregion
                                }
                                #endregion
                            }
                        }
                    }
                    #endregion
                }

                #region Update Datenbank
                #region Ids entfernen
                if (List_Fehler.Count > 0)
                {
                    for (int i = 0; i < List_Fehler.Count; i++)
                    {
                        // Every occurrence is dropped, so a number that was added for several
                        // accounts does not stay in the list after one failed post.
                        List_Nummern.RemoveAll(o => o == List_Fehler[i]);
                    }
                }
                #endregion

                // If no number was collected and no post failed, the whole table is passed
                // without a number.
                if (List_Nummern.Count == 0 && List_Fehler.Count == 0)
                {
                    // This also runs when the table has rows but no account qualified, because
                    // numbers are collected only inside the account loop.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK");
                }
                else
                {
                    // If every post failed, List_Nummern is empty while List_Fehler is not, so
                    // this loop runs zero times and no row is marked. Duplicate numbers from
                    // several accounts are each passed again.
                    for (int i = 0; i < List_Nummern.Count; i++)
                    {
                        // Marks each remaining row number separately as processed for LANLAVIK.
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "LANLAVIK", List_Nummern[i]);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception in the account loop skips the database update entirely, so none of
                // the rows are marked and they stay pending.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
    }
}

/*
 * Maintains the link between a local hotel and an external channel-manager account. It reads,
 * inserts, updates and deletes rows of SCHNITTSTELLE_FERATEL, fetches the remote catalogue of room
 * types, rates, meal plans and extras over SOAP, and queues a full-report job. Get_Feratel loads a
 * row and then enriches it with stored mappings through Functions and MappingFunctions, ending
 * with Get_MappingRaten, which fills L_V and inserts any of the six fixed meal-plan codes that
 * have no stored mapping yet. Each method creates its own Functions and SqlFunctions helpers, so
 * the class keeps no state between calls, and errors are written through Write_ProtokollFehler.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Holds no fields and its constructor does nothing, so one instance can be reused or recreated
    /// freely.
    /// </summary>
    public class FeratelFunctions
    {
        #region CONSTRUCTOR

        public FeratelFunctions() { }

        #endregion

        #region FUNCTIONS

        /// <summary>
        /// Returns the remote mapping catalogue for the external hotel code sHotelIdFeratel, split
        /// into four lists and sorted by name; sHotelId only tags the protocol and error entries.
        /// On a failed call, an error reply or an exception, the lists stay empty or hold what was
        /// collected before the failure, and nothing is thrown.
        /// </summary>
        public FeratelMappings Get_Mappings(string sHotelId, string sHotelIdFeratel)
        {
            Functions ex = new Functions();
            FeratelMappings list_Return = new FeratelMappings();

            try
            {
                // The request is filtered by hotel code and identified by the agent duty code
                // taken from Common.sSystemFeratelBenutzername.
                FeratelMappingsRequest fmr = new FeratelMappingsRequest();

                fmr.MappingRequest = new MappingRequest();
                fmr.MappingRequest.AgentDutyCode = Common.sSystemFeratelBenutzername;
                fmr.MappingRequest.Filter = sHotelIdFeratel;
                fmr.MappingRequest.FilterType = "HotelCode";

                // Declaring the xsd and xsi prefixes explicitly fixes how the serialized request
                // names these two namespaces.
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                XmlSerializer xmlserializer_MappingRequest = new XmlSerializer(typeof(FeratelMappingsRequest), "http://interface.deskline.net/DSI/XSD");
                // Serializes the request into the DSI XSD namespace as UTF-8 text, which becomes
                // the payload of the SOAP call.
                string sXml = ex.Get_ResponseXml(xmlserializer_MappingRequest, fmr, ns, "UTF-8");
                // The operation takes the request as a string parameter, so the serialized XML is
                // embedded as text: the first 39 characters of the serialized string are dropped
                // and every < and > is escaped, so the inner document travels as the text content
                // of xmlString instead of as child elements.
                sXml = @"<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body>" +
                        @"   <GetData xmlns=""http://tempuri.org/"">" +
                        @"       <xmlString>" + sXml.Substring(39).Replace("<", "&lt;").Replace(">", "&gt;") + @"</xmlString>" +
                        @"   </GetData>" +
                        @"</soap:Body></soap:Envelope>";

                // The SOAPAction header names the same GetData operation as the envelope body.
                System.Collections.Specialized.NameValueCollection data = new System.Collections.Specialized.NameValueCollection() {
                    { "SOAPAction", "http://tempuri.org/GetData" },
                };

                // Posts the envelope to the MappingData endpoint; the reply comes back as plain
                // text and is not parsed as a SOAP message.
                string sTemp0 = ex.Send_Request("http://interface.deskline.net/DSI/MappingData.asmx", sXml, "", "", "text/xml; charset=utf-8", false, data, "POST", "", null, false, "interface.deskline.net");

                // Request and response are both logged under the local hotel id before the reply
                // is checked, so failed calls also leave a protocol entry.
                ex.Write_ProtokollWebservice("Connect", sXml, "MappingData", "http://interface.deskline.net/DSI/MappingData.asmx Request", sHotelId, "Feratel", null, null);
                ex.Write_ProtokollWebservice("Connect", sTemp0, "MappingData", "http://interface.deskline.net/DSI/MappingData.asmx Response", sHotelId, "Feratel", null, null);
                
                // A reply that is empty or contains "error" in any letter case is treated as a
                // failure and leaves all four lists empty.
                if (!string.IsNullOrWhiteSpace(sTemp0) && !(sTemp0.ToUpper().Contains("ERROR")))
                {
                    // Keeps the text after the opening GetDataResult tag; 15 is the length of
                    // "<GETDATARESULT>". The index is found on an upper-cased copy so tag casing
                    // does not matter, and is then applied to the original text, which has the
                    // same length.
                    sTemp0 = sTemp0.Substring(sTemp0.ToUpper().IndexOf(@"<GETDATARESULT>") + 15);
                    // Cuts at the closing tag, leaving only the escaped inner XML document.
                    sTemp0 = sTemp0.Substring(0, sTemp0.ToUpper().IndexOf(@"</GETDATARESULT>"));
                    // Reverses the escaping of < and >; any other entities are left for the
                    // deserializer to resolve.
                    sTemp0 = sTemp0.Replace("&lt;", "<").Replace("&gt;", ">");

                    XmlSerializer Result = new XmlSerializer(typeof(FeratelMappingsResponse));
                    // No namespace is given to this serializer, so FeratelMappingsResponse must
                    // carry its own XML attributes to match the inner document.
                    FeratelMappingsResponse fmResponse = (FeratelMappingsResponse)Result.Deserialize(new StringReader(sTemp0));

                    // The fixed meal-plan and extra entries below are added only when the reply
                    // contains a service list; a readable reply without services still yields four
                    // empty lists.
                    if (fmResponse != null && fmResponse.MappingResult != null && fmResponse.MappingResult.ServiceProvider != null && fmResponse.MappingResult.ServiceProvider.Service != null)
                    {
                        // Meal plans are not read from the reply; these six codes are fixed and
                        // are the same set that Get_MappingRaten stores as meal mappings.
                        list_Return.List_Verpflegung.Add(new FeratelMappingsElement()
                        {
                            sMapping = "1",
                            sName = "All Inclusive",
                        });
                        list_Return.List_Verpflegung.Add(new FeratelMappingsElement()
                        {
                            sMapping = "3",
                            sName = "Bed and Breakfast",
                        });
                        list_Return.List_Verpflegung.Add(new FeratelMappingsElement()
                        {
                            sMapping = "10",
                            sName = "Full board",
                        });
                        list_Return.List_Verpflegung.Add(new FeratelMappingsElement()
                        {
                            sMapping = "12",
                            sName = "Half board",
                        });
                        list_Return.List_Verpflegung.Add(new FeratelMappingsElement()
                        {
                            sMapping = "14",
                            sName = "No meal",
                        });
                        list_Return.List_Verpflegung.Add(new FeratelMappingsElement()
                        {
                            sMapping = "20",
                            sName = "3/4 board",
                        });

                        // extras
                        list_Return.List_Leistungen.Add(new FeratelMappingsElement()
                        {
                            sMapping = "3",
                            sName = "VisitorTax/CityTax",
                        });
                        list_Return.List_Leistungen.Add(new FeratelMappingsElement()
                        {
                            sMapping = "14",
                            sName = "Bedlinen",
                        });
                        list_Return.List_Leistungen.Add(new FeratelMappingsElement()
                        {
                            sMapping = "33",
                            sName = "Final cleaning",
                        });
                        list_Return.List_Leistungen.Add(new FeratelMappingsElement()
                        {
                            sMapping = "41",
                            sName = "User Extras",
                        });

                        // Each service is routed by its Type: additional services become extras,
                        // and every other typed service becomes a room category whose active
                        // products become rates.
                        for (int i = 0; i < fmResponse.MappingResult.ServiceProvider.Service.Count; i++)
                        {
                            if (fmResponse.MappingResult.ServiceProvider.Service[i].Active != null)
                            {
                                // Active arrives as text; only values that bool.TryParse reads as
                                // true, such as "True" or "true", keep the service, so "1" or an
                                // unreadable value drops it.
                                bool.TryParse(fmResponse.MappingResult.ServiceProvider.Service[i].Active, out bool Active);
                                if (Active)
                                {
                                    FeratelMappingsElement fm = new FeratelMappingsElement();

                                    if (fmResponse.MappingResult.ServiceProvider.Service[i].MappingCode != null)
                                    {
                                        fm.sMapping = fmResponse.MappingResult.ServiceProvider.Service[i].MappingCode;
                                    }

                                    if (fmResponse.MappingResult.ServiceProvider.Service[i].Name != null)
                                    {
                                        fm.sName = fmResponse.MappingResult.ServiceProvider.Service[i].Name;
                                    }

                                    // A service without a Type is dropped even when active,
                                    // because it is added to no list.
                                    if (fmResponse.MappingResult.ServiceProvider.Service[i].Type != null)
                                    {
                                        // The type is upper-cased first, so "AdditionalService"
                                        // and "additionalservice" both count as extras.
                                        if (fmResponse.MappingResult.ServiceProvider.Service[i].Type.ToUpper() == "ADDITIONALSERVICE")
                                        {
                                            list_Return.List_Leistungen.Add(fm);
                                        }
                                        else
                                        {
                                            // Rates from all categories go into one flat list, so
                                            // the result does not record which category a rate
                                            // belongs to.
                                            list_Return.List_Kategorien.Add(fm);

                                            if (fmResponse.MappingResult.ServiceProvider.Service[i].Product != null)
                                            {
                                                for (int ii = 0; ii < fmResponse.MappingResult.ServiceProvider.Service[i].Product.Count; ii++)
                                                {
                                                    // Product.Active is already a bool, unlike the
                                                    // service's text flag, so inactive products are
                                                    // simply skipped.
                                                    if (fmResponse.MappingResult.ServiceProvider.Service[i].Product[ii].Active)
                                                    {
                                                        FeratelMappingsElement fmii = new FeratelMappingsElement();

                                                        if (fmResponse.MappingResult.ServiceProvider.Service[i].Product[ii].Name != null)
                                                        {
                                                            fmii.sName = fmResponse.MappingResult.ServiceProvider.Service[i].Product[ii].Name;
                                                        }
                                                        if (fmResponse.MappingResult.ServiceProvider.Service[i].Product[ii].MappingCode != null)
                                                        {
                                                            fmii.sMapping = fmResponse.MappingResult.ServiceProvider.Service[i].Product[ii].MappingCode;
                                                        }

                                                        list_Return.List_Raten.Add(fmii);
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

                // Each list is replaced by a new ordered copy; this runs on every path that
                // reaches the end of the try block, including empty results, and OrderBy keeps the
                // reply order for equal names.
                list_Return.List_Kategorien = list_Return.List_Kategorien.OrderBy(o => o.sName).ToList();
                list_Return.List_Raten = list_Return.List_Raten.OrderBy(o => o.sName).ToList();
                list_Return.List_Verpflegung = list_Return.List_Verpflegung.OrderBy(o => o.sName).ToList();
                list_Return.List_Leistungen = list_Return.List_Leistungen.OrderBy(o => o.sName).ToList();
            }
            catch (Exception ex2)
            {
                // The exception is logged and swallowed, so callers always receive a
                // FeratelMappings object, possibly unsorted if the failure came before the
                // sorting.
                ex.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
            }

            return list_Return;
        }

        /// <summary>
        /// Records a quick-access entry of type "Edit" for the account given by sAccountId; errors
        /// are logged and not passed on to the caller.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, string sAccountId)
        {
            Functions ex = new Functions();

            try
            {
                ex.Set_Schnellzugriff(sHotelId, "FeratelE", "Edit", sAccountId, "", sUser, "Feratel", "Feratel");
            }
            catch (Exception ex2)
            {
                ex.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
            }
        }

        /// <summary>
        /// Lists the links stored for one local hotel, ordered by external hotel id, with only ID,
        /// HOTEL_ID and HOTELID_FERATEL filled in.
        /// </summary>
        public List<Feratel> Get_FeratelListe(string sHotelId)
        {
            Functions ex = new Functions();
            IxneDex.Database.SqlFunctions asdb = new IxneDex.Database.SqlFunctions();

            try
            {
                List<Feratel> list_Return = new List<Feratel>();

                // The hotel id goes through Check_Eingaben before it is concatenated into the
                // query text.
                System.Data.DataTable dt0 = asdb.Get_DataFromDatabase(@"select * from SCHNITTSTELLE_FERATEL where HOTEL_ID='" + ex.Check_Eingaben(sHotelId, true) + @"' order by HOTELID_FERATEL");

                for (int i = 0; i < dt0.Rows.Count; i++)
                {
                    list_Return.Add(new Feratel()
                    {
                        Id = (Guid)ex.Check_NullValues(dt0.Rows[i]["ID"], "GUID"),
                        sHotelId = ex.Check_NullValues(dt0.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        sHotelIdFeratel = ex.Check_NullValues(dt0.Rows[i]["HOTELID_FERATEL"], "STRING").ToString(),
                    });
                }

                return list_Return;
            }
            catch (Exception ex2)
            {
                ex.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
                // Unlike Get_Mappings, this method rethrows after logging, so callers must handle
                // database errors themselves.
                throw;
            }
        }

        /// <summary>
        /// Loads the link between sHotelId and the external hotel id sAccountId together with its
        /// stored mappings. When no row exists it returns defaults instead; these get a new Guid
        /// but are not written to the database here.
        /// </summary>
        public Feratel Get_Feratel(string sHotelId, string sUser, string sAccountId)
        {
            Functions ex = new Functions();
            IxneDex.Database.SqlFunctions asdb = new IxneDex.Database.SqlFunctions();
            HpVpZuschlagDatenFunctions hpvzFunc = new HpVpZuschlagDatenFunctions();

            try
            {
                // The four mapping lists and the availability list start empty so that the helpers
                // called below can add to them; List_Verpflegung starts with one blank entry
                // carrying Guid.Empty.
                Feratel FeratelReturn = new Feratel()
                {
                    L_K = new List<Mapping>(),
                    L_R = new List<Mapping>(),
                    L_E = new List<Mapping>(),
                    L_V = new List<Mapping>(),

                    List_Verfuegbarkeiten = new List<Verfuegbarkeit>(),
                    List_Verpflegung = new List<HpVpZuschlagDaten>() { new HpVpZuschlagDaten() { Id = Guid.Empty, sBezDe = "" } },
                };
                // The hotel's surcharges are appended after the blank entry, which therefore stays
                // first in the list.
                FeratelReturn.List_Verpflegung.AddRange(hpvzFunc.Get_HpVpZuschlaege(sHotelId));

                // sAccountId is compared with HOTELID_FERATEL, so it must hold the external hotel
                // id.
                string sSqlCommand = @"select * from SCHNITTSTELLE_FERATEL where HOTEL_ID='" + ex.Check_Eingaben(sHotelId, true) + @"' and HOTELID_FERATEL='" + ex.Check_Eingaben(sAccountId, true) + @"'";
                System.Data.DataTable dt0 = asdb.Get_DataFromDatabase(sSqlCommand);

                if (dt0.Rows.Count > 0)
                {
                    // If several rows match, each one overwrites the fields, so the last row
                    // returned wins.
                    for (int i = 0; i < dt0.Rows.Count; i++)
                    {
                        FeratelReturn.Id = (Guid)ex.Check_NullValues(dt0.Rows[i]["ID"], "GUID");
                        FeratelReturn.sHotelId = ex.Check_NullValues(dt0.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // The flags are read as text and parsed by Convert.ToBoolean, which
                        // accepts "True" and "False" in any letter case.
                        FeratelReturn.bAktiv = Convert.ToBoolean(ex.Check_NullValues(dt0.Rows[i]["AKTIV"], "BOOL").ToString());
                        FeratelReturn.sHotelIdFeratel = ex.Check_NullValues(dt0.Rows[i]["HOTELID_FERATEL"], "STRING").ToString();
                        FeratelReturn.bPreise = Convert.ToBoolean(ex.Check_NullValues(dt0.Rows[i]["PREISE"], "BOOL").ToString());
                        FeratelReturn.bVerfuegbarkeiten = Convert.ToBoolean(ex.Check_NullValues(dt0.Rows[i]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        FeratelReturn.bMindestaufenthalt = Convert.ToBoolean(ex.Check_NullValues(dt0.Rows[i]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        FeratelReturn.bAbreise = Convert.ToBoolean(ex.Check_NullValues(dt0.Rows[i]["ABREISE"], "BOOL").ToString());
                        FeratelReturn.bAnreise = Convert.ToBoolean(ex.Check_NullValues(dt0.Rows[i]["ANREISE"], "BOOL").ToString());
                        FeratelReturn.bReservierungen = Convert.ToBoolean(ex.Check_NullValues(dt0.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString());

                        // PREISART_AUFPREIS is cast straight to EnumPreisart, so the stored number
                        // must match the enum's numeric values; Insert_Feratel and Update_Feratel
                        // write it back as the same integer.
                        FeratelReturn.enumPreisart = (EnumPreisart)ex.Check_NullValues(dt0.Rows[i]["PREISART_AUFPREIS"], "INT");
                        FeratelReturn.dAufpreis = Convert.ToDouble(ex.Check_NullValues(dt0.Rows[i]["AUFPREIS"], "DOUBLE").ToString());
                        FeratelReturn.VerpflegungPreisId = (Guid)ex.Check_NullValues(dt0.Rows[i]["VERPFLEGUNG_PREIS_ID"], "GUID");
                    }
                    // Mappings are loaded by the row's Id, so this must run after the loop has set
                    // FeratelReturn.Id.
                    MappingFunctions mf = new MappingFunctions();
                    var List_Mapping = mf.Get_MappingListe(sHotelId, "FERATEL", FeratelReturn.Id.ToString());

                    // Each helper returns an object that replaces FeratelReturn, so every later
                    // call works on the result of the one before it.
                    FeratelReturn = ex.Get_MappingKategorie(FeratelReturn, List_Mapping, mf, sHotelId, sUser, "FERATEL");
                    FeratelReturn = ex.Get_MappingKategorieRaten(FeratelReturn, List_Mapping, mf, sHotelId, sUser, "FERATEL");
                    FeratelReturn = ex.Get_MappingExtraleistung(FeratelReturn, List_Mapping, mf, sHotelId, sUser, "FERATEL");
                    FeratelReturn = ex.Get_ZurueckgehalteneVerfuegbarkeiten(FeratelReturn, sHotelId, "FERATEL", FeratelReturn.Id.ToString());
                    // Runs last and fills L_V with the fixed meal-plan mappings, inserting any
                    // that are still missing.
                    FeratelReturn = Get_MappingRaten(sHotelId, sAccountId, List_Mapping, FeratelReturn, sUser);
                }
                else
                {
                    // Defaults for a link that has never been saved: inactive, no external id,
                    // every transfer option switched on, and a surcharge of 0 as an amount. The
                    // new Guid becomes the row ID if this object is later passed to
                    // Insert_Feratel.
                    FeratelReturn.Id = Guid.NewGuid();
                    FeratelReturn.sHotelId = sHotelId;
                    FeratelReturn.bAktiv = false;
                    FeratelReturn.sHotelIdFeratel = "";
                    FeratelReturn.bPreise = true;
                    FeratelReturn.bVerfuegbarkeiten = true;
                    FeratelReturn.bMindestaufenthalt = true;
                    FeratelReturn.bAbreise = true;
                    FeratelReturn.bAnreise = true;
                    FeratelReturn.bReservierungen = true;
                    FeratelReturn.enumPreisart = EnumPreisart.Betrag;
                    FeratelReturn.dAufpreis = 0;
                }

                return FeratelReturn;
            }
            catch (Exception ex2)
            {
                ex.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
                throw;
            }
        }

        /// <summary>
        /// Builds L_V from six fixed meal-plan codes, reusing stored mappings where they exist and
        /// inserting new ones otherwise. A stored mapping is reused only if its sMapSys equals the
        /// code, RId, HdId, FId, BId, KzId, KId, EId and AId are all Guid.Empty, and ZId is blank.
        /// </summary>
        private Feratel Get_MappingRaten(string sHotelId, string sAccountId, List<Mapping> List_Mapping, Feratel Feratel_Temp, string sUser)
        {
            Functions ex = new Functions();
            MappingFunctions mf = new MappingFunctions();

            try
            {
                // The codes and names match the meal-plan list added in Get_Mappings; changing one
                // set without the other leaves stored meal mappings with codes the catalogue no
                // longer lists.
                FeratelMappings mappings = new FeratelMappings();
                mappings.List_Verpflegung.Add(new FeratelMappingsElement()
                {
                    sMapping = "1",
                    sName = "All Inclusive",
                });
                mappings.List_Verpflegung.Add(new FeratelMappingsElement()
                {
                    sMapping = "3",
                    sName = "Bed and Breakfast",
                });
                mappings.List_Verpflegung.Add(new FeratelMappingsElement()
                {
                    sMapping = "10",
                    sName = "Full board",
                });
                mappings.List_Verpflegung.Add(new FeratelMappingsElement()
                {
                    sMapping = "12",
                    sName = "Half board",
                });
                mappings.List_Verpflegung.Add(new FeratelMappingsElement()
                {
                    sMapping = "14",
                    sName = "No meal",
                });
                mappings.List_Verpflegung.Add(new FeratelMappingsElement()
                {
                    sMapping = "20",
                    sName = "3/4 board",
                });

                if (mappings != null && mappings.List_Verpflegung != null)
                {
                    for (int i = 0; i < mappings.List_Verpflegung.Count; i++)
                    {
                        Mapping mNeu = new Mapping()
                        {
                            sMapSys = mappings.List_Verpflegung[i].sMapping,
                            sBez = mappings.List_Verpflegung[i].sName,
                            sHotelId = sHotelId
                        };

                        // For example, a stored mapping with sMapSys "12" and all listed ids empty
                        // is reused for "Half board". A stored "12" with a non-empty RId is
                        // ignored, so a new mapping is inserted.
                        Mapping mMapping = List_Mapping.Where(o => o.sMapSys == mappings.List_Verpflegung[i].sMapping && o.RId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty && o.KId == Guid.Empty && o.EId == Guid.Empty && o.AId == Guid.Empty && string.IsNullOrWhiteSpace(o.ZId)).FirstOrDefault();
                        if (mMapping != null)
                        {
                            // Only Id and VId come from the stored mapping; the code and name come
                            // from the fixed list, so a renamed entry there shows its new name.
                            mNeu.Id = mMapping.Id;
                            mNeu.VId = mMapping.VId;
                        }
                        else
                        {
                            // A missing code is inserted at once under the link's Id, so reading a
                            // link also writes to the mapping store; the next call then finds and
                            // reuses that row.
                            Guid _gMapping = Guid.NewGuid();
                            mNeu.Id = _gMapping;
                            mf.Insert_Mapping(mNeu, sUser, Feratel_Temp.Id.ToString(), "FERATEL");
                        }

                        // Reused and newly inserted mappings are both added, one entry per fixed
                        // code, as long as no exception stops the loop.
                        Feratel_Temp.L_V.Add(mNeu);
                    }
                }
            }
            catch (Exception ex2)
            {
                // The error is logged and the partly filled object is returned, so L_V may hold
                // fewer than six entries.
                ex.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
            }

            return Feratel_Temp;
        }

        /// <summary>
        /// Inserts a new link row from Feratel_Temp and returns true unless the insert or another
        /// step throws; a null Feratel_Temp writes nothing and still returns true.
        /// </summary>
        public bool Insert_Feratel(Feratel Feratel_Temp, string sUser)
        {
            Functions ex = new Functions();
            IxneDex.Database.SqlFunctions asdb = new IxneDex.Database.SqlFunctions();

            try
            {
                bool bReturn = false;

                if (Feratel_Temp != null)
                {
                    MappingFunctions mf = new MappingFunctions();

                    try
                    {
                        // Booleans are written as their ToString text ("True" or "False") and the
                        // enum as its integer. Any comma in the surcharge becomes a dot, so 12,5
                        // under a German culture is written as 12.5. GEAENDERT_DATUM takes
                        // DateTime.Now in the current culture's format.
                        string sSqlCommand = @"insert SCHNITTSTELLE_FERATEL (ID, HOTEL_ID, AKTIV, HOTELID_FERATEL, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, VERPFLEGUNG_PREIS_ID, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                            Feratel_Temp.Id.ToString() + @"', '" +
                            ex.Check_Eingaben(Feratel_Temp.sHotelId, true) + @"', '" +
                            Feratel_Temp.bAktiv.ToString() + @"', '" +
                            ex.Check_Eingaben(Feratel_Temp.sHotelIdFeratel, true).Trim() + @"', '" +
                            Feratel_Temp.bPreise.ToString() + @"', '" +
                            Feratel_Temp.bVerfuegbarkeiten.ToString() + @"', '" +
                            Feratel_Temp.bMindestaufenthalt.ToString() + @"', '" +
                            Feratel_Temp.bAnreise.ToString() + @"', '" +
                            Feratel_Temp.bAbreise.ToString() + @"', '" +
                            Feratel_Temp.bReservierungen.ToString() + @"', '" +
                            ((int)Feratel_Temp.enumPreisart).ToString() + @"', '" +
                            Feratel_Temp.dAufpreis.ToString().Replace(",", ".") + @"', '" +
                            Feratel_Temp.VerpflegungPreisId.ToString() + @"', '" +
                            ex.Check_Eingaben(sUser, true) + @"', '" +
                            DateTime.Now.ToString() + @"')";

                        asdb.Save_DataToDatabase(sSqlCommand, false);
                    }
                    catch (Exception ex2)
                    {
                        ex.Write_ProtokollFehler(Feratel_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
                        // bReturn marks a failure, so a failed insert makes the method return
                        // false.
                        bReturn = true;
                    }

                    // The protocol entry with the serialized object is written even when the
                    // insert failed.
                    ex.Write_ProtokollDaten(new XmlSerializer(typeof(Feratel)), Feratel_Temp, "ERSTELLEN", "Schnittstelle_Feratel", sUser, Feratel_Temp.sHotelId, Feratel_Temp.Id.ToString(), "");
                }

                if (bReturn != true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex2)
            {
                ex.Write_ProtokollFehler(Feratel_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
                return false;
            }
        }

        /// <summary>
        /// Saves an existing link by its ID, then its mappings and held-back availabilities. Each
        /// of the three steps runs even if an earlier one failed, and any failure makes the result
        /// false; a null Feratel_Temp writes nothing and returns true.
        /// </summary>
        public bool Update_Feratel(Feratel Feratel_Temp, string sUser)
        {
            Functions ex = new Functions();
            IxneDex.Database.SqlFunctions asdb = new IxneDex.Database.SqlFunctions();

            try
            {
                bool bReturn = false;

                if (Feratel_Temp != null)
                {
                    MappingFunctions mf = new MappingFunctions();

                    try
                    {
                        // HOTEL_ID and ID are not changed; the row is found by ID, so an object
                        // whose Id was never inserted matches no row.
                        string sSqlCommand = @"update SCHNITTSTELLE_FERATEL set AKTIV='" + Feratel_Temp.bAktiv.ToString() +
                            @"', HOTELID_FERATEL='" + ex.Check_Eingaben(Feratel_Temp.sHotelIdFeratel, true).Trim() +
                            @"', PREISE='" + Feratel_Temp.bPreise.ToString() +
                            @"', VERFUEGBARKEITEN='" + Feratel_Temp.bVerfuegbarkeiten.ToString() +
                            @"', MINDESTAUFENTHALT='" + Feratel_Temp.bMindestaufenthalt.ToString() +
                            @"', ANREISE='" + Feratel_Temp.bAnreise.ToString() +
                            @"', ABREISE='" + Feratel_Temp.bAbreise.ToString() +
                            @"', RESERVIERUNGEN='" + Feratel_Temp.bReservierungen.ToString() +
                            @"', PREISART_AUFPREIS='" + ((int)Feratel_Temp.enumPreisart).ToString() +
                            @"', AUFPREIS='" + Feratel_Temp.dAufpreis.ToString().Replace(",", ".") +
                            @"', VERPFLEGUNG_PREIS_ID='" + Feratel_Temp.VerpflegungPreisId.ToString() +
                            @"', GEAENDERT_VON='" + ex.Check_Eingaben(sUser, true) + @"', GEAENDERT_DATUM='" + DateTime.Now.ToString() + @"' where ID='" + Feratel_Temp.Id.ToString() + @"'";

                        asdb.Save_DataToDatabase(sSqlCommand, false);
                    }
                    catch (Exception ex2)
                    {
                        ex.Write_ProtokollFehler(Feratel_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
                        bReturn = true;
                    }

                    // The mapping update receives the whole object under the system key FERATEL,
                    // and a false result counts as a failure.
                    if (!mf.Update_Mapping(Feratel_Temp, "FERATEL", sUser))
                    {
                        bReturn = true;
                    }
                    // Held-back availabilities are saved under the link's Id, the same key that
                    // Get_Feratel uses to read them.
                    if (!ex.Save_ZurueckgehalteneVerfuegbarkeiten(Feratel_Temp, Feratel_Temp.sHotelId, "FERATEL", sUser, Feratel_Temp.Id.ToString()))
                    {
                        bReturn = true;
                    }

                    // The object is logged as BEARBEITEN whatever the outcome of the steps above.
                    ex.Write_ProtokollDaten(new XmlSerializer(typeof(Feratel)), Feratel_Temp, "BEARBEITEN", "Schnittstelle_Feratel", sUser, Feratel_Temp.sHotelId, Feratel_Temp.Id.ToString(), "");
                }

                if (bReturn != true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex2)
            {
                ex.Write_ProtokollFehler(Feratel_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
                return false;
            }
        }

        /// <summary>
        /// Deletes by local hotel id and external hotel id rather than by ID, so every row with
        /// that pair is removed; mapping rows are not touched here. A null Feratel_Temp does
        /// nothing and returns true.
        /// </summary>
        public bool Delete_Feratel(Feratel Feratel_Temp, string sUser)
        {
            Functions ex = new Functions();
            IxneDex.Database.SqlFunctions asdb = new IxneDex.Database.SqlFunctions();

            try
            {
                if (Feratel_Temp != null)
                {
                    asdb.Save_DataToDatabase(@"delete from SCHNITTSTELLE_FERATEL where HOTEL_ID='" + ex.Check_Eingaben(Feratel_Temp.sHotelId, true) + @"' and HOTELID_FERATEL='" + ex.Check_Eingaben(Feratel_Temp.sHotelIdFeratel, true) + @"'", false);
                    // The protocol entry is keyed by the external hotel id, whereas Insert_Feratel
                    // and Update_Feratel key theirs by Id.
                    ex.Write_ProtokollDaten(new XmlSerializer(typeof(Feratel)), Feratel_Temp, "LOESCHEN", "Schnittstelle_Feratel", sUser, Feratel_Temp.sHotelId, Feratel_Temp.sHotelIdFeratel, "");
                }

                return true;
            }
            catch (Exception ex2)
            {
                ex.Write_ProtokollFehler(Feratel_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
                return false;
            }
        }

        /// <summary>
        /// Queues a full-report job for the hotel by inserting a JOBS row only when no row with ART
        /// VOLLMELDUNG and SYSTEM FERATEL exists for it yet; a null hotel id does nothing.
        /// </summary>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions ex = new Functions();
            IxneDex.Database.SqlFunctions asdb = new IxneDex.Database.SqlFunctions();

            try
            {
                if (sHotelId != null)
                {
                    System.Data.DataTable dt0 = asdb.Get_DataFromDatabase(@"select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='FERATEL' and HOTEL_ID='" + ex.Check_Eingaben(sHotelId, true) + @"'");
                    // A null table is treated like an empty one, so the job is inserted.
                    if (dt0 == null || dt0.Rows.Count == 0)
                    {
                        string sSqlCommand = @"insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'FERATEL', '" + ex.Check_Eingaben(sHotelId, true) + @"')";
                        asdb.Save_DataToDatabase(sSqlCommand, false);
                    }
                }
            }
            catch (Exception ex2)
            {
                ex.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, (ex2.Message != null ? ex2.Message : ""), (ex2.StackTrace != null ? ex2.StackTrace : ""));
                // Database errors are rethrown after logging, so the caller sees the failure.
                throw;
            }
        }
        #endregion
    }
}

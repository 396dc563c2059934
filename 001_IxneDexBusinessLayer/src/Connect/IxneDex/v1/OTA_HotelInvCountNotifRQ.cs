/*
 * Builds OTA_HotelInvCountNotifRQ XML messages that report sellable room counts per category and
 * posts them to a receiving system's endpoint. The classes nested in OTA_HotelInvCountNotifRQ
 * describe the XML shape for XmlSerializer, with VerfuegbarkeitenRQ as the root.
 * Send_DatenKomplett sends a full picture: it walks each day from now to the end of the year two
 * years ahead and merges consecutive days with equal counts into date ranges.
 * Send_VerfuegbarkeitenAenderung sends one single-day entry per pending row of a change table and
 * passes the table on for updating only when the response reads as success. Both derive a count
 * the same way: the price list's sellable count, minus a configured per-category value, minus
 * units held by active, unexpired allotments. Both log request and response, and they report
 * exceptions through the error log and an email instead of throwing.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.IxneDex.v1
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie;
    /// <summary>
    /// Container for the XML mapping types; the outer class has no members of its own beyond an
    /// empty constructor.
    /// </summary>
    public class OTA_HotelInvCountNotifRQ
    {
        public OTA_HotelInvCountNotifRQ()
        {

        }

        /// <summary>
        /// Root of the message; the XmlRoot name makes it serialize as an OTA_HotelInvCountNotifRQ
        /// element whose header values are attributes and whose body is Inventories.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelInvCountNotifRQ")]
        public class VerfuegbarkeitenRQ
        {
            /// <summary>
            /// Inventories is created here so callers can set HotelCode and add Inventory items
            /// straight away without a null check.
            /// </summary>
            public VerfuegbarkeitenRQ()
            {
                Inventories = new Inventories();
            }

            [XmlElement("Inventories")]
            public Inventories Inventories { get; set; }

            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public string Target { get; set; }

            /// <summary>
            /// Kept as a string; both senders fill it with DateTime.UtcNow in the round-trip "o"
            /// format.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }
        }

        /// <summary>
        /// Maps to a POS element that nests Source and then RequestorID, whose ID and
        /// MessagePassword are written as attributes.
        /// </summary>
        [Serializable, XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable, XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable, XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }

            [XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }
        }

        /// <summary>
        /// XmlElement on the list, rather than XmlArray, writes each item as a repeated Inventory
        /// element directly under Inventories with no extra wrapper element.
        /// </summary>
        [Serializable]
        [XmlRoot("Inventories")]
        public class Inventories
        {
            public Inventories()
            {
                Inventory = new List<Inventory>();
            }

            [XmlElement("Inventory")]
            public List<Inventory> Inventory { get; set; }

            /// <summary>
            /// Filled from the interface settings' sHotelIdSystem, which is the hotel's identifier
            /// in the receiving system and not the local hotel id.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
        }

        /// <summary>
        /// One date range for one category with its count.
        /// </summary>
        [Serializable]
        [XmlRoot("Inventory")]
        public class Inventory
        {
            /// <summary>
            /// Both members must exist because Send_DatenKomplett fills InvCounts with a collection
            /// initializer. That initializer calls Add on the list created here and would throw if
            /// the list were null.
            /// </summary>
            public Inventory()
            {
                StatusApplicationControl = new StatusApplicationControl();
                InvCounts = new List<InvCount>();
            }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// XmlArray plus XmlArrayItem wraps the items as an InvCounts element that contains
            /// InvCount children.
            /// </summary>
            [XmlArray("InvCounts")]
            [XmlArrayItem(typeof(InvCount), ElementName = "InvCount")]
            public List<InvCount> InvCounts { get; set; }
        }

        /// <summary>
        /// Start and End are dates already formatted by Get_XmlDatum. Both senders treat the range
        /// as inclusive, so a single day has Start equal to End.
        /// </summary>
        [Serializable]
        [XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Filled from the category's sMapping, which is the category code the receiving system
            /// expects.
            /// </summary>
            [XmlAttribute("InvTypeCode")]
            public string InvTypeCode { get; set; }

            [XmlAttribute("Start")]
            public string Start { get; set; }

            [XmlAttribute("End")]
            public string End { get; set; }
        }

        [Serializable]
        [XmlRoot("InvCount")]
        public class InvCount
        {
            /// <summary>
            /// Both senders clamp this to zero or more before it is set.
            /// </summary>
            [XmlAttribute("Count")]
            public int Count { get; set; }
        }
    }




    /// <summary>
    /// Stateless; each send method creates its own helper objects, so calls do not share state.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        public OTA_HotelInvCountNotifRQFunctions()
        {

        }

        /// <summary>
        /// Full send for one hotel and system. The username and password go only to Send_Request
        /// and default to empty. The method returns nothing: a wrong hotel id, missing settings or
        /// no entries simply send nothing, and exceptions are logged and mailed.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sSystem, string sLink, string sBenutzername = "", string sPasswort = "")
        {
            // Created outside the try so the catch block can still use it for error logging.
            Functions Functions_Temp = new Functions();

            try
            {

                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();


                Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new Admin.Preise.PreiseFunctions();


                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();


                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions DefaultInterfaceFunctions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions();


                // An unknown hotel id ends the method silently, without logging.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterface DefaultInterface_Temp = DefaultInterfaceFunctions_Temp.Get_Settings(sHotelId, "Connect", sSystem);


                    List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);


                    // Nothing is sent unless the interface settings exist and have availability
                    // transfer enabled.
                    if (DefaultInterface_Temp != null && DefaultInterface_Temp.bVerfuegbarkeiten)
                    {
                        // Removes inactive allotments, and active ones whose expiry date lies
                        // before today, from the list in place. After each RemoveAt the index
                        // steps back so the element that moves into the slot is also checked. A
                        // null expiry string converts to DateTime.MinValue and is removed; an
                        // unparsable one throws and aborts the whole send.
                        for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                        {
                            if (List_Kontingente[iKontingent].bAktiv)
                            {
                                if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                                {
                                    List_Kontingente.RemoveAt(iKontingent);
                                    iKontingent -= 1;
                                }
                            }
                            else
                            {
                                List_Kontingente.RemoveAt(iKontingent);
                                iKontingent -= 1;
                            }
                        }



                        // Header values; demo accounts are sent with Target "Test" and all others
                        // with "Production".
                        OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ VerfuegbarkeitenRQ_Temp = new OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ()
                        {
                            TimeStamp = DateTime.UtcNow.ToString("o"),
                            Target = (Functions_Temp.Check_DemoAccount(sHotelId) ? "Test" : "Production"),
                            Version = "1.0"
                        };

                        VerfuegbarkeitenRQ_Temp.Inventories.HotelCode = DefaultInterface_Temp.sHotelIdSystem;



                        // Covers the current year and the next two, so in year Y it runs Y, Y+1
                        // and Y+2, each to its December 31.
                        for (int iJahr = DateTime.Now.Year; iJahr <= (DateTime.Now.AddYears(2)).Year; iJahr++)
                        {
                            // The current year starts at the present moment, while later years
                            // start on January 1. The day loop below uses only the date part.
                            DateTime DateTime_Temp = DateTime.Now;


                            if (iJahr != DateTime.Now.Year)
                            {
                                DateTime_Temp = new DateTime(iJahr, 1, 1);
                            }


                            List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);


                            // The year's price list holds, per category (L_P), a list of per-day
                            // entries (L_V) whose iAnz is the sellable count for that date.
                            Admin.Preise.Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);


                            // Loads allotment data for every remaining allotment and every month
                            // of this year, which is twelve calls per allotment. It is rebuilt for
                            // each year, so the later lookup by Id and month alone cannot pick up
                            // another year's data.
                            List<KontingentVerfuegbarkeitListe> List_KontingenteGesamt = new List<KontingentVerfuegbarkeitListe>();

                            for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                            {
                                for (int iMonat = 1; iMonat <= 12; iMonat++)
                                {
                                    List_KontingenteGesamt.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, iJahr, iMonat));
                                }
                            }


                            for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                            {
                                // Configured value subtracted from every day's count for this
                                // category; it stays 0 when the settings have no entry for the
                                // category.
                                int Wert_Temp = 0;

                                Verfuegbarkeit Verfuegbarkeit_Temp;

                                if (DefaultInterface_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit_Temp = DefaultInterface_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        Wert_Temp = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }





                                // A category with no price entry, or with no day list, adds no
                                // entries at all.
                                Admin.Preise.Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                if (Preise_Temp != null && Preise_Temp.L_V != null)
                                {
                                    // DateTime_VonDatum and iAnzahl_Start describe the run being
                                    // built: the day it began and the count it carries.
                                    DateTime DateTime_VonDatum = DateTime_Temp;
                                    int iAnzahl_Start = 0;

                                    // Days without a price entry are skipped entirely. They
                                    // neither end the current run nor produce an entry, so a run
                                    // can span such gaps.
                                    for (DateTime DateTime_Datum = DateTime_Temp.Date; DateTime_Datum <= new DateTime(iJahr, 12, 31).Date; DateTime_Datum = DateTime_Datum.AddDays(1))
                                    {
                                        Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Verkaufbar = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                        if (Verfuegbarkeit_Verkaufbar != null)
                                        {
                                            // Example: sellable 10, configured value 2, and two
                                            // valid allotments holding 3 and 1 units that day
                                            // gives 10 - 2 - 3 - 1 = 4.
                                            int iAnzahl = Verfuegbarkeit_Verkaufbar.iAnz - Wert_Temp;


                                            for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                            {
                                                // An allotment only reduces counts on days up to and
                                                // including its expiry date.
                                                if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                                {
                                                    // The month list is found by allotment Id and the
                                                    // day's month among the lists loaded for this year.
                                                    KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingenteGesamt.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);

                                                    if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                    {
                                                        Kategorie Kategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                                        if (Kategorie_Temp != null && Kategorie_Temp.L_V != null)
                                                        {
                                                            Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Temp2 = Kategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                            if (Verfuegbarkeit_Temp2 != null)
                                                            {
                                                                iAnzahl -= Verfuegbarkeit_Temp2.iAnz;
                                                            }
                                                        }
                                                    }
                                                }
                                            }




                                            // Clamped so that allotments and the configured value
                                            // never produce a negative count.
                                            if (iAnzahl < 0)
                                            {
                                                iAnzahl = 0;
                                            }




                                            // On the start day the run's count is set to that
                                            // day's count, so the start day itself never triggers
                                            // an entry.
                                            if (DateTime_Datum.Date == DateTime_Temp.Date)
                                            {
                                                iAnzahl_Start = iAnzahl;
                                            }


                                            // An entry is written when the count differs from the
                                            // run's count, or on December 31. It covers
                                            // DateTime_VonDatum through the day before the current
                                            // one and carries the run's previous count. Example:
                                            // counts 5, 5, 3 on days d1, d2, d3 give, at d3, an
                                            // entry d1–d2 with count 5, and a new run starts at d3
                                            // with 3.
                                            if (iAnzahl_Start != iAnzahl || DateTime_Datum.Date == (new DateTime(iJahr, 12, 31)).Date)
                                            {
                                                VerfuegbarkeitenRQ_Temp.Inventories.Inventory.Add(new OTA_HotelInvCountNotifRQ.Inventory
                                                {
                                                    StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl
                                                    {
                                                        Start = Functions_Temp.Get_XmlDatum(DateTime_VonDatum),
                                                        InvTypeCode = List_Kategorie[iKategorie].sMapping,
                                                        End = Functions_Temp.Get_XmlDatum(Verfuegbarkeit_Verkaufbar.Datum.Subtract(new TimeSpan(1, 0, 0, 0)))
                                                    },
                                                    InvCounts = {
                                                        new OTA_HotelInvCountNotifRQ.InvCount
                                                        {
                                                            Count = iAnzahl_Start
                                                        },
                                                    },
                                                });

                                                // On the year's last day, the End of the entry just
                                                // added is moved from the previous day to December
                                                // 31 itself.
                                                if (DateTime_Datum.Date == (new DateTime(iJahr, 12, 31)).Date)
                                                {
                                                    VerfuegbarkeitenRQ_Temp.Inventories.Inventory[VerfuegbarkeitenRQ_Temp.Inventories.Inventory.Count - 1].StatusApplicationControl.End = Functions_Temp.Get_XmlDatum(Verfuegbarkeit_Verkaufbar.Datum.Date);
                                                }




                                                // The current day opens the next run with its own
                                                // count.
                                                DateTime_VonDatum = DateTime_Datum;
                                                iAnzahl_Start = iAnzahl;
                                            }
                                        }
                                    }
                                }
                            }
                        }





                        // When no category produced an entry, no request is sent and nothing is
                        // logged.
                        if (VerfuegbarkeitenRQ_Temp.Inventories.Inventory.Count > 0)
                        {
                            XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ));

                            // Serializes the request object to the XML string that is posted.
                            string sXml_Request = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, VerfuegbarkeitenRQ_Temp);

                            // Posts the XML as text/xml. This method only logs the response and
                            // does not evaluate it.
                            string sXml_Response = Functions_Temp.Send_Request(sLink, sXml_Request, sBenutzername, sPasswort, "text/xml");


                            // Logging happens after the send, so if Send_Request throws, these
                            // lines are skipped and only the catch block records the failure.
                            Functions_Temp.Write_ProtokollWebservice("Connect", sXml_Request, "OTA_HotelInvCountNotifRQ", sLink + " Request", sHotelId, sSystem);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sXml_Response, "OTA_HotelInvCountNotifRQ", sLink + " Response", sHotelId, sSystem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a date parse failure or a failed request, is written to
                // the error log and mailed. The method then returns normally, so callers get no
                // signal.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }



        /// <summary>
        /// Sends only the changed days listed in DataTable_Temp. Each row carries KATEGORIE_ID,
        /// JAHR, TAG (day of the year, counting from 1) and WERT_NEU, plus a boolean column named
        /// after the trimmed, upper-cased system that marks the row as already sent.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId, string sSystem, string sLink, string sBenutzername = "", string sPasswort = "")
        {
            Functions Functions_Temp = new Functions();

            try
            {
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();

                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();


                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions DefaultInterfaceFunctions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions();


                // Categories and allotments are loaded before the hotel id check, unlike in
                // Send_DatenKomplett.
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);


                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);


                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterface DefaultInterface_Temp = DefaultInterfaceFunctions_Temp.Get_Settings(sHotelId, "Connect", sSystem);


                    if (DefaultInterface_Temp != null && DefaultInterface_Temp.bVerfuegbarkeiten)
                    {
                        // Same in-place filter as in the full send: inactive allotments, and those
                        // that expired before today, are removed, and the index steps back after
                        // each removal.
                        for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                        {
                            if (List_Kontingente[iKontingent].bAktiv)
                            {
                                if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                                {
                                    List_Kontingente.RemoveAt(iKontingent);
                                    iKontingent -= 1;
                                }
                            }
                            else
                            {
                                List_Kontingente.RemoveAt(iKontingent);
                                iKontingent -= 1;
                            }
                        }



                        OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ VerfuegbarkeitenRQ_Temp = new OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ()
                        {
                            TimeStamp = DateTime.UtcNow.ToString("o"),
                            Target = (Functions_Temp.Check_DemoAccount(sHotelId) ? "Test" : "Production"),
                            Version = "1.0"
                        };

                        VerfuegbarkeitenRQ_Temp.Inventories.HotelCode = DefaultInterface_Temp.sHotelIdSystem;


                        // Each row becomes at most one single-day entry.
                        for (int iDataRow = 0; iDataRow < DataTable_Temp.Rows.Count; iDataRow++)
                        {
                            // Rebuilt for every row, so allotment data is fetched again for each
                            // row.
                            List<KontingentVerfuegbarkeitListe> List_KontingenteGesamt = new List<KontingentVerfuegbarkeitListe>();

                            // Only rows whose flag for this system is false are sent. A DBNull
                            // flag cannot be converted to a boolean and throws, which aborts the
                            // whole send.
                            if (Convert.ToBoolean(DataTable_Temp.Rows[iDataRow][sSystem.Trim().ToUpper()]) == false)
                            {
                                // The row's category is matched by GUID against the hotel's
                                // categories. Rows whose category is not in that list are skipped.
                                Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDataRow]["KATEGORIE_ID"], "GUID"));

                                if (Kategorie_Temp != null)
                                {
                                    int Wert_Temp = 0;

                                    if (DefaultInterface_Temp.List_Verfuegbarkeiten != null)
                                    {
                                        Verfuegbarkeit Verfuegbarkeit_Temp = DefaultInterface_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                        if (Verfuegbarkeit_Temp != null)
                                        {
                                            Wert_Temp = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                        }
                                    }





                                    // TAG counts days from January 1 of JAHR. Example: JAHR Y with
                                    // TAG 32 gives January 1 plus 31 days, which is February 1 of
                                    // Y.
                                    int Tage = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDataRow]["TAG"], "INT"));


                                    DateTime DateTime_Datum = (new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDataRow]["JAHR"], "INT")), 1, 1)).AddDays(Tage - 1);


                                    // WERT_NEU is the new sellable count for that day; the
                                    // configured category value is subtracted from it next, as in
                                    // the full send.
                                    int iWert_Neu = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDataRow]["WERT_NEU"], "INT").ToString());


                                    iWert_Neu -= Wert_Temp;




                                    // For each allotment the month is fetched and added first.
                                    // Only allotments still valid on the row's date then subtract
                                    // their units for this category and day.
                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                    {
                                        List_KontingenteGesamt.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                        {
                                            KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingenteGesamt.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);

                                            if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                            {
                                                Kategorie Kategorie_Temp2 = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                                if (Kategorie_Temp2 != null && Kategorie_Temp2.L_V != null)
                                                {
                                                    Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Temp2 = Kategorie_Temp2.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                    if (Verfuegbarkeit_Temp2 != null)
                                                    {
                                                        iWert_Neu -= Verfuegbarkeit_Temp2.iAnz;
                                                    }
                                                }
                                            }
                                        }
                                    }



                                    // Clamped to zero, as in the full send.
                                    if (iWert_Neu < 0)
                                    {
                                        iWert_Neu = 0;
                                    }





                                    // Rows for days before today produce no entry. The whole
                                    // table, including those rows, is still passed on after a
                                    // successful send.
                                    if (DateTime_Datum.Date >= DateTime.Now.Date)
                                    {
                                        // Single-day entry: Start and End are the same date.
                                        OTA_HotelInvCountNotifRQ.Inventory Inventory_Temp = new OTA_HotelInvCountNotifRQ.Inventory
                                        {
                                            StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl
                                            {
                                                Start = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                                                InvTypeCode = Kategorie_Temp.sMapping,
                                                End = Functions_Temp.Get_XmlDatum(DateTime_Datum)
                                            }
                                        };

                                        Inventory_Temp.InvCounts.Add(new OTA_HotelInvCountNotifRQ.InvCount
                                        {
                                            Count = iWert_Neu
                                        });

                                        VerfuegbarkeitenRQ_Temp.Inventories.Inventory.Add(Inventory_Temp);
                                    }
                                }
                            }
                        }




                        // When no row produced an entry, nothing is sent and
                        // Update_AenderungenSchnittstelle is not called.
                        if (VerfuegbarkeitenRQ_Temp.Inventories.Inventory.Count > 0)
                        {
                            XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ));

                            string sXml_Request = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, VerfuegbarkeitenRQ_Temp);

                            string sXml_Response = Functions_Temp.Send_Request(sLink, sXml_Request, sBenutzername, sPasswort, "text/xml");


                            Functions_Temp.Write_ProtokollWebservice("Connect", sXml_Request, "OTA_HotelInvCountNotifRQ", sLink + " Request", sHotelId, sSystem);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sXml_Response, "OTA_HotelInvCountNotifRQ", sLink + " Response", sHotelId, sSystem);


                            // Treated as accepted when the response is empty, or contains SUCCESS
                            // and no ERROR. Any other response goes to support instead.
                            if (sXml_Response == "" ||
                                (sXml_Response.ToUpper().Contains("SUCCESS") &&
                                sXml_Response.ToUpper().Contains("ERROR") == false))
                            {
                                // Receives the whole table and the same upper-cased column name
                                // that the row loop checks.
                                Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, sSystem.Trim().ToUpper());
                            }
                            else
                            {
                                // On a response not read as success, the request and response are
                                // mailed to support, and the table is not passed to
                                // Update_AenderungenSchnittstelle.
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXml_Request, sXml_Response, sSystem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and mailed as in the full send.
                // Update_AenderungenSchnittstelle is not reached if the failure comes before it.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}

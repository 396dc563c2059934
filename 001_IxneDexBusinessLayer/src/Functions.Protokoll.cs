namespace IxneDex.BusinessLayer
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Xml.Serialization;

    public partial class Functions
    {
        // Parallel requests write into the same daily files. One writer at a time keeps their
        // entries from mixing.
        private static readonly object oProtokollSperre = new object();

        /// <summary>
        /// Ordner der Protokolle: der Ordner "Logs" in der Einstellung "LogOrdner" (appSettings),
        /// sonst im Arbeitsverzeichnis; SqlFunctions schreibt in denselben Ordner
        /// </summary>
        public string Get_LogOrdner()
        {
            string sLogOrdner = ConfigurationManager.AppSettings["LogOrdner"];

            if (string.IsNullOrWhiteSpace(sLogOrdner))
            {
                sLogOrdner = Directory.GetCurrentDirectory();
            }

            return Path.Combine(sLogOrdner, "Logs");
        }

        /// <summary>
        /// Fehlerprotokoll schreiben: Logs/Fehler/yyyy-MM-dd.txt, eine Datei je Tag
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sProjekt"></param>
        /// <param name="sKlasse"></param>
        /// <param name="sFunktion"></param>
        /// <param name="sFehler"></param>
        /// <param name="sStacktrace"></param>
        public void Write_ProtokollFehler(string sHotelId, string sProjekt, string sKlasse, string sFunktion, string sFehler, string sStacktrace)
        {
            try
            {
                // The header line is written only with the first error of the day; the column
                // widths match the entry line.
                string sFormat = "{0,-19} {1,-11} {2,-30} {3,-30} {4,-30} {5,-30} {6}";

                Write_Protokolldatei(Path.Combine(Get_LogOrdner(), "Fehler"),
                                     string.Format(sFormat, "Datum", "Hotel-ID", "Projekt", "Klasse", "Funktion", "Fehler", "Stacktrace"),
                                     string.Format(sFormat, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), sHotelId, sProjekt, sKlasse, sFunktion, sFehler, sStacktrace));
            }
            catch (Exception)
            {
                // Only the logging itself falls back to e-mail, so logging never throws.
                Write_EmailFehler(sHotelId, sKlasse, sFunktion, sFehler, sStacktrace);
            }
        }

        /// <summary>
        /// Request oder Response einer Schnittstelle protokollieren:
        /// Logs/{Projekt}/{Hotel-ID}/{System}/yyyy-MM-dd.txt
        /// </summary>
        /// <param name="sProjekt">Connect, Webservice, IBE, Angebotmanager, Payment, Admin</param>
        /// <param name="sDaten">gesendete oder empfangene Daten</param>
        /// <param name="sFunktion">Nachricht oder Ablauf, z.B. OTA_HotelRateAmountNotifRQ</param>
        /// <param name="sLink">Adresse des Ziels mit " Request" oder " Response"</param>
        /// <param name="sHotelId"></param>
        /// <param name="sSystem">Partner, z.B. Google, Cultuzz, Adyen</param>
        /// <param name="xmlSerializer">Serializer für oDaten</param>
        /// <param name="oDaten">Objekt, das zusätzlich als XML protokolliert wird</param>
        public void Write_ProtokollWebservice(string sProjekt, string sDaten, string sFunktion, string sLink, string sHotelId, string sSystem, XmlSerializer xmlSerializer = null, object oDaten = null)
        {
            try
            {
                string sEintrag = DateTime.Now.ToString("HH:mm:ss") + " " + sFunktion + " " + sLink + "\r\n" + sDaten;

                if (xmlSerializer != null && oDaten != null)
                {
                    sEintrag += "\r\n" + Get_ProtokollXml(xmlSerializer, oDaten);
                }

                Write_Protokolldatei(Path.Combine(Get_LogOrdner(), sProjekt ?? "", sHotelId ?? "", sSystem ?? ""), null, sEintrag);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Änderung an den Daten eines Hotels protokollieren: Logs/Kunden/{Hotel-ID}/yyyy-MM-dd.txt
        /// </summary>
        /// <param name="xmlSerializer">Serializer für oDaten</param>
        /// <param name="oDaten">geänderter Datensatz, wird als XML protokolliert</param>
        /// <param name="sAktion">ERSTELLEN, BEARBEITEN, LÖSCHEN, ...</param>
        /// <param name="sBereich">z.B. Reservierung, Verfügbarkeiten, Schnittstelle_Viato</param>
        /// <param name="sUser">Benutzer oder aufrufende Funktion</param>
        /// <param name="sHotelId"></param>
        /// <param name="sId">Id oder Reservierungsnummer des Datensatzes</param>
        /// <param name="sSql">ausgeführtes Sql</param>
        public void Write_ProtokollDaten(XmlSerializer xmlSerializer, object oDaten, string sAktion, string sBereich, string sUser, string sHotelId, string sId, string sSql = "")
        {
            try
            {
                string sEintrag = string.Format("{0} | {1} | {2} | {3} | {4}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), sUser, sAktion, sBereich, sId);

                if (xmlSerializer != null && oDaten != null)
                {
                    sEintrag += "\r\n" + Get_ProtokollXml(xmlSerializer, oDaten);
                }

                if (!string.IsNullOrEmpty(sSql))
                {
                    sEintrag += "\r\n" + sSql;
                }

                Write_Protokolldatei(Path.Combine(Get_LogOrdner(), "Kunden", sHotelId ?? ""), "Datum | Benutzer | Aktion | Bereich | Id", sEintrag);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Eintrag an die Tagesdatei im Ordner anhängen; die Kopfzeile nur beim Anlegen der Datei
        /// </summary>
        private void Write_Protokolldatei(string sOrdner, string sKopfzeile, string sEintrag)
        {
            string sDatei = Path.Combine(sOrdner, DateTime.Now.ToString("yyyy-MM-dd") + ".txt");

            lock (oProtokollSperre)
            {
                CreateDirectory(sOrdner);

                using (StreamWriter sw = File.AppendText(sDatei))
                {
                    if (sKopfzeile != null && sw.BaseStream.Length == 0)
                    {
                        sw.WriteLine(sKopfzeile);
                    }

                    sw.WriteLine(sEintrag);
                }
            }
        }

        /// <summary>
        /// Objekt als XML für das Protokoll
        /// </summary>
        private string Get_ProtokollXml(XmlSerializer xmlSerializer, object oDaten)
        {
            using (StringWriter sw = new StringWriter())
            {
                xmlSerializer.Serialize(sw, oDaten);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Zugriff auf einen Ordner sichern
        /// </summary>
        /// <param name="sPfad"></param>
        private void Set_OrdnerSicherheit(string sPfad)
        {
            try
            {
                System.IO.DirectoryInfo dirInfo_Directory = new System.IO.DirectoryInfo(sPfad);
                System.Security.AccessControl.DirectorySecurity dirsecurity_Directory = dirInfo_Directory.GetAccessControl();
                // Full control for the current Windows user, inherited by folders and files one
                // level deep. Where the platform has no Windows rights this fails and is ignored.
                System.Security.AccessControl.FileSystemAccessRule accessrule_Directory = new System.Security.AccessControl.FileSystemAccessRule(System.Security.Principal.WindowsIdentity.GetCurrent().User, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.NoPropagateInherit, System.Security.AccessControl.AccessControlType.Allow);
                dirsecurity_Directory.AddAccessRule(accessrule_Directory);
                dirInfo_Directory.SetAccessControl(dirsecurity_Directory);
            }
            catch (Exception)
            {
            }
        }
    }
}

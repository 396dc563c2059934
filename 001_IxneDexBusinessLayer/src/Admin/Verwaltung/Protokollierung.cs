/*
 * Reports which log folders exist for one hotel. Check_Protokolle creates a Protokolle and sets a
 * flag for each directory it finds: the hotel folder under Logs\Kunden of the admin path, and the
 * hotel folders under Connect and under Webservice of the webservice path. It leaves
 * List_Protokolle and sHotelId unset. Any exception goes to Write_ProtokollFehler and is then
 * rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace IxneDex.BusinessLayer.Admin.Verwaltung
{
    public class Protokolle
    {
        //********************* public string **************

        public string sHotelId { get; set; }

        //********************* public neue Klassen **************

        public List<ProtokollDatei> List_Protokolle { get; set; }
        /// <summary>
        /// Each flag stays false unless Check_Protokolle finds the matching directory.
        /// </summary>
        public bool bProtokolleAdmin { get; set; }
        public bool bProtokolleWebservice { get; set; }
        public bool bProtokolleConnect { get; set; }

    }

    public class ProtokollDatei
    {
        public DateTime DateTime_Aenderung { get; set; }
        public string sUser { get; set; }
        public string sAktion { get; set; }
        public string sInhalt { get; set; }
    }

    public class ProtokolleFunctions
    {
        public ProtokolleFunctions()
        {
        }

        public Protokolle Check_Protokolle(string sHotelId, string sPfadWebservice, string sPfadAdmin)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                Protokolle Protokolle_Temp = new Protokolle();
                // The paths are built by plain string concatenation, so the path arguments are
                // expected without a trailing backslash.
                if (System.IO.Directory.Exists(sPfadAdmin + @"\Logs\Kunden\" + sHotelId + @"\"))
                {
                    Protokolle_Temp.bProtokolleAdmin = true;
                }

                if (System.IO.Directory.Exists(sPfadWebservice + @"\Connect\" + sHotelId + @"\"))
                {
                    Protokolle_Temp.bProtokolleConnect = true;
                }

                if (System.IO.Directory.Exists(sPfadWebservice + @"\Webservice\" + sHotelId + @"\"))
                {
                    Protokolle_Temp.bProtokolleWebservice = true;
                }

                return Protokolle_Temp;
            }
            catch(Exception e)
            {
                // The error is logged under the hotel id, and then the same exception is rethrown.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
    }
}

/*
 * Copies colour values from a positional configuration array into the hotel's stored style and
 * saves it under sPfad, reporting the outcome as text.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using IxneDex = global::IxneDex;
    public class StyleFunctions
    {
        public StyleFunctions() { }

        // ************************************************************
        //                          Update Style
        // ************************************************************
        public string Update_Style(string[] sKonfiguration, string sPfad)
        {
            // sKonfiguration needs at least three entries, and index 2 is the hotel id. This read
            // happens before the try, so a shorter array throws to the caller without being
            // logged.
            string sHotelId = sKonfiguration[2];

            Functions cls_Functions = new Functions();

            try
            {
                // Stylefunktionen anlegen
                IxneDex.BusinessLayer.Admin.Konfiguration.StyleFunctions cls_Style_Functions = new IxneDex.BusinessLayer.Admin.Konfiguration.StyleFunctions();

                // Styledaten holen
                IxneDex.BusinessLayer.Admin.Konfiguration.Style cls_Style = cls_Style_Functions.Get_Style(sKonfiguration[2], "Update");

                cls_Style.sHotelId = sHotelId;

                // Entries 33 and 36 overwrite the two colours only when non-empty. Entry 43 is cut
                // into two seven-character values: the first is taken from 7 characters on, the
                // second from 14.
                string Logo_Name = cls_Functions.Get_Daten(sKonfiguration, 43);

                if (cls_Functions.Get_Daten(sKonfiguration, 33) != "")
                { cls_Style.sHintergrundfarbe = cls_Functions.Get_Daten(sKonfiguration, 33); }

                if (cls_Functions.Get_Daten(sKonfiguration, 36) != "")
                { cls_Style.sFarbe = cls_Functions.Get_Daten(sKonfiguration, 36); }

                if (Logo_Name.Length >= 7)
                { cls_Style.sHintergrundfarbeBlau = Logo_Name.Substring(0, 7); }

                if (Logo_Name.Length >= 14)
                { cls_Style.sFarbeWeiss = Logo_Name.Substring(7, 7); }

                // The admin layer performs the save. Any failure in it is logged and mailed below,
                // and the error text is returned.
                cls_Style_Functions.Update_Style(cls_Style, sPfad, "Update");

                return "Update_Style erfolgreich";
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "Fehler bei Update_Allgemein, bitte Daten überprüfen!";
            }
        }
    }
}

/*
 * Manages one hotel's settings row in table SCHNITTSTELLE_XSOFT and a quick-access entry for it.
 * Get_Xsoft turns the row, or defaults when there is none, into an Xsoft object and hands it to
 * Get_MappingKategorie. InsertOrUpdateData queries the hotel's row again, updates it by Id or
 * inserts a new one, and logs the object as XML with action BEARBEITEN or ERSTELLEN. Helpers are
 * created per call, so no state is shared between calls.
 */
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class XsoftFunctions
    {
        //Schnellzugriff
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions clsFunctions = new Functions();

            try
            {
                // Registers key XsoftS with action Edit and Xsoft for both labels. A null sHotelId
                // fails at ToString and is caught below.
                clsFunctions.Set_Schnellzugriff(sHotelId.ToString(), "XsoftS", "Edit", "", "", sUser, "Xsoft", "Xsoft");
            }
            catch (Exception ex)
            {
                // The error is only logged; the caller continues as if the entry had been stored.
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
            }
        }

        //Anzeige
        public Xsoft Get_Xsoft(string sHotelId)
        {
            Functions clsFunctions = new Functions();
            Database.SqlFunctions DB = new Database.SqlFunctions();

            try
            {
                Xsoft Xsoft_Temp = new Xsoft();
                // The list is set before loading so the object passed on to Get_MappingKategorie
                // has a non-null L_K.
                Xsoft_Temp.L_K = new System.Collections.Generic.List<IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping>();

                string sSQL = "select * from SCHNITTSTELLE_XSOFT where HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt_Temp = DB.Get_DataFromDatabase(sSQL);

                //NULL-Values Prüfung
                if (dt_Temp.Rows.Count > 0)
                {
                    // One object receives every matching row in turn, so duplicate hotel rows
                    // leave the last row's values.
                    for (int i = 0; i < dt_Temp.Rows.Count; i++)
                    {
                        // This unboxing cast needs a boxed Guid from Check_NullValues; any other
                        // type throws InvalidCastException.
                        Xsoft_Temp.Id = (System.Guid)clsFunctions.Check_NullValues(dt_Temp.Rows[i]["ID"], "GUID");
                        Xsoft_Temp.sHotelId = clsFunctions.Check_NullValues(dt_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Only True or False, in any case, convert; other text throws
                        // FormatException and reaches the catch.
                        Xsoft_Temp.bAktiv = Convert.ToBoolean(clsFunctions.Check_NullValues(dt_Temp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Xsoft_Temp.sKennwort = clsFunctions.Check_NullValues(dt_Temp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Xsoft_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(clsFunctions.Check_NullValues(dt_Temp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    Xsoft_Temp.Id = System.Guid.Empty;
                    Xsoft_Temp.sHotelId = sHotelId;
                    Xsoft_Temp.bAktiv = false;
                    // Without a stored row, the password is drawn by Get_Zufallskennwort from the
                    // digits 0123456789 and is kept only after a save.
                    Xsoft_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    Xsoft_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                // Get_MappingKategorie must return an Xsoft here, or the cast throws.
                return (Xsoft)clsFunctions.Get_MappingKategorie(Xsoft_Temp, sHotelId);
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                throw;
            }
        }

        //Schreiben in die DB
        public bool InsertOrUpdateData(Xsoft Xsoft_Temp, string sUser)
        {
            Functions clsFunctions = new Functions();
            Database.SqlFunctions DB = new Database.SqlFunctions();

            try
            {
                if (Xsoft_Temp != null)
                {
                    // Insert versus update is chosen by HOTEL_ID alone, not by Xsoft_Temp.Id.
                    DataTable dt_Temp = DB.Get_DataFromDatabase("select * from SCHNITTSTELLE_XSOFT where HOTEL_ID='" + clsFunctions.Check_Eingaben(Xsoft_Temp.sHotelId, true, -1) + "'");
                    if (dt_Temp != null && dt_Temp.Rows.Count > 0)
                    {
                        // The WHERE clause uses ID, so the object must hold the key Get_Xsoft
                        // read; Guid.Empty matches no row. Booleans are written as True or False,
                        // and the timestamp in the current culture's format.
                        string sSql = "update SCHNITTSTELLE_XSOFT set AKTIV='" + Xsoft_Temp.bAktiv.ToString() + "', " +
                            "KENNWORT='" + clsFunctions.Check_Eingaben(Xsoft_Temp.sKennwort, true, -1) + "',  " +
                            "VERFUEGBARKEIT_AUTOMATISCH='" + Xsoft_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                            "GEAENDERT_VON='" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Xsoft_Temp.Id.ToString() + "'";
                        DB.Save_DataToDatabase(sSql, false);
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Xsoft)), Xsoft_Temp, "BEARBEITEN", "Schnittstelle_Xsoft", sUser, Xsoft_Temp.sHotelId, Xsoft_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The fresh Guid is used only in this statement, so the log below receives
                        // the caller's Id unchanged, e.g. Guid.Empty.
                        string sSql = "insert SCHNITTSTELLE_XSOFT (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + System.Guid.NewGuid().ToString() + "', " +
                               "'" + clsFunctions.Check_Eingaben(Xsoft_Temp.sHotelId, true, -1) + "', " +
                               "'" + Xsoft_Temp.bAktiv.ToString() + "', " +
                               "'" + clsFunctions.Check_Eingaben(Xsoft_Temp.sKennwort, true, -1) + "', " +
                               "'" + Xsoft_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                               "'" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                               "'" + DateTime.Now.ToString() + "')";
                        DB.Save_DataToDatabase(sSql, false);
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Xsoft)), Xsoft_Temp, "ERSTELLEN", "Schnittstelle_Xsoft", sUser, Xsoft_Temp.sHotelId, Xsoft_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and end in false instead of being rethrown, unlike
                // Get_Xsoft.
                clsFunctions.Write_ProtokollFehler(Xsoft_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
            }

            // Also returned when Xsoft_Temp is null, since the whole body is then skipped.
            return false;
        }
    }
}

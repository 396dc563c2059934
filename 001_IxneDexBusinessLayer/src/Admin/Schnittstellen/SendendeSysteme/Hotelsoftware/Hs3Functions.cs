/*
 * Loads and saves one hotel's row in table SCHNITTSTELLE_HS3 and records a quick-access entry.
 * Get_Hs3 reads the row by hotel id or builds defaults, then passes the object through
 * Get_MappingKategorie. InsertOrUpdateData looks for the hotel's row again, then either updates it
 * by Id or inserts a new one, and logs the saved object as XML. Each method builds its own helper
 * objects, so nothing is kept between calls.
 */
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class Hs3Functions
    {
        //Schnellzugriff
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions clsFunctions = new Functions();

            try
            {
                // Stores the entry under key Hs3S with action Edit and HS/3 as both labels. A null
                // sHotelId throws at ToString inside the try.
                clsFunctions.Set_Schnellzugriff(sHotelId.ToString(), "Hs3S", "Edit", "", "", sUser, "HS/3", "HS/3");
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
            }
        }

        //Anzeige
        public Hs3 Get_Hs3(string sHotelId)
        {
            Functions clsFunctions = new Functions();
            Database.SqlFunctions DB = new Database.SqlFunctions();

            try
            {
                Hs3 Hs3_Temp = new Hs3();
                Hs3_Temp.L_K = new System.Collections.Generic.List<IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping>();

                string sSQL = "select * from SCHNITTSTELLE_HS3 where HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt_Temp = DB.Get_DataFromDatabase(sSQL);

                //NULL-Values Prüfung
                if (dt_Temp.Rows.Count > 0)
                {
                    // If several rows share the hotel id, each pass overwrites the same object, so
                    // the last row returned wins. For example, with two rows the object holds the
                    // second row's values.
                    for (int i = 0; i < dt_Temp.Rows.Count; i++)
                    {
                        // The cast unboxes, so Check_NullValues must hand back a boxed Guid here;
                        // anything else throws InvalidCastException into the catch.
                        Hs3_Temp.Id = (System.Guid)clsFunctions.Check_NullValues(dt_Temp.Rows[i]["ID"], "GUID");
                        Hs3_Temp.sHotelId = clsFunctions.Check_NullValues(dt_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Convert.ToBoolean on a string accepts only True or False in any case;
                        // other text throws FormatException.
                        Hs3_Temp.bAktiv = Convert.ToBoolean(clsFunctions.Check_NullValues(dt_Temp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Hs3_Temp.sKennwort = clsFunctions.Check_NullValues(dt_Temp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Hs3_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(clsFunctions.Check_NullValues(dt_Temp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    Hs3_Temp.Id = System.Guid.Empty;
                    Hs3_Temp.sHotelId = sHotelId;
                    Hs3_Temp.bAktiv = false;
                    // With no stored row, the password comes from Get_Zufallskennwort with the
                    // digit set 0123456789. It is kept only once InsertOrUpdateData saves it.
                    Hs3_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    Hs3_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                // The cast back to Hs3 requires Get_MappingKategorie to return an Hs3; its result
                // is what the caller receives.
                return (Hs3)clsFunctions.Get_MappingKategorie(Hs3_Temp, sHotelId);
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                // After logging, the exception is rethrown so the caller still sees the failure.
                throw;
            }
        }

        //Schreiben in die DB
        public bool InsertOrUpdateData(Hs3 Hs3_Temp, string sUser)
        {
            Functions clsFunctions = new Functions();
            Database.SqlFunctions DB = new Database.SqlFunctions();

            try
            {
                if (Hs3_Temp != null)
                {
                    // Whether to insert or update depends only on whether a row with this HOTEL_ID
                    // exists, not on Hs3_Temp.Id.
                    DataTable dt_Temp = DB.Get_DataFromDatabase("select * from SCHNITTSTELLE_HS3 where HOTEL_ID='" + clsFunctions.Check_Eingaben(Hs3_Temp.sHotelId, true, -1) + "'");
                    if (dt_Temp != null && dt_Temp.Rows.Count > 0)
                    {
                        // The update picks its row by ID, so the object must carry the Id that
                        // Get_Hs3 read; with Guid.Empty no row matches. Booleans go in as True or
                        // False, and the timestamp uses the current culture's format.
                        string sSql = "update SCHNITTSTELLE_HS3 set AKTIV='" + Hs3_Temp.bAktiv.ToString() + "', " +
                            "KENNWORT='" + clsFunctions.Check_Eingaben(Hs3_Temp.sKennwort, true, -1) + "',  " +
                            "VERFUEGBARKEIT_AUTOMATISCH='" + Hs3_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                            "GEAENDERT_VON='" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Hs3_Temp.Id.ToString() + "'";
                        DB.Save_DataToDatabase(sSql, false);
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hs3)), Hs3_Temp, "BEARBEITEN", "Schnittstelle_Hs3", sUser, Hs3_Temp.sHotelId, Hs3_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new Guid exists only in this statement, so Hs3_Temp.Id stays as
                        // passed in. The ERSTELLEN log entry below therefore records that value,
                        // e.g. Guid.Empty for defaults from Get_Hs3.
                        string sSql = "insert SCHNITTSTELLE_HS3 (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + System.Guid.NewGuid().ToString() + "', " +
                               "'" + clsFunctions.Check_Eingaben(Hs3_Temp.sHotelId, true, -1) + "', " +
                               "'" + Hs3_Temp.bAktiv.ToString() + "', " +
                               "'" + clsFunctions.Check_Eingaben(Hs3_Temp.sKennwort, true, -1) + "', " +
                               "'" + Hs3_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                               "'" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                               "'" + DateTime.Now.ToString() + "')";
                        DB.Save_DataToDatabase(sSql, false);
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hs3)), Hs3_Temp, "ERSTELLEN", "Schnittstelle_Hs3", sUser, Hs3_Temp.sHotelId, Hs3_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as false rather than rethrown.
                clsFunctions.Write_ProtokollFehler(Hs3_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
            }

            return false;
        }
    }
}

/*
 * Reads and writes the settings row of one hotel in table SCHNITTSTELLE_VELOX and records a
 * quick-access entry for it. Get_Velox fills a Velox object from the row or from defaults and
 * passes it through Get_MappingKategorie. InsertOrUpdateData checks for the hotel's row, then
 * updates it by Id or inserts a new one, and writes the object as XML to the data log. Each call
 * creates fresh helper objects, so the class holds no state.
 */
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class VeloxFunctions
    {
        //Schnellzugriff
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions clsFunctions = new Functions();

            try
            {
                // Uses key VeloxS, action Edit and Velox for both label arguments. A null sHotelId
                // throws at ToString and lands in the catch.
                clsFunctions.Set_Schnellzugriff(sHotelId.ToString(), "VeloxS", "Edit", "", "", sUser, "Velox", "Velox");
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the caller gets no sign that the entry was
                // not stored.
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
            }
        }

        //Anzeige
        public Velox Get_Velox(string sHotelId)
        {
            Functions clsFunctions = new Functions();
            Database.SqlFunctions DB = new Database.SqlFunctions();

            try
            {
                Velox Velox_Temp = new Velox();
                Velox_Temp.L_K = new System.Collections.Generic.List<IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping>();

                // Only HOTEL_ID is matched; the value is first passed through Check_Eingaben.
                string sSQL = "select * from SCHNITTSTELLE_VELOX where HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt_Temp = DB.Get_DataFromDatabase(sSQL);

                //NULL-Values Prüfung
                if (dt_Temp.Rows.Count > 0)
                {
                    // Every matching row is written into the same object, so with more than one
                    // row only the last one's values remain.
                    for (int i = 0; i < dt_Temp.Rows.Count; i++)
                    {
                        // This unboxing cast throws InvalidCastException unless Check_NullValues
                        // returns a boxed Guid.
                        Velox_Temp.Id = (System.Guid)clsFunctions.Check_NullValues(dt_Temp.Rows[i]["ID"], "GUID");
                        Velox_Temp.sHotelId = clsFunctions.Check_NullValues(dt_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Convert.ToBoolean on a string accepts True or False regardless of case
                        // and throws FormatException on any other text.
                        Velox_Temp.bAktiv = Convert.ToBoolean(clsFunctions.Check_NullValues(dt_Temp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Velox_Temp.sKennwort = clsFunctions.Check_NullValues(dt_Temp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Velox_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(clsFunctions.Check_NullValues(dt_Temp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // No row exists yet, so Guid.Empty stands in for the key; InsertOrUpdateData
                    // takes its insert branch while the hotel still has no row.
                    Velox_Temp.Id = System.Guid.Empty;
                    Velox_Temp.sHotelId = sHotelId;
                    Velox_Temp.bAktiv = false;
                    // The default password comes from Get_Zufallskennwort with the digits
                    // 0123456789 as character set.
                    Velox_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    Velox_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                return (Velox)clsFunctions.Get_MappingKategorie(Velox_Temp, sHotelId);
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                // Rethrown after logging so the failure reaches the caller.
                throw;
            }
        }

        //Schreiben in die DB
        public bool InsertOrUpdateData(Velox Velox_Temp, string sUser)
        {
            Functions clsFunctions = new Functions();
            Database.SqlFunctions DB = new Database.SqlFunctions();

            try
            {
                if (Velox_Temp != null)
                {
                    // The hotel id decides between update and insert; Velox_Temp.Id plays no part
                    // in this choice.
                    DataTable dt_Temp = DB.Get_DataFromDatabase("select * from SCHNITTSTELLE_VELOX where HOTEL_ID='" + clsFunctions.Check_Eingaben(Velox_Temp.sHotelId, true, -1) + "'");
                    if (dt_Temp != null && dt_Temp.Rows.Count > 0)
                    {
                        // Rows are matched by ID here, so the object needs the Id read by
                        // Get_Velox; Guid.Empty updates nothing. Booleans are stored as True or
                        // False, and the date in the current culture's format.
                        string sSql = "update SCHNITTSTELLE_VELOX set AKTIV='" + Velox_Temp.bAktiv.ToString() + "', " +
                            "KENNWORT='" + clsFunctions.Check_Eingaben(Velox_Temp.sKennwort, true, -1) + "',  " +
                            "VERFUEGBARKEIT_AUTOMATISCH='" + Velox_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                            "GEAENDERT_VON='" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Velox_Temp.Id.ToString() + "'";
                        DB.Save_DataToDatabase(sSql, false);
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Velox)), Velox_Temp, "BEARBEITEN", "Schnittstelle_Velox", sUser, Velox_Temp.sHotelId, Velox_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The Guid made here is not written back to Velox_Temp, so the ERSTELLEN
                        // log below records the Id the caller passed, e.g. Guid.Empty.
                        string sSql = "insert SCHNITTSTELLE_VELOX (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + System.Guid.NewGuid().ToString() + "', " +
                               "'" + clsFunctions.Check_Eingaben(Velox_Temp.sHotelId, true, -1) + "', " +
                               "'" + Velox_Temp.bAktiv.ToString() + "', " +
                               "'" + clsFunctions.Check_Eingaben(Velox_Temp.sKennwort, true, -1) + "', " +
                               "'" + Velox_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                               "'" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                               "'" + DateTime.Now.ToString() + "')";
                        DB.Save_DataToDatabase(sSql, false);
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Velox)), Velox_Temp, "ERSTELLEN", "Schnittstelle_Velox", sUser, Velox_Temp.sHotelId, Velox_Temp.Id.ToString(), "");
                    }

                    // true is returned only when the statement and the log write both finished
                    // without an exception.
                    return true;
                }
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(Velox_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
            }

            // Reached for a null argument or after a logged error.
            return false;
        }
    }
}

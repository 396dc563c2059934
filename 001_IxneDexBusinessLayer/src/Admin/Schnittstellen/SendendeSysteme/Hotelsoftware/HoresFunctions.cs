/*
 * Loads and stores a hotel's row in SCHNITTSTELLE_HORES through Hores objects. Get_Hores copies
 * the matching row into a Hores, or fills unsaved defaults with a random numeric password, and
 * then runs Get_MappingKategorie on it. InsertOrUpdateData checks for an existing row by hotel id,
 * updates by Id or inserts under a new Guid, and logs the object. Failures go to
 * Write_ProtokollFehler; Get_Hores rethrows them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class HoresFunctions
    {
        /// <summary>
        /// Forwards fixed identifiers to Set_Schnellzugriff; an exception is logged and not
        /// rethrown.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            var f = new Functions();

            try
            {
                f.Set_Schnellzugriff(sHotelId, "HoresS", "Edit", "", "", sUser, "Hores", "Hores");
            }
            catch (Exception ex)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message,
                    ex.StackTrace);
            }
        }

        public Hores Get_Hores(string sHotelId)
        {
            var f = new Functions();
            var setdata = new SqlFunctions();
            try
            {
                // L_K is created before the query, so it exists on both branches.
                var hores = new Hores { L_K = new List<Mapping>() };

                // The hotel id is passed through Check_Eingaben before concatenation into the SQL
                // text.
                var s = "select * from SCHNITTSTELLE_HORES where HOTEL_ID='" + f.Check_Eingaben(sHotelId, true) + "'";
                var dT = setdata.Get_DataFromDatabase(s);
                if (dT.Rows.Count > 0)
                {
                    // Later rows overwrite earlier ones; with duplicates the last row is returned.
                    for (var i = 0; i < dT.Rows.Count; i++)
                    {
                        hores.Id = (Guid) f.Check_NullValues(dT.Rows[i]["ID"], "GUID");
                        hores.sHotelId = f.Check_NullValues(dT.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        hores.bAktiv = Convert.ToBoolean(f.Check_NullValues(dT.Rows[i]["AKTIV"], "BOOL").ToString());
                        hores.sKennwort =
                            f.Check_NullValues(dT.Rows[i]["KENNWORT"], "STRING").ToString();
                        hores.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(f
                            .Check_NullValues(dT.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL")
                            .ToString());
                    }
                }
                else
                {
                    // Defaults stay in memory until InsertOrUpdateData saves them.
                    hores.Id = Guid.Empty;
                    hores.sHotelId = sHotelId;
                    hores.bAktiv = false;
                    // Unlike a hex set, this password uses only the digits 0-9.
                    hores.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    hores.bVerfuegbarkeitAutomatisch = false;
                }

                // Applied on both branches; the result replaces the local.
                hores = f.Get_MappingKategorie(hores, sHotelId);

                return hores;
            }
            catch (Exception ex)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message,
                    ex.StackTrace);
                // The exception is logged and then rethrown.
                throw;
            }
        }

        /// <summary>
        /// Returns false on a null argument or a logged exception, otherwise true.
        /// </summary>
        public bool InsertOrUpdateData(Hores Hores_Temp, string sUser)
        {
            var f = new Functions();
            var sqlFunc = new SqlFunctions();

            try
            {
                if (Hores_Temp == null) return false;
                var strXml = "select * from SCHNITTSTELLE_HORES where HOTEL_ID='" + f.Check_Eingaben(Hores_Temp.sHotelId, true) + "'";
                var dT = sqlFunc.Get_DataFromDatabase(strXml);
                // Existence is tested by hotel id, but the update filters on ID, so Hores_Temp.Id
                // must be the id from Get_Hores; Guid.Empty matches no row.
                if (dT != null && dT.Rows.Count > 0)
                {
                    // Booleans are written as True or False text and the timestamp in the current
                    // culture's format.
                    strXml = "update SCHNITTSTELLE_HORES set AKTIV='" + Hores_Temp.bAktiv +
                             "', KENNWORT='" + f.Check_Eingaben(Hores_Temp.sKennwort, true) +
                             "', VERFUEGBARKEIT_AUTOMATISCH='" + Hores_Temp.bVerfuegbarkeitAutomatisch +
                             "', GEAENDERT_VON='" + f.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" +
                             DateTime.Now + "' where ID='" + Hores_Temp.Id + "'";
                    sqlFunc.Save_DataToDatabase(strXml);

                    f.Write_ProtokollDaten(new XmlSerializer(typeof(Hores)), Hores_Temp, "BEARBEITEN",
                        "Schnittstelle_Hores", sUser, Hores_Temp.sHotelId, Hores_Temp.Id.ToString(), "");
                }
                else
                {
                    // The new Guid is not stored back into Hores_Temp.Id, so the log call below
                    // uses the object's previous Id.
                    strXml = "insert SCHNITTSTELLE_HORES (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                             Guid.NewGuid() + "', '" + f.Check_Eingaben(Hores_Temp.sHotelId, true) + "', '" +
                             Hores_Temp.bAktiv + "', '" + f.Check_Eingaben(Hores_Temp.sKennwort, true) + "', '" +
                             Hores_Temp.bVerfuegbarkeitAutomatisch +
                             "', '" + f.Check_Eingaben(sUser, true) + "', '" +
                             DateTime.Now + "')";
                    sqlFunc.Save_DataToDatabase(strXml);

                    f.Write_ProtokollDaten(new XmlSerializer(typeof(Hores)), Hores_Temp, "ERSTELLEN",
                        "Schnittstelle_Hores",
                        sUser, Hores_Temp.sHotelId, Hores_Temp.Id.ToString(), "");
                }
                return true;
            }
            catch (Exception ex)
            {
                // Hores_Temp cannot be null here, since that case returned before any throwing
                // call.
                f.Write_ProtokollFehler(Hores_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message,
                    ex.StackTrace);
            }

            return false;
        }
    }
}

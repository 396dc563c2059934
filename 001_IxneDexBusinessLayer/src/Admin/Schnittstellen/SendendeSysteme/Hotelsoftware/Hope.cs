/*
 * Reads and writes a single hotel's settings row in SCHNITTSTELLE_HOPE. Get_Hope returns the
 * stored row, or unsaved defaults with a random password when none exists, after enriching it
 * through Get_MappingKategorie. InsertOrUpdateData queries by hotel id to decide between an update
 * keyed on Id and an insert with a new Guid, then records the object in the change log. Errors are
 * logged with Write_ProtokollFehler; Get_Hope rethrows, the others do not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    /// <summary>
    /// A record with Id Guid.Empty came from the default branch of Get_Hope and has no table row
    /// yet.
    /// </summary>
    public class Hope : MappingListen
    {
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Beschriftung))]
        public string sKennwort { get; set; }

        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }

    public class HopeFunctions
    {
        /// <summary>
        /// Calls Set_Schnellzugriff with fixed values; exceptions are only logged, never surfaced.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            var f = new Functions();

            try
            {
                f.Set_Schnellzugriff(sHotelId, "HopeS", "Edit", "", "", sUser, "Hope", "Hope");
            }
            catch (Exception ex)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message,
                    ex.StackTrace);
            }
        }

        public Hope Get_Hope(string sHotelId)
        {
            var f = new Functions();
            var setdata = new SqlFunctions();
            try
            {
                // Initialising L_K up front guarantees a non-null list whichever branch runs.
                var hope = new Hope { L_K = new List<Mapping>() };

                // Check_Eingaben is applied to the hotel id before it is placed between the single
                // quotes.
                var s = "select * from SCHNITTSTELLE_HOPE where HOTEL_ID='" + f.Check_Eingaben(sHotelId, true) + "'";
                var dT = setdata.Get_DataFromDatabase(s);
                if (dT.Rows.Count > 0)
                {
                    // The loop assigns the same properties on every pass, so with several matching
                    // rows only the last row's values remain.
                    for (var i = 0; i < dT.Rows.Count; i++)
                    {
                        hope.Id = (Guid) f.Check_NullValues(dT.Rows[i]["ID"], "GUID");
                        hope.sHotelId = f.Check_NullValues(dT.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        hope.bAktiv = Convert.ToBoolean(f.Check_NullValues(dT.Rows[i]["AKTIV"], "BOOL").ToString());
                        hope.sKennwort =
                            f.Check_NullValues(dT.Rows[i]["KENNWORT"], "STRING").ToString();
                        hope.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(f
                            .Check_NullValues(dT.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL")
                            .ToString());
                    }
                }
                else
                {
                    // Nothing is written to the table here; the defaults persist only if the
                    // caller later saves this object.
                    hope.Id = Guid.Empty;
                    hope.sHotelId = sHotelId;
                    hope.bAktiv = false;
                    // Password characters come from 0-9 and A-F.
                    hope.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    hope.bVerfuegbarkeitAutomatisch = false;
                }

                // Mapping categories are attached on both the found and default paths.
                hope = f.Get_MappingKategorie(hope, sHotelId);

                return hope;
            }
            catch (Exception ex)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message,
                    ex.StackTrace);
                // Logged first, then rethrown so the caller sees the failure.
                throw;
            }
        }

        /// <summary>
        /// False means either a null argument or a caught and logged exception; true means the SQL
        /// and log calls completed.
        /// </summary>
        public bool InsertOrUpdateData(Hope Hope_Temp, string sUser)
        {
            var f = new Functions();
            var sqlFunc = new SqlFunctions();

            try
            {
                if (Hope_Temp == null) return false;
                var strXml = "select * from SCHNITTSTELLE_HOPE where HOTEL_ID='" + f.Check_Eingaben(Hope_Temp.sHotelId, true) + "'";
                var dT = sqlFunc.Get_DataFromDatabase(strXml);
                // The row lookup uses hotel id while the update filters on ID, so Hope_Temp.Id
                // must carry the id read by Get_Hope; Guid.Empty updates nothing.
                if (dT != null && dT.Rows.Count > 0)
                {
                    // bool values become True or False text, and DateTime.Now is rendered in the
                    // current culture.
                    strXml = "update SCHNITTSTELLE_HOPE set AKTIV='" + Hope_Temp.bAktiv +
                             "', KENNWORT='" + f.Check_Eingaben(Hope_Temp.sKennwort, true) +
                             "', VERFUEGBARKEIT_AUTOMATISCH='" + Hope_Temp.bVerfuegbarkeitAutomatisch +
                             "', GEAENDERT_VON='" + f.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" +
                             DateTime.Now + "' where ID='" + Hope_Temp.Id + "'";
                    sqlFunc.Save_DataToDatabase(strXml);

                    f.Write_ProtokollDaten(new XmlSerializer(typeof(Hope)), Hope_Temp, "BEARBEITEN",
                        "Schnittstelle_Hope", sUser, Hope_Temp.sHotelId, Hope_Temp.Id.ToString(), "");
                }
                else
                {
                    // The row gets a new Guid that is not copied back into Hope_Temp.Id, so the
                    // log call below still passes the object's previous Id.
                    strXml = "insert SCHNITTSTELLE_HOPE (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                             Guid.NewGuid() + "', '" + f.Check_Eingaben(Hope_Temp.sHotelId, true) + "', '" +
                             Hope_Temp.bAktiv + "', '" + f.Check_Eingaben(Hope_Temp.sKennwort, true) + "', '" +
                             Hope_Temp.bVerfuegbarkeitAutomatisch +
                             "', '" + f.Check_Eingaben(sUser, true) + "', '" +
                             DateTime.Now + "')";
                    sqlFunc.Save_DataToDatabase(strXml);

                    f.Write_ProtokollDaten(new XmlSerializer(typeof(Hope)), Hope_Temp, "ERSTELLEN",
                        "Schnittstelle_Hope",
                        sUser, Hope_Temp.sHotelId, Hope_Temp.Id.ToString(), "");
                }
                return true;
            }
            catch (Exception ex)
            {
                // Safe to dereference here: the null argument returned before anything could
                // throw.
                f.Write_ProtokollFehler(Hope_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message,
                    ex.StackTrace);
            }

            return false;
        }
    }
}

/*
 * Loads and saves one hotel's settings for this interface in table SCHNITTSTELLE_HOGASYS.
 * Get_Hogasys reads the row matching the hotel id, or builds unsaved defaults with a random hex
 * password, then passes the object through Get_MappingKategorie. InsertOrUpdateData looks the
 * hotel's row up again to choose update or insert, then writes a change log entry. All three
 * methods log failures via Write_ProtokollFehler; only Get_Hogasys rethrows.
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
    /// Id is Guid.Empty when Get_Hogasys found no row, and the insert path does not write the new
    /// id back into it.
    /// </summary>
    public class Hogasys : MappingListen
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

    public class HogasysFunctions
    {
        /// <summary>
        /// Passes fixed identifiers to Set_Schnellzugriff; any exception is logged and swallowed,
        /// so callers cannot tell whether it succeeded.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            var f = new Functions();

            try
            {
                f.Set_Schnellzugriff(sHotelId, "HogasysS", "Edit", "", "", sUser, "Hogasys", "Hogasys");
            }
            catch (Exception ex)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message,
                    ex.StackTrace);
            }
        }

        public Hogasys Get_Hogasys(string sHotelId)
        {
            var f = new Functions();
            var setdata = new SqlFunctions();
            try
            {
                // L_K is set to an empty list before either branch, so it is never null when
                // Get_MappingKategorie receives the object.
                var hogasys = new Hogasys { L_K = new List<Mapping>() };

                // The hotel id goes through Check_Eingaben before being spliced into the quoted
                // SQL literal.
                var s = "select * from SCHNITTSTELLE_HOGASYS where HOTEL_ID='" + f.Check_Eingaben(sHotelId, true) + "'";
                var dT = setdata.Get_DataFromDatabase(s);
                if (dT.Rows.Count > 0)
                {
                    // Each row overwrites the same fields, so if several rows match, the last one
                    // returned wins.
                    for (var i = 0; i < dT.Rows.Count; i++)
                    {
                        hogasys.Id = (Guid) f.Check_NullValues(dT.Rows[i]["ID"], "GUID");
                        hogasys.sHotelId = f.Check_NullValues(dT.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        hogasys.bAktiv = Convert.ToBoolean(f.Check_NullValues(dT.Rows[i]["AKTIV"], "BOOL").ToString());
                        hogasys.sKennwort =
                            f.Check_NullValues(dT.Rows[i]["KENNWORT"], "STRING").ToString();
                        hogasys.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(f
                            .Check_NullValues(dT.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL")
                            .ToString());
                    }
                }
                else
                {
                    // Defaults are not saved here; they reach the table only when
                    // InsertOrUpdateData is later called with this object.
                    hogasys.Id = Guid.Empty;
                    hogasys.sHotelId = sHotelId;
                    hogasys.bAktiv = false;
                    // The generated password draws from the characters 0-9 and A-F.
                    hogasys.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    hogasys.bVerfuegbarkeitAutomatisch = false;
                }

                // Runs on both branches and replaces the local with its return value.
                hogasys = f.Get_MappingKategorie(hogasys, sHotelId);

                return hogasys;
            }
            catch (Exception ex)
            {
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message,
                    ex.StackTrace);
                // Unlike the other two methods, failures here are logged and then rethrown.
                throw;
            }
        }

        /// <summary>
        /// Returns false for a null argument or after a logged exception, true once the SQL
        /// statement and the log entry have both run.
        /// </summary>
        public bool InsertOrUpdateData(Hogasys Hogasys_Temp, string sUser)
        {
            var f = new Functions();
            var sqlFunc = new SqlFunctions();

            try
            {
                if (Hogasys_Temp == null) return false;
                var strXml = "select * from SCHNITTSTELLE_HOGASYS where HOTEL_ID='" + f.Check_Eingaben(Hogasys_Temp.sHotelId, true) + "'";
                var dT = sqlFunc.Get_DataFromDatabase(strXml);
                // Existence is decided by hotel id, but the update targets ID, so Id must be the
                // row id from Get_Hogasys; with Guid.Empty the update matches no row.
                if (dT != null && dT.Rows.Count > 0)
                {
                    // Booleans concatenate as True or False and DateTime.Now is formatted with the
                    // current culture, so the columns must accept those strings.
                    strXml = "update SCHNITTSTELLE_HOGASYS set AKTIV='" + Hogasys_Temp.bAktiv +
                             "', KENNWORT='" + f.Check_Eingaben(Hogasys_Temp.sKennwort, true) +
                             "', VERFUEGBARKEIT_AUTOMATISCH='" + Hogasys_Temp.bVerfuegbarkeitAutomatisch +
                             "', GEAENDERT_VON='" + f.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" +
                             DateTime.Now + "' where ID='" + Hogasys_Temp.Id + "'";
                    sqlFunc.Save_DataToDatabase(strXml);

                    f.Write_ProtokollDaten(new XmlSerializer(typeof(Hogasys)), Hogasys_Temp, "BEARBEITEN",
                        "Schnittstelle_Hogasys", sUser, Hogasys_Temp.sHotelId, Hogasys_Temp.Id.ToString(), "");
                }
                else
                {
                    // A fresh Guid becomes the row id; Hogasys_Temp.Id is left unchanged, so the
                    // log entry below records the object's existing Id.
                    strXml = "insert SCHNITTSTELLE_HOGASYS (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                             Guid.NewGuid() + "', '" + f.Check_Eingaben(Hogasys_Temp.sHotelId, true) + "', '" +
                             Hogasys_Temp.bAktiv + "', '" + f.Check_Eingaben(Hogasys_Temp.sKennwort, true) + "', '" +
                             Hogasys_Temp.bVerfuegbarkeitAutomatisch +
                             "', '" + f.Check_Eingaben(sUser, true) + "', '" +
                             DateTime.Now + "')";
                    sqlFunc.Save_DataToDatabase(strXml);

                    f.Write_ProtokollDaten(new XmlSerializer(typeof(Hogasys)), Hogasys_Temp, "ERSTELLEN",
                        "Schnittstelle_Hogasys",
                        sUser, Hogasys_Temp.sHotelId, Hogasys_Temp.Id.ToString(), "");
                }
                return true;
            }
            catch (Exception ex)
            {
                // Hogasys_Temp is non-null here because the null case returned before any
                // statement that can throw.
                f.Write_ProtokollFehler(Hogasys_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name, ex.Message,
                    ex.StackTrace);
            }

            return false;
        }
    }
}

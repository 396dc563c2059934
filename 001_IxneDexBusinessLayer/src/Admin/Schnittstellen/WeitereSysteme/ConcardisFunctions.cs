/*
 * Reads and writes one per-hotel settings record in the SCHNITTSTELLE_CONCARDIS table and
 * registers a quick-access entry for it. Get_Concardis loads the row for a hotel into a Concardis
 * object, or builds an inactive default when there is no row. InsertOrUpdateData takes such an
 * object back, looks the hotel up again and either updates the existing row or inserts a new one.
 * After each write it logs the XML-serialized object under the action label "BEARBEITEN" or
 * "ERSTELLEN". Errors go to Write_ProtokollFehler; Save_Schnellzugriff swallows them, the other
 * two methods rethrow.
 */
using System;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme
{
    public class ConcardisFunctions
    {

        public ConcardisFunctions()
        {
        }



        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions myFunctions = new Functions();

            try
            {
                // The fixed "Concardis" and "Edit" arguments tie this entry to the Concardis
                // settings page; only the hotel and user vary.
                myFunctions.Set_Schnellzugriff(sHotelId, "Concardis", "Edit", "", "", sUser, "Concardis", "Concardis");
            }
            catch (Exception ex)
            {
                // No rethrow here, so a failed quick-access save is logged and the caller carries
                // on as if it succeeded.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
            }
        }



        /// <summary>
        /// Never returns null on success: a missing row gives Id = Guid.Empty with both flags false
        /// and empty strings. Callers can still call InsertOrUpdateData with that object, which
        /// then takes the insert path.
        /// </summary>
        public Concardis Get_Concardis(string sHotelId)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySqlFunctions = new SqlFunctions();

            try
            {
                Concardis Concardis = new Concardis();

                // The hotel id passes through Check_Eingaben before it is concatenated into the
                // SQL text.
                string strSql = "select * from SCHNITTSTELLE_CONCARDIS where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId) + "'";

                DataTable dt = mySqlFunctions.Get_DataFromDatabase(strSql);
                if (dt.Rows.Count > 0)
                {
                    // Each row overwrites the same object, so if a hotel had two rows the last one
                    // read would be returned.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Concardis.Id = (Guid)myFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Concardis.sHotelId = myFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Concardis.bAktiv = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        Concardis.bZahlungPflicht = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                        Concardis.sMerchantId = myFunctions.Check_NullValues(dt.Rows[i]["MERCHANTID"], "STRING").ToString();
                        Concardis.sApiKey = myFunctions.Check_NullValues(dt.Rows[i]["APIKEY"], "STRING").ToString();
                    }
                }
                else
                {
                    // The requested hotel id is kept even without a row, so a later save of this
                    // default inserts under the right hotel.
                    Concardis.Id = Guid.Empty;
                    Concardis.sHotelId = sHotelId;
                    Concardis.bAktiv = false;
                    Concardis.bZahlungPflicht = false;
                    Concardis.sMerchantId = "";
                    Concardis.sApiKey = "";
                }
                return Concardis;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                // The error is logged first and then rethrown, so the caller still sees the
                // failure.
                throw;
            }
        }



        /// <summary>
        /// Upsert keyed by hotel: the existence check uses sHotelId, but the update matches on Id.
        /// The passed Id must therefore be the stored row's Id, as returned by Get_Concardis, or
        /// the update changes no row. A null argument does nothing.
        /// </summary>
        public void InsertOrUpdateData(Concardis Concardis_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySqlFunctions = new SqlFunctions();

            try
            {
                if (Concardis_Temp != null)
                {
                    DataTable dt = mySqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_CONCARDIS where HOTEL_ID='" + myFunctions.Check_Eingaben(Concardis_Temp.sHotelId) + "'");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // bool.ToString() writes the literal "True" or "False" into the column.
                        string strSql = "update SCHNITTSTELLE_CONCARDIS set AKTIV='" + Concardis_Temp.bAktiv.ToString() + "'";
                        strSql += ", ZAHLUNG_PFLICHT='" + Concardis_Temp.bZahlungPflicht.ToString() + "'";
                        strSql += ", MERCHANTID='" + myFunctions.Check_Eingaben(Concardis_Temp.sMerchantId).Trim() + "'";
                        strSql += ", APIKEY='" + myFunctions.Check_Eingaben(Concardis_Temp.sApiKey).Trim() + "'";
                        strSql += ", GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser) + "'";
                        // DateTime.Now.ToString() formats the timestamp in the current culture, so
                        // the stored text follows the server's locale.
                        strSql += ", GEAENDERT_DATUM='" + DateTime.Now.ToString() + "'";
                        strSql += " where ID='" + Concardis_Temp.Id.ToString() + "'";

                        mySqlFunctions.Save_DataToDatabase(strSql, false);
                        myFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Concardis)), Concardis_Temp, "BEARBEITEN", "Schnittstelle_Concardis", sUser, Concardis_Temp.sHotelId, Concardis_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new Guid is set on the caller's object before the insert, so after
                        // the call the object carries the new row's Id. The protocol entry below
                        // logs that same Id.
                        Concardis_Temp.Id = Guid.NewGuid();
                        string strSql = "insert SCHNITTSTELLE_CONCARDIS";
                        strSql += " (ID, HOTEL_ID, AKTIV, ZAHLUNG_PFLICHT, MERCHANTID, APIKEY, GEAENDERT_VON, GEAENDERT_DATUM)";

                        strSql += " values ('" + Concardis_Temp.Id.ToString() + "'";
                        strSql += ", '" + myFunctions.Check_Eingaben(Concardis_Temp.sHotelId) + "'";
                        strSql += ", '" + Concardis_Temp.bAktiv.ToString() + "'";
                        strSql += ", '" + Concardis_Temp.bZahlungPflicht.ToString() + "'";
                        strSql += ", '" + myFunctions.Check_Eingaben(Concardis_Temp.sMerchantId).Trim() + "'";
                        strSql += ", '" + myFunctions.Check_Eingaben(Concardis_Temp.sApiKey).Trim() + "'";
                        strSql += ", '" + myFunctions.Check_Eingaben(sUser) + "'";
                        strSql += ", '" + DateTime.Now.ToString() + "')";

                        mySqlFunctions.Save_DataToDatabase(strSql, false);
                        // Logged only after Save_DataToDatabase returns; if the save throws, the
                        // catch logs the error and no protocol entry is written.
                        myFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Concardis)), Concardis_Temp, "ERSTELLEN", "Schnittstelle_Concardis", sUser, Concardis_Temp.sHotelId, Concardis_Temp.Id.ToString(), "");
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Concardis_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                throw;
            }
        }
    }
}

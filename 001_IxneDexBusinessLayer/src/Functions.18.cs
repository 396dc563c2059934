/*
 * Writes each entry of a dynamic object's List_Verfuegbarkeiten into the
 * ZURUECKGEHALTENE_VERFUEGBARKEITEN table. Entries whose Id is Guid.Empty are inserted and the
 * rest are updated by Id. Each statement is built as a string from values passed through
 * Check_Eingaben, then handed to Save_DataToDatabase one row at a time. Any exception is logged
 * through Write_ProtokollFehler and gives a false result.
 */
using System;
using System.Web;
using System.Xml.Serialization;
using System.Web.Configuration;
using System.Transactions;

using IxneDex.Database;
using IxneDex.BusinessLayer;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

using System.Runtime.Serialization.Formatters.Binary;

using System.Web.Mvc;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Klasse_Temp is dynamic, so List_Verfuegbarkeiten, Count, Id, KId and iVerfuegbarkeit are
        /// bound at run time, and a missing member throws into the catch. sBookingAccountId
        /// defaults to empty and is written only on insert.
        /// </summary>
        public bool Save_ZurueckgehalteneVerfuegbarkeiten(dynamic Klasse_Temp, string sHotelId, string sSystem, string sUser, string sBookingAccountId = "")
        {
            try
            {
                SqlFunctions clsSql = new SqlFunctions();

                // A null object or a null list is not an error: nothing is written and the method
                // still returns true.
                if (Klasse_Temp != null)
                {
                    if (Klasse_Temp.List_Verfuegbarkeiten != null)
                    {
                        for (var x = 0; x < Klasse_Temp.List_Verfuegbarkeiten.Count; x++)
                        {
                            // Guid.Empty marks an entry with no stored row. The insert gets a
                            // fresh Guid, which is not written back to the entry.
                            if (Klasse_Temp.List_Verfuegbarkeiten[x].Id == Guid.Empty)
                            {
                                string sSql = "insert ZURUECKGEHALTENE_VERFUEGBARKEITEN (ID, HOTEL_ID, SYSTEM, KATEGORIE_ID, VERFUEGBARKEIT, ACCOUNT_ID, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Guid.NewGuid().ToString() + "', '" + Check_Eingaben(sHotelId, true, -1) + "', '" + Check_Eingaben(sSystem, true, -1) + "', '" + Check_Eingaben(Convert.ToString(Klasse_Temp.List_Verfuegbarkeiten[x].KId), true, -1) + "', '" + Check_Eingaben(Convert.ToString(Klasse_Temp.List_Verfuegbarkeiten[x].iVerfuegbarkeit), true, -1) + "', '" + Check_Eingaben(sBookingAccountId, true, -1) + "', '" + Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";

                                clsSql.Save_DataToDatabase(sSql, false);

                            }
                            else
                            {
                                // Only the count and the changed-by fields are set, so hotel,
                                // system, category and account keep their inserted values, and
                                // sHotelId plays no part in the where clause.
                                string sSql = "update ZURUECKGEHALTENE_VERFUEGBARKEITEN set VERFUEGBARKEIT='" + Check_Eingaben(Convert.ToString(Klasse_Temp.List_Verfuegbarkeiten[x].iVerfuegbarkeit), true, -1) + "', " + "GEAENDERT_VON='" + Check_Eingaben(sUser, true, -1) + "', " + "GEAENDERT_DATUM='" + DateTime.Now + "' " + "where ID='" + Check_Eingaben(Convert.ToString(Klasse_Temp.List_Verfuegbarkeiten[x].Id), true, -1) + "'";

                                clsSql.Save_DataToDatabase(sSql, false);
                            }
                        }
                    }
                }

                return true;

            }
            catch (Exception ex)
            {
                // Statements from earlier loop iterations were already passed to
                // Save_DataToDatabase before the exception.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }  
    }
}

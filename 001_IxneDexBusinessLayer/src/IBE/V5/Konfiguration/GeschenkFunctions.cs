/*
 * Reads a hotel's gift options for the booking engine: the gifts linked to one room category and
 * valid for a stay, and the hotel's gift settings record. Each method creates its own Functions
 * and SqlFunctions helpers and runs one SQL query. It maps each row through Check_NullValues
 * conversions into business objects, so calls share no state and may come in any order. Any
 * exception is written to the error log with the hotel id, method name and stack trace, then
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    public class GeschenkFunctions
    {
        public GeschenkFunctions()
        {
        }

        /// <summary>
        /// Returns the gifts in SORTIERUNG order, because rows are appended in query order. The
        /// list is empty when no gift is linked to the category or none passes the date check.
        /// </summary>
        public List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk.Geschenk> Get_GeschenkeVerfuegbarkeit(string sHotelId, string sSprache, DateTime Anreise, DateTime Abreise, Guid KategorieId)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();
            try
            {
                List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk.Geschenk> L_Geschenk_Temp = new List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk.Geschenk>();

                // The WHERE condition on GESCHENK_KATEGORIE drops rows where the left join found
                // no link, so only gifts tied to KategorieId come back. true.ToString() yields
                // "True", which is the text the AKTIV column is compared with.
                DataTable DataTable_Geschenk = SqlFunctions.Get_DataFromDatabase("select * from GESCHENK left join GESCHENK_KATEGORIE on GESCHENK.ID = GESCHENK_KATEGORIE.GESCHENK_ID where GESCHENK.HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true) + "' and GESCHENK_KATEGORIE.KATEGORIE_ID='" + KategorieId.ToString() + "' and GESCHENK_KATEGORIE.AKTIV='" + true.ToString() + "' order by SORTIERUNG");
                for (int i = 0; i < DataTable_Geschenk.Rows.Count; i++)
                {
                    // A gift is kept when DURCHGEHEND_GUELTIG is set, and the || then skips
                    // Check_Aktiv. Otherwise Check_Aktiv looks in GESCHENK_AKTIV by GESCHENK_ID
                    // against the Anreise to Abreise span.
                    if (Convert.ToBoolean(Functions.Check_NullValues(DataTable_Geschenk.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")) == true || Functions.Check_Aktiv("GESCHENK_AKTIV", "GESCHENK_ID", Functions.Check_NullValues(DataTable_Geschenk.Rows[i]["ID"], "GUID").ToString(), Anreise, Abreise, true) == true)
                    {
                        L_Geschenk_Temp.Add(new IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk.Geschenk
                        {
                            L_Z = new List<Zulassen>(),

                            Id = (Guid)Functions.Check_NullValues(DataTable_Geschenk.Rows[i]["ID"], "GUID"),
                            sHotelId = Functions.Check_NullValues(DataTable_Geschenk.Rows[i]["HOTEL_ID"], "STRING").ToString(),

                            sBezDe = Functions.Get_BezeichnungIbe(DataTable_Geschenk, i, Functions.Check_Eingaben(sSprache, true)),
                            iSortierung = Convert.ToInt32(Functions.Check_NullValues(DataTable_Geschenk.Rows[i]["SORTIERUNG"], "INT")),

                            bDurchgehendGueltig = Convert.ToBoolean(Functions.Check_NullValues(DataTable_Geschenk.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"))
                        });
                    }
                }

                return L_Geschenk_Temp;
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the same exception, so its original stack trace reaches
                // the caller after logging.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        public IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk.GeschenkDaten Get_GeschenkDaten(string sHotelId, string sSprache)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();
            try
            {
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk.GeschenkDaten GeschenkDaten_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.Geschenk.GeschenkDaten();

                DataTable DataTable_GeschenkDaten = SqlFunctions.Get_DataFromDatabase("select * from GESCHENK_DATEN where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true) + "'");

                // On a null or empty result a new, unfilled GeschenkDaten is returned. If several
                // rows match, each iteration overwrites the same object, so the last row's values
                // win.
                if (DataTable_GeschenkDaten != null && DataTable_GeschenkDaten.Rows.Count > 0)
                {
                    for (int i = 0; i < DataTable_GeschenkDaten.Rows.Count; i++)
                    {
                        GeschenkDaten_Temp.Id = (Guid)Functions.Check_NullValues(DataTable_GeschenkDaten.Rows[i]["ID"], "GUID");
                        GeschenkDaten_Temp.sHotelId = Functions.Check_NullValues(DataTable_GeschenkDaten.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        GeschenkDaten_Temp.sBezDe = Functions.Get_BezeichnungIbe(DataTable_GeschenkDaten, i, sSprache);

                        // MEHRFACHAUSWAHL is read as an integer and converted to bool: 0 gives
                        // false, and any other value, such as 1, gives true.
                        GeschenkDaten_Temp.bMehrfachauswahlErlaubt = Convert.ToBoolean(Functions.Check_NullValues(DataTable_GeschenkDaten.Rows[i]["MEHRFACHAUSWAHL"], "INT"));
                    }
                }

                return GeschenkDaten_Temp;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}

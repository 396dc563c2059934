/*
 * Reads the short-holiday access settings of a hotel from SCHNITTSTELLE_KURZURLAUB. It returns
 * either a flat list of all accesses or one access filled with its category mappings, arrangement
 * list and withheld availabilities. Both methods create their own Functions and SqlFunctions
 * helpers, pass the hotel ids through Check_Eingaben before putting them into the SQL text, and
 * read every column through Check_NullValues. On failure they log the error and rethrow it to the
 * caller. Get_Kurzurlaub must read the stored row first, because the mapping lookup is keyed by
 * that row's Id.
 */
using IxneDex.BusinessLayer.Admin.Arrangements;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// Schnittstelle Kurzurlaub: liest die Zugänge eines Hotels (Tabelle SCHNITTSTELLE_KURZURLAUB)
    /// mit Kategorie-Mappings und zurückgehaltenen Verfügbarkeiten, wie bei Kurzmalweg.
    /// </summary>
    public class KurzurlaubFunctions
    {
        public KurzurlaubFunctions()
        {
        }

        /// <summary>
        /// Gibt die Kurzurlaub-Zugänge des Hotels zurück (ohne Mappings)
        /// </summary>
        public List<Kurzurlaub> Get_KurzurlaubListe(string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                List<Kurzurlaub> List_Kurzurlaub = new List<Kurzurlaub>();

                // Rows come back sorted by the Kurzurlaub hotel id, so the list follows that
                // column. A hotel without rows gives an empty list.
                DataTable dtKurzurlaub = objSqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_KURZURLAUB where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by HOTELID_KURZURLAUB");
                for (int i = 0; i < dtKurzurlaub.Rows.Count; i++)
                {
                    // Only the base columns are copied here. L_K, L_A, List_Verfuegbarkeiten and
                    // List_Arrangement stay unset, so a caller that needs mappings must use
                    // Get_Kurzurlaub.
                    List_Kurzurlaub.Add(new Kurzurlaub
                    {
                        Id = (Guid)objFunctions.Check_NullValues(dtKurzurlaub.Rows[i]["ID"], "GUID"),
                        sHotelId = objFunctions.Check_NullValues(dtKurzurlaub.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(dtKurzurlaub.Rows[i]["AKTIV"], "BOOL")),
                        sHotelIdKurzurlaub = objFunctions.Check_NullValues(dtKurzurlaub.Rows[i]["HOTELID_KURZURLAUB"], "STRING").ToString(),
                        bVerfuegbarkeiten = Convert.ToBoolean(objFunctions.Check_NullValues(dtKurzurlaub.Rows[i]["VERFUEGBARKEITEN"], "BOOL")),
                        bReservierungen = Convert.ToBoolean(objFunctions.Check_NullValues(dtKurzurlaub.Rows[i]["RESERVIERUNGEN"], "BOOL"))
                    });
                }

                return List_Kurzurlaub;
            }
            catch (Exception e)
            {
                // The error is logged with the hotel id and then rethrown with a bare throw, which
                // keeps the original stack trace for the caller.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Gibt den Kurzurlaub-Zugang mit Kategorie-Mappings und zurückgehaltenen Verfügbarkeiten
        /// zurück. Ohne gespeicherten Zugang: ein neuer, inaktiver Zugang.
        /// </summary>
        public Kurzurlaub Get_Kurzurlaub(string sHotelId, string sUser, string sHotelIdKurzurlaub)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                // The defaults describe a new access: empty mapping and availability lists, both
                // send switches on, and the hotel's arrangements loaded in every case, so they are
                // present even when no row exists yet.
                Kurzurlaub Kurzurlaub_Temp = new Kurzurlaub
                {
                    sHotelId = sHotelId,
                    L_K = new List<Mapping>(),
                    L_A = new List<Mapping>(),
                    List_Verfuegbarkeiten = new List<Verfuegbarkeit>(),
                    List_Arrangement = new ArrangementDatenFunctions().Get_Arrangementliste(sHotelId),
                    sHotelIdKurzurlaub = "",
                    bVerfuegbarkeiten = true,
                    bReservierungen = true
                };

                // The access is matched on both hotel ids. If several rows match, only the first
                // one is used below.
                DataTable dtKurzurlaub = objSqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_KURZURLAUB where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "' and HOTELID_KURZURLAUB='" + objFunctions.Check_Eingaben(sHotelIdKurzurlaub, true, -1) + "'");
                // With no matching row, the defaults above are returned unchanged, including the
                // empty Kurzurlaub hotel id.
                if (dtKurzurlaub.Rows.Count > 0)
                {
                    Kurzurlaub_Temp.Id = (Guid)objFunctions.Check_NullValues(dtKurzurlaub.Rows[0]["ID"], "GUID");
                    Kurzurlaub_Temp.bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(dtKurzurlaub.Rows[0]["AKTIV"], "BOOL"));
                    Kurzurlaub_Temp.sHotelIdKurzurlaub = objFunctions.Check_NullValues(dtKurzurlaub.Rows[0]["HOTELID_KURZURLAUB"], "STRING").ToString();
                    Kurzurlaub_Temp.bVerfuegbarkeiten = Convert.ToBoolean(objFunctions.Check_NullValues(dtKurzurlaub.Rows[0]["VERFUEGBARKEITEN"], "BOOL"));
                    Kurzurlaub_Temp.bReservierungen = Convert.ToBoolean(objFunctions.Check_NullValues(dtKurzurlaub.Rows[0]["RESERVIERUNGEN"], "BOOL"));

                    MappingFunctions objMappingFunctions = new MappingFunctions();
                    // Mappings are stored under the system name KURZURLAUB and the access Id, so
                    // this lookup depends on the Id that was just read from the row.
                    List<Mapping> List_Mapping = objMappingFunctions.Get_MappingListe(sHotelId, "KURZURLAUB", Kurzurlaub_Temp.Id.ToString());

                    // Both helpers return the object they fill, so the result is reassigned each
                    // time. Category mappings are applied before the withheld availabilities are
                    // added.
                    Kurzurlaub_Temp = objFunctions.Get_MappingKategorie(Kurzurlaub_Temp, List_Mapping, objMappingFunctions, sHotelId, sUser, "KURZURLAUB");
                    Kurzurlaub_Temp = objFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(Kurzurlaub_Temp, sHotelId, "KURZURLAUB", Kurzurlaub_Temp.Id.ToString());
                }

                return Kurzurlaub_Temp;
            }
            catch (Exception e)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
    }
}

/*
 * Loads the extra services a hotel offers for one room category and keeps only those usable for a
 * stay. One query joins each service to its category link. A row then passes if it is flagged as
 * valid throughout, or if Functions.Check_Aktiv finds it active in the EXTRALEISTUNG_AKTIV table
 * between arrival and departure. Passing rows become ExtraleistungDaten objects in SORTIERUNG
 * order, and any failure is logged and rethrown.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    public class ExtraleistungFunctions
    {
        public List<ExtraleistungDaten> Get_ExtraleistungenVerfuegbarkeit(string sHotelId, string sSprache, string sAnreise, string sAbreise, Guid KategorieId, bool bBuchungZimmerpreis)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                List<ExtraleistungDaten> L_L = new List<ExtraleistungDaten>();

                // Boolean filters are compared as text, since bool.ToString() yields "True" or
                // "False", so bBuchungZimmerpreis picks only services whose BUCHUNG_ZIMMERPREIS
                // matches it. The where clause tests columns of EXTRALEISTUNG_KATEGORIE, so
                // services without an active link to KategorieId drop out despite the left join.
                DataTable DataTable_Daten = SqlFunctions.Get_DataFromDatabase("select * from EXTRALEISTUNG left join EXTRALEISTUNG_KATEGORIE on EXTRALEISTUNG.ID = EXTRALEISTUNG_KATEGORIE.EXTRALEISTUNG_ID where EXTRALEISTUNG.HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true) + "' and EXTRALEISTUNG_KATEGORIE.KATEGORIE_ID='" + KategorieId.ToString() + "' and EXTRALEISTUNG_KATEGORIE.AKTIV='" + true.ToString() + "' and EXTRALEISTUNG.BUCHUNG_ZIMMERPREIS ='" + bBuchungZimmerpreis.ToString() + "' order by SORTIERUNG");
                for (int i = 0; i < DataTable_Daten.Rows.Count; i++)
                {
                    // The || short-circuits, so services valid throughout skip the per-day lookup
                    // entirely. For the others, the dates pass through Functions.Check_Eingaben
                    // before Functions.Check_Aktiv looks up the service's ID.
                    if (Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")) || Functions.Check_Aktiv("EXTRALEISTUNG_AKTIV", "EXTRALEISTUNG_ID", Functions.Check_NullValues(DataTable_Daten.Rows[i]["ID"], "GUID").ToString(), Functions.Check_Eingaben(sAnreise, true), Functions.Check_Eingaben(sAbreise, true)))
                    {
                        // L_Z starts empty and is not filled here. Name and description are picked
                        // for sSprache from the same row by Functions.Get_BezeichnungIbe and
                        // Get_BeschreibungIbe.
                        L_L.Add(new ExtraleistungDaten
                        {
                            L_Z = new List<Zulassen>(),
                            Id = (Guid)Functions.Check_NullValues(DataTable_Daten.Rows[i]["ID"], "GUID"),
                            sHotelId = Functions.Check_NullValues(DataTable_Daten.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            sBezDe = Functions.Get_BezeichnungIbe(DataTable_Daten, i, Functions.Check_Eingaben(sSprache, true)),
                            sBesDe = Functions.Get_BeschreibungIbe(DataTable_Daten, i, Functions.Check_Eingaben(sSprache, true)),
                            iSortierung = Convert.ToInt32(Functions.Check_NullValues(DataTable_Daten.Rows[i]["SORTIERUNG"], "INT")),
                            enumPreisgestaltung = (ExtraleistungDaten.EnumPreisgestaltung)Functions.Check_NullValues(DataTable_Daten.Rows[i]["PREISGESTALTUNG"], "INT"),
                            iMaxAnzahl = Convert.ToInt32(Functions.Check_NullValues(DataTable_Daten.Rows[i]["ANZAHL"], "INT")),
                            bBuchungPflicht = Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i]["BUCHUNG_PFLICHT"], "BOOL")),
                            dPreis = Convert.ToDouble(Functions.Check_NullValues(DataTable_Daten.Rows[i]["PREIS"], "DOUBLE")),
                            bDurchgehendGueltig = Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"))
                        });
                    }
                }

                return L_L;
            }
            catch (Exception Ex)
            {
                // After logging with the hotel and method name, throw; rethrows the original
                // exception with its stack trace intact.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                throw;
            }
        }
    }
}

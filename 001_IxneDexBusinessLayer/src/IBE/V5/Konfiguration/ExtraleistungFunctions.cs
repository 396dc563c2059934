/*
 * Returns the extra services a hotel offers for one room category and booking mode, limited to
 * those available for the requested stay. Get_ExtraleistungenVerfuegbarkeit queries EXTRALEISTUNG
 * joined to its active category links. It keeps each row that is valid throughout or that passes
 * Functions.Check_Aktiv against EXTRALEISTUNG_AKTIV for the arrival and departure dates. The kept
 * rows are mapped to ExtraleistungDaten, and any failure is logged and rethrown.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;
using System;
using System.Collections.Generic;
using System.Data;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    public class ExtraleistungFunctions
    {
        public ExtraleistungFunctions()
        {
        }

        public List<Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten> Get_ExtraleistungenVerfuegbarkeit(string sHotelId, string sSprache, DateTime Anreise, DateTime Abreise, Guid KategorieId, bool bBuchungZimmerpreis)
        {
            var Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                List<Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten> Extraleistungen = new List<Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten>();
                // Only links with the given KategorieId, AKTIV true and a BUCHUNG_ZIMMERPREIS
                // equal to bBuchungZimmerpreis are returned, sorted by SORTIERUNG. The output
                // keeps that order, and no matching row gives an empty list.
                string sSQL = "select * from EXTRALEISTUNG left join EXTRALEISTUNG_KATEGORIE on EXTRALEISTUNG.ID = EXTRALEISTUNG_KATEGORIE.EXTRALEISTUNG_ID where EXTRALEISTUNG.HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId) + "' and EXTRALEISTUNG_KATEGORIE.KATEGORIE_ID='" + KategorieId.ToString() + "' and EXTRALEISTUNG_KATEGORIE.AKTIV='" + true.ToString() + "' and EXTRALEISTUNG.BUCHUNG_ZIMMERPREIS ='" + bBuchungZimmerpreis.ToString() + "' order by SORTIERUNG";

                DataTable dtExtra_Temp = SqlFunctions_Temp.Get_DataFromDatabase(sSQL);
                for (int x = 0; x < dtExtra_Temp.Rows.Count; x++)
                {
                    // The short-circuit || skips the day-table query whenever DURCHGEHEND_GUELTIG
                    // is set, so services valid throughout never touch EXTRALEISTUNG_AKTIV.
                    if (Convert.ToBoolean(Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["DURCHGEHEND_GUELTIG"], "BOOL")) || Functions_Temp.Check_Aktiv("EXTRALEISTUNG_AKTIV", "EXTRALEISTUNG_ID", Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["ID"], "GUID").ToString(), Anreise, Abreise))
                    {
                        // L_Z is created empty and is not filled here, unlike the bonus lists.
                        // Each cell passes through Check_NullValues with its type tag before the
                        // cast or conversion, and the labels come from Get_BezeichnungIbe and
                        // Get_BeschreibungIbe for sSprache.
                        Extraleistungen.Add(new IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten
                        {
                            L_Z = new List<BusinessLayer.Zulassen>(),

                            Id = (Guid)Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["ID"], "GUID"),
                            sHotelId = Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["HOTEL_ID"], "STRING").ToString(),
                            GruppeId = (Guid)Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["GRUPPE_ID"], "GUID"),
                            sBezDe = Functions_Temp.Get_BezeichnungIbe(dtExtra_Temp, x, Functions_Temp.Check_Eingaben(sSprache)),
                            sBesDe = Functions_Temp.Get_BeschreibungIbe(dtExtra_Temp, x, Functions_Temp.Check_Eingaben(sSprache)),
                            iSortierung = Convert.ToInt32(Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["SORTIERUNG"], "INT")),
                            enumPreisgestaltung = (IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung)Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["PREISGESTALTUNG"], "INT"),
                            iMaxAnzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["ANZAHL"], "INT")),
                            bBuchungPflicht = Convert.ToBoolean(Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["BUCHUNG_PFLICHT"], "BOOL")),
                            dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["PREIS"], "DOUBLE")),
                            bDurchgehendGueltig = Convert.ToBoolean(Functions_Temp.Check_NullValues(dtExtra_Temp.Rows[x]["DURCHGEHEND_GUELTIG"], "BOOL"))
                        });
                    }
                }

                return Extraleistungen;
            }
            catch (Exception Excpt)
            {
                // Logs the error with the hotel id and the method name, then rethrows the original
                // exception so the caller still sees it.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Excpt.Message, Excpt.StackTrace);
                throw;
            }
        }
    }
}

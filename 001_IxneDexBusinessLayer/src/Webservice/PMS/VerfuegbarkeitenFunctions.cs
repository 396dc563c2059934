/*
 * Reads a text availability upload and stores its valid rows. Save_Verfuegbarkeiten splits the
 * text into lines. The first line holds hotel id, password and system id, and each later line
 * holds a category, a date range and a stock count. A failed header check ends the method without
 * storing anything. Rows that pass the row checks are collected through VerfuegbarkeitFunctions
 * and written in one Update_Verfuegbarkeit call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.Webservice.PMS
{
    public class VerfuegbarkeitenFunctions
    {
        public VerfuegbarkeitenFunctions() { }

        #region "Verfuegbarkeiten"

        /// <summary>
        /// sHotelId and sSystem are ref, so the caller sees the header values even after an early
        /// return.
        /// </summary>
        public void Save_Verfuegbarkeiten(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sDaten)
        {
            Functions path = new Functions();
            try
            {
                //Erste Zeile
                string sKennwort = "", sSystemId = "";

                VerfuegbarkeitFunctions vF = new VerfuegbarkeitFunctions();
                List<Verfuegbarkeit> List_Verfuegbarkeiten = new List<Verfuegbarkeit>();

                if (!String.IsNullOrWhiteSpace(sDaten))
                {
                    // CR and LF both split lines and empty entries are dropped, so CRLF, LF and
                    // blank lines all work; a header alone stores nothing.
                    string[] sBookings = sDaten.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    //Wenn mindestens zwei Zeilen, erste Zeile ist Kopfdaten, die Folgezeilen sind individuelle Verfuegbarkeiten
                    if (sBookings.Length > 1)
                    {
                        string[] sKopf = sBookings[0].Split(',');
                        if (sKopf.Length > 0)
                        {
                            sHotelId = sKopf[0];
                        }

                        if (sKopf.Length > 1)
                        {
                            sKennwort = sKopf[1];
                        }

                        if (sKopf.Length > 2)
                        {
                            sSystemId = sKopf[2];
                            sSystem = sSystemId;
                        }

                        // The system id must match an sRequestorId, compared trimmed and
                        // case-insensitively, e.g. " abc " matches "ABC".
                        if (!String.IsNullOrWhiteSpace(sSystemId) && List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper()) == null)
                        {
                            return;
                        }

                        // Each return here is silent: no exception, no log, no update.
                        if (String.IsNullOrWhiteSpace(sHotelId) || String.IsNullOrWhiteSpace(sKennwort) || String.IsNullOrWhiteSpace(sSystemId))
                        {
                            return;
                        }

                        if (path.Check_HotelId(sHotelId) == false)
                        {
                            return;
                        }

                        if (path.Check_HotelIdKennwort(sHotelId, sKennwort, sSystemId) == false)
                        {
                            return;
                        }

                        if (String.IsNullOrWhiteSpace(sHotelId) || String.IsNullOrWhiteSpace(sSystemId) || path.Check_Schnittstelle(sHotelId, sSystemId) == false)
                        {
                            return;
                        }

                        // Fetched once and passed as text to each row's category mapping.
                        Guid SchnittstelleRequestorId = path.Get_SchnittstelleAccountId(sHotelId, false, sSystemId);

                        //Ab Zeile zwei                        
                        for (int i = 1; i < sBookings.Length; i++)
                        {
                            Guid KId = Guid.Empty;
                            string sDatum = "", sDatumBis = "", sBestand = "";

                            // Row layout is category code, from date, to date, stock; e.g.
                            // "DZ,<from>,,5" uses the from date as the to date.
                            string[] sIndividuell = sBookings[i].Split(',');

                            //Zimmer
                            if (sIndividuell.Length > 0)
                            {
                                KId = path.Get_IdZumMappingIxneDex(sHotelId, sIndividuell[0], sSystemId.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", SchnittstelleRequestorId.ToString());
                            }

                            //Datum
                            if (sIndividuell.Length > 1)
                            {
                                sDatum = sIndividuell[1];
                            }

                            //Datum bis
                            if (sIndividuell.Length > 2)
                            {
                                sDatumBis = sIndividuell[2];

                                if (sDatumBis.Length == 0) { sDatumBis = sDatum; }
                            }

                            //Bestand
                            if (sIndividuell.Length > 3)
                            {
                                sBestand = sIndividuell[3];
                            }

                            // Checks stop at the first failure and skip only that row; the date
                            // checks take ref and may rewrite both dates before storage.
                            if (path.Check_Kategorie(sHotelId, KId) && path.Check_Datum(ref sDatum) && path.Check_Datum(ref sDatumBis) &&
                                path.Check_DatumVergangenheit(ref sDatum, ref sDatumBis) &&
                                path.Check_Integer(sBestand))
                            {
                                vF.Add_VerfuegbarkeitZurListe(ref List_Verfuegbarkeiten, KId, sDatum, sDatumBis, sBestand, true, true, true, true, true, true, true);
                            }
                        }
                    }

                }

                // An upload whose rows all fail writes nothing.
                if (List_Verfuegbarkeiten.Count > 0)
                {
                    vF.Update_Verfuegbarkeit(List_Verfuegbarkeiten, sHotelId, sSystemId);
                }

            }
            catch (Exception ex)
            {
                path.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                path.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion
    }
}

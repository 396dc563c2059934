/*
 * Imports price lines that an external system sends as comma-separated text and stores them for a
 * hotel. Save_Preise reads a header line with hotel id, password and system id. It returns
 * silently unless the system id is listed in List_Systeme and the hotel, password and interface
 * checks in Functions pass. It then turns each later line into a price entry and writes all of
 * them with one Update_Preise call at the end. Any exception is logged, emailed and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.PMS
{
    /// <summary>
    /// Summary description for PreiseFunctions
    /// </summary>
    public class PreiseFunctions
    {
        public PreiseFunctions()
        {
        }

        /// <summary>
        /// Speichert Preise in IxneDex
        /// </summary>
        public void Save_Preise(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sDaten)
        {
            Functions oFunctions = new Functions();

            try
            {
                Admin.Konfiguration.KategorieFunctions oKategorieFunctions = new Admin.Konfiguration.KategorieFunctions();

                string sKennwort = "", sSystemId = "";

                PreisFunctions oPreisFunctions = new PreisFunctions();

                List<Preis> List_Preis = new List<Preis>();

                if (!string.IsNullOrWhiteSpace(sDaten))
                {
                    // Splitting on both CR and LF with empty entries removed treats CRLF, LF and
                    // blank lines alike, so "H,K,S\r\n\r\nA,..." yields two entries.
                    string[] sAngebot = sDaten.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    // The first entry is the header and at least one price line must follow; a
                    // header alone or blank sDaten stores nothing and returns without error.
                    if (sAngebot.Length > 1)
                    {
                        string[] sReader = sAngebot[0].Split(',');

                        if (sReader.Length > 0)
                            sHotelId = sReader[0];

                        if (sReader.Length > 1)
                            sKennwort = sReader[1];

                        if (sReader.Length > 2)
                        {
                            sSystemId = sReader[2];
                            // sHotelId and sSystem are ref parameters, so the caller sees the
                            // parsed header values even when a later check returns early.
                            sSystem = sSystemId; // setzen überlieferten Parameter
                        }

                        // prüfen SystemId
                        if (string.IsNullOrWhiteSpace(sSystemId) || List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper()) == null)
                            return;

                        // The system id has already been matched, trimmed and upper-cased, against
                        // a requestor id in List_Systeme; all three header fields must also be
                        // non-blank and the hotel and its password for this system must pass, or
                        // nothing is saved.
                        if (!string.IsNullOrWhiteSpace(sHotelId) && !string.IsNullOrWhiteSpace(sKennwort) && !string.IsNullOrWhiteSpace(sSystemId))
                        {
                            if (!oFunctions.Check_HotelId(sHotelId))
                                return;

                            if (!oFunctions.Check_HotelIdKennwort(sHotelId, sKennwort, sSystemId))
                                return;
                        }
                        else
                            return;

                        if (!string.IsNullOrWhiteSpace(sHotelId) && !string.IsNullOrWhiteSpace(sSystemId) && oFunctions.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                        {
                            // This interface account id scopes the mapping of the sender's
                            // category codes to internal category ids.
                            Guid sAccountId = oFunctions.Get_SchnittstelleAccountId(sHotelId, false, sSystemId);

                            for (int j = 1; j < sAngebot.Length; j++)
                            {
                                Guid sIdKategorieIxneDex = Guid.Empty;
                                string sDatumVon = "", sDatumBis = "", sPreis = "";

                                // Price lines are read as category code, from date, to date, price
                                // at index 4; index 3 is not read, and a line with fewer than five
                                // fields keeps an empty price and is skipped.
                                string[] sReaderAngebote = sAngebot[j].Split(',');

                                if (sReaderAngebote.Length > 0)
                                    sIdKategorieIxneDex = oFunctions.Get_IdZumMappingIxneDex(sHotelId, sReaderAngebote[0], sSystemId.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", sAccountId.ToString());

                                if (sReaderAngebote.Length > 1)
                                    sDatumVon = sReaderAngebote[1];

                                if (sReaderAngebote.Length > 2)
                                    sDatumBis = sReaderAngebote[2];

                                if (sReaderAngebote.Length > 4)
                                    sPreis = sReaderAngebote[4];

                                // prüfen IdKategorieIxneDex
                                if (!oFunctions.Check_Kategorie(sHotelId, sIdKategorieIxneDex))
                                    continue;

                                Admin.Konfiguration.Kategorie oKategorie = oKategorieFunctions.Get_Kategorie(sIdKategorieIxneDex, "", sHotelId);

                                // Both dates pass by ref through the checks, which may rewrite
                                // them before storing; only the exact text "0.00" counts as a zero
                                // price and is dropped.
                                if (oFunctions.Check_Datum(ref sDatumVon) && oFunctions.Check_Datum(ref sDatumBis) && oFunctions.Check_DatumVergangenheit(ref sDatumVon, ref sDatumBis)
                                    && !string.IsNullOrWhiteSpace(sPreis) && sPreis != "0.00" && oFunctions.Check_Decimal(sPreis))
                                {
                                    oPreisFunctions.Add_PreisZurListe(ref List_Preis, sIdKategorieIxneDex, sDatumVon, sDatumBis, sPreis, "0", "0", oKategorie.iStd.ToString(), sHotelId, true, true, true, true, true, true, true);
                                }
                            }
                        }
                    }
                }

                // If no line passed, Update_Preise is not called.
                if (List_Preis.Count > 0)
                    oPreisFunctions.Update_Preise(List_Preis, sHotelId, sSystemId);
            }
            catch (Exception ex)
            {
                // The hotel id logged and emailed is whatever had been parsed so far, possibly
                // empty.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}

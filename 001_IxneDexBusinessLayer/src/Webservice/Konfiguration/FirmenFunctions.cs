/*
 * Replaces a hotel's company rates with records built from a newline-separated company list, an
 * optional rates string and two day-by-day strings for the current and next year. Update_Firmen
 * deletes all existing companies of the hotel, then turns each usable row into one record. A row
 * becomes two records when a day string marks any day with 'H'. The first record is inserted with
 * the 'L' days active and the 'before' prices. The second is the same object re-inserted under a
 * new Id, with the 'H' days active and the 'after' prices. Exceptions are logged and returned as
 * an error string.
 */
#region USINGS
using System;
using System.Linq;
using System.Reflection;
using System.Globalization;


#endregion

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    /// <summary>
    /// Holds no fields, so calls share no state; each call creates its own helper objects.
    /// </summary>
    public class FirmenFunctions
    {
        #region CONSTRUCTORD
        public FirmenFunctions()
        {
        }
        #endregion

        #region "Update_Firmen(Guid[] Kategorie_Ids, string sHotelId, string sFirmenRaten, string sFirmenDaten, string sFirmenPreiseAktuellesJahr, string FirmenPreiseNaechstesJahr)"
        /// <summary>
        /// Returns a fixed success or error string and never throws to the caller. If sFirmenDaten
        /// is empty or whitespace, nothing is deleted or inserted and success is returned.
        /// </summary>
        public string Update_Firmen(Guid[] Kategorie_Ids, string sHotelId, string sFirmenRaten, string sFirmenDaten, string sFirmenPreiseAktuellesJahr, string FirmenPreiseNaechstesJahr)
        {
            Functions cFunctions = new Functions();

            try
            {

                #region Firmen
                if (!string.IsNullOrWhiteSpace(sFirmenDaten))
                {
                    Admin.Rabatte.FirmenFunctions oFirmenFunctions = new Admin.Rabatte.FirmenFunctions();

                    #region DELETE Firmen
                    // All existing companies of the hotel are removed before any insert, so the
                    // input replaces them instead of being merged with them.
                    foreach (Admin.Rabatte.Firmen iFirmen in oFirmenFunctions.Get_FirmenListe(sHotelId))
                    {
                        oFirmenFunctions.Delete_Firmen(iFirmen, "Update");
                    }
                    #endregion

                    #region INSERT Firmen

                    #region Kredikarten-Lizenz prüfen
                    // Checked once per call. Without this licence the booking guarantee keeps
                    // whatever value Get_Firmen gave it.
                    bool bKreditKartenLizenz = cFunctions.Check_Lizenz(sHotelId, "KREDITKARTEN");
                    #endregion

                    string[] arrFirmen;
                    arrFirmen = sFirmenDaten.Split('\n');
                    // Input with a single line is ignored. Otherwise every line, including the
                    // first, is read as a company row.
                    if (arrFirmen.Length > 1)
                    {
                        for (int iCounter = 0; iCounter < arrFirmen.Length; iCounter++)
                        {
                            if (cFunctions.Get_Daten(arrFirmen, iCounter) != "")
                            {
                                // Fields read here: 0 company code, 1 company name, 2 guarantee
                                // letter, 3 booking choice, 5 raw-function flag.
                                string[] arrFirma = cFunctions.Get_Daten(arrFirmen, iCounter).Split(',');

                                if (arrFirma.Length > 1)
                                {
                                    #region Allgemeine Daten
                                    // This flag does not describe the company itself. It turns
                                    // false as soon as any day is marked 'H', which triggers the
                                    // second insert below.
                                    bool bAktiv = true;
                                    // All four prices stay 0 when there is no matching rate line
                                    // or a value fails Check_Decimal.
                                    double dPreisNachAkt = 0;
                                    double dPreisNachNaechst = 0;
                                    double dPreisVorAkt = 0;
                                    double dPreisVorNaechst = 0;

                                    // One object is inserted and, if needed, changed and inserted
                                    // again, so every setting made here applies to both records.
                                    Admin.Rabatte.Firmen oFirma = oFirmenFunctions.Get_Firmen(Guid.Empty, "Update", sHotelId);

                                    oFirma.bAktiv = true;
                                    oFirma.enumBerechnung = Admin.Rabatte.Firmen.EnumBerechnung.Komplett;
                                    oFirma.enumBuchungsauswahl = Admin.Rabatte.Firmen.EnumBuchungsauswahl.NurFirmenpreis;
                                    oFirma.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                    oFirma.iSortierung = iCounter;
                                    oFirma.bRohFunktion = false;
                                    oFirma.dPreis1Person = 0;
                                    oFirma.dPreis2Personen = 0;
                                    oFirma.dPreis3Personen = 0;
                                    oFirma.dPreis4Personen = 0;
                                    oFirma.sFirma = cFunctions.Get_Daten(arrFirma, 1);
                                    oFirma.sFirmencode = cFunctions.Get_Daten(arrFirma, 0);

                                    // An empty field 5 switches bRohFunktion on; any content
                                    // leaves it off.
                                    if (cFunctions.Get_Daten(arrFirma, 5) == "")
                                    {
                                        oFirma.bRohFunktion = true;
                                    }

                                    if (bKreditKartenLizenz)
                                    {
                                        oFirma.enumBuchungsgarantie = Admin.Rabatte.Firmen.EnumBuchungsgarantie.Nie;
                                        // Field 2 is compared case-insensitively: 'S' gives
                                        // Standard, 'A' gives Immer, and anything else, including
                                        // empty, keeps Nie.
                                        switch (cFunctions.Get_Daten(arrFirma, 2).ToUpper())
                                        {
                                            case "S":
                                                oFirma.enumBuchungsgarantie = Admin.Rabatte.Firmen.EnumBuchungsgarantie.Standard;
                                                break;
                                            case "A":
                                                oFirma.enumBuchungsgarantie = Admin.Rabatte.Firmen.EnumBuchungsgarantie.Immer;
                                                break;
                                        }
                                    }

                                    // An empty field 3 allows both company and normal prices to be
                                    // booked; any value keeps NurFirmenpreis.
                                    if (cFunctions.Get_Daten(arrFirma, 3).ToUpper() == "")
                                    {
                                        oFirma.enumBuchungsauswahl = Admin.Rabatte.Firmen.EnumBuchungsauswahl.Beides;
                                    }
                                    #endregion

                                    #region Rate-Preisüberschreibung überprüfen
                                    if (!string.IsNullOrWhiteSpace(sFirmenRaten))
                                    {
                                        string[] arrFirmenRaten;
                                        arrFirmenRaten = sFirmenRaten.Split('\n');
                                        // Rate line iCounter belongs to company row iCounter. It
                                        // is used only if the string has more than iCounter lines
                                        // and the line has at least two comma fields.
                                        if (arrFirmenRaten.Length > iCounter)
                                        {
                                            string[] arrFirmenRate = cFunctions.Get_Daten(arrFirmenRaten, iCounter).Split(',');

                                            if (arrFirmenRate.Length > 1)
                                            {
                                                // Fields 0 and 1 are the 'before' prices for the
                                                // current and next year, and fields 3 and 4 the
                                                // 'after' prices; field 2 is not read.
                                                string sPreisVorAkt = cFunctions.Get_Daten(arrFirmenRate, 0);
                                                string sPreisVorNaechst = cFunctions.Get_Daten(arrFirmenRate, 1);
                                                string sPreisNachAkt = cFunctions.Get_Daten(arrFirmenRate, 3);
                                                string sPreisNachNaechst = cFunctions.Get_Daten(arrFirmenRate, 4);

                                                if (cFunctions.Check_Decimal(sPreisVorAkt))
                                                {
                                                    // Parsed with the en-US culture and only a decimal
                                                    // point allowed, so "89.50" gives 89.5. A thousands
                                                    // separator or a sign is not accepted by this number
                                                    // style.
                                                    dPreisVorAkt = Convert.ToDouble(decimal.Parse(sPreisVorAkt, System.Globalization.NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                                }
                                                if (cFunctions.Check_Decimal(sPreisVorNaechst))
                                                {
                                                    dPreisVorNaechst = Convert.ToDouble(decimal.Parse(sPreisVorNaechst, System.Globalization.NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                                }
                                                if (cFunctions.Check_Decimal(sPreisNachAkt))
                                                {
                                                    dPreisNachAkt = Convert.ToDouble(decimal.Parse(sPreisNachAkt, System.Globalization.NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                                }
                                                if (cFunctions.Check_Decimal(sPreisNachNaechst))
                                                {
                                                    dPreisNachNaechst = Convert.ToDouble(decimal.Parse(sPreisNachNaechst, System.Globalization.NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                    #region Kategorie-/Zimmerübernahme definieren
                                    // Every category entry of the company is switched on.
                                    if (oFirma.L_K != null)
                                    {
                                        for (int iCounter1 = 0; iCounter1 < oFirma.L_K.Count; iCounter1++)
                                        {
                                            oFirma.L_K[iCounter1].bAktiv = true;
                                        }
                                    }
                                    if (oFirma.L_Z != null)
                                    {
                                        for (int iCounter1 = 0; iCounter1 < oFirma.L_Z.Count; iCounter1++)
                                        {
                                            // Each day's letter is at position DayOfYear - 1 of
                                            // the trimmed string; for example, 1 February is the
                                            // 32nd character. Other years in L_Z keep the flags
                                            // they were fetched with.
                                            if (oFirma.L_Z[iCounter1].iJahr == System.DateTime.Now.Year && !string.IsNullOrWhiteSpace(sFirmenPreiseAktuellesJahr))
                                            {
                                                for (DateTime datTemp = new DateTime(System.DateTime.Now.Year, 1, 1).Date; datTemp <= new DateTime(System.DateTime.Now.Year, 12, 31).Date; datTemp = datTemp.AddDays(1))
                                                {

                                                    Aktiv iAktiv = oFirma.L_Z[iCounter1].L_A.FirstOrDefault(o => o.Datum.Date == datTemp.Date);
                                                    if (iAktiv != null)
                                                    {
                                                        // A day is only touched when the trimmed string is
                                                        // longer than its day number. Touched days are first
                                                        // switched off.
                                                        if (sFirmenPreiseAktuellesJahr.Trim().Length > datTemp.DayOfYear)
                                                        {
                                                            iAktiv.bAktiv = false;
                                                            // 'L' switches the day on. 'H' leaves it off but
                                                            // marks that a second record is needed. Any other
                                                            // letter leaves it off. With "LLH", days 1 and 2 are
                                                            // active and day 3 triggers the second record.
                                                            if (sFirmenPreiseAktuellesJahr.Trim().Substring(datTemp.DayOfYear - 1, 1).Trim().ToUpper() == "L")
                                                            {
                                                                iAktiv.bAktiv = true;
                                                            }
                                                            else if (sFirmenPreiseAktuellesJahr.Trim().Substring(datTemp.DayOfYear - 1, 1).Trim().ToUpper() == "H")
                                                            {
                                                                bAktiv = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // The same mapping applies to next year's entry, using
                                            // FirmenPreiseNaechstesJahr.
                                            if (oFirma.L_Z[iCounter1].iJahr == System.DateTime.Now.AddYears(1).Year && !string.IsNullOrWhiteSpace(FirmenPreiseNaechstesJahr))
                                            {
                                                for (DateTime datTemp = new DateTime(System.DateTime.Now.AddYears(1).Year, 1, 1).Date; datTemp <= new DateTime(System.DateTime.Now.AddYears(1).Year, 12, 31).Date; datTemp = datTemp.AddDays(1))
                                                {
                                                    Aktiv iAktiv = oFirma.L_Z[iCounter1].L_A.FirstOrDefault(o => o.Datum.Date == datTemp.Date);
                                                    if (iAktiv != null)
                                                    {
                                                        if (FirmenPreiseNaechstesJahr.Trim().Length > datTemp.DayOfYear)
                                                        {
                                                            iAktiv.bAktiv = false;
                                                            if (FirmenPreiseNaechstesJahr.Trim().Substring(datTemp.DayOfYear - 1, 1).Trim().ToUpper() == "L")
                                                            {
                                                                iAktiv.bAktiv = true;
                                                            }
                                                            else if (FirmenPreiseNaechstesJahr.Trim().Substring(datTemp.DayOfYear - 1, 1).Trim().ToUpper() == "H")
                                                            {
                                                                bAktiv = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    #region Insert Firma - Vorher Aktiv
                                    // The first record carries the 'before' prices: the
                                    // current-year value in dPreis1Person and the next-year value
                                    // in dPreis2Personen.
                                    oFirma.dPreis1Person = dPreisVorAkt;
                                    oFirma.dPreis2Personen = dPreisVorNaechst;
                                    oFirmenFunctions.Insert_Firmen(oFirma, "Update", false);
                                    #endregion

                                    #region Insert Firma - Nachher Aktiv
                                    // Runs only if some day was marked 'H'. The day flags are
                                    // rebuilt on the same lists, the reverse of the first pass.
                                    if (oFirma.L_Z != null && bAktiv == false)
                                    {
                                        for (int iCounter1 = 0; iCounter1 < oFirma.L_Z.Count; iCounter1++)
                                        {
                                            if (oFirma.L_Z[iCounter1].iJahr == System.DateTime.Now.Year && !string.IsNullOrWhiteSpace(sFirmenPreiseAktuellesJahr))
                                            {
                                                for (DateTime datTemp = new DateTime(System.DateTime.Now.Year, 1, 1).Date; datTemp <= new DateTime(System.DateTime.Now.Year, 12, 31).Date; datTemp = datTemp.AddDays(1))
                                                {

                                                    Aktiv iAktiv = oFirma.L_Z[iCounter1].L_A.FirstOrDefault(o => o.Datum.Date == datTemp.Date);
                                                    if (iAktiv != null)
                                                    {
                                                        if (sFirmenPreiseAktuellesJahr.Trim().Length > datTemp.DayOfYear)
                                                        {
                                                            // Every touched day, including 'L' days, is switched
                                                            // off. Only 'H' days are switched back on below.
                                                            iAktiv.bAktiv = false;
                                                            if (sFirmenPreiseAktuellesJahr.Trim().Substring(datTemp.DayOfYear - 1, 1).Trim().ToUpper() == "H")
                                                            {
                                                                iAktiv.bAktiv = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            if (oFirma.L_Z[iCounter1].iJahr == System.DateTime.Now.AddYears(1).Year && !string.IsNullOrWhiteSpace(FirmenPreiseNaechstesJahr))
                                            {
                                                for (DateTime datTemp = new DateTime(System.DateTime.Now.AddYears(1).Year, 1, 1).Date; datTemp <= new DateTime(System.DateTime.Now.AddYears(1).Year, 12, 31).Date; datTemp = datTemp.AddDays(1))
                                                {
                                                    Aktiv iAktiv = oFirma.L_Z[iCounter1].L_A.FirstOrDefault(o => o.Datum.Date == datTemp.Date);
                                                    if (iAktiv != null)
                                                    {
                                                        if (FirmenPreiseNaechstesJahr.Trim().Length > datTemp.DayOfYear)
                                                        {
                                                            iAktiv.bAktiv = false;
                                                            if (FirmenPreiseNaechstesJahr.Trim().Substring(datTemp.DayOfYear - 1, 1).Trim().ToUpper() == "H")
                                                            {
                                                                iAktiv.bAktiv = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // A new Id is needed because the object was already
                                        // inserted under its current Id. Code, name and all other
                                        // settings carry over from the first record.
                                        oFirma.Id = Guid.NewGuid();
                                        // The second record carries the 'after' prices in the same
                                        // two fields: the current-year value in dPreis1Person and
                                        // the next-year value in dPreis2Personen.
                                        oFirma.dPreis1Person = dPreisNachAkt;
                                        oFirma.dPreis2Personen = dPreisNachNaechst;
                                        oFirmenFunctions.Insert_Firmen(oFirma, "Update", false);
                                    }
                                    #endregion

                                    #endregion
                                }
                            }
                        }
                    }
                    #endregion
                }

                #endregion

                // Also returned when sFirmenDaten was empty or contained only one line.
                return "Update_Firmen erfolgreich";
            }
            catch (Exception ex)
            {
                // The hotel id, class name, method name, message and stack trace go to both
                // Write_ProtokollFehler and Write_EmailFehler before a fixed error string is
                // returned.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "Fehler bei Update_Firmen, bitte Daten überprüfen!";
            }
        }
        #endregion
    }
}

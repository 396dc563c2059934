/*
 * Replaces a hotel's hot deals with new ones parsed from newline-separated rows of pipe-separated
 * fields. Update_HotDeal deletes every existing deal, then turns each row marked AKTIV into a
 * deal. The row's fields set the refund, prepayment, timing rule and price, and the deal is
 * switched on for every remaining day of the current year and the next two years. Later rows with
 * the same settings are folded into the current deal as extra categories. Each folded row is then
 * overwritten in the shared row array, so it never becomes a deal of its own. Any exception is
 * logged and emailed, and a result string is returned.
 */
using System;
using System.Linq;
using System.Web;

using System.Globalization;

using IxneDex.BusinessLayer.Admin.Rabatte;

using EnumPreisart = IxneDex.BusinessLayer.EnumPreisart;

using Preis = IxneDex.BusinessLayer.Preis;



namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using Preis = global::IxneDex.BusinessLayer.Preis;
    using Kategorie = global::IxneDex.BusinessLayer.Kategorie;
    /// <summary>
    /// Holds no state of its own; each call creates its own helper objects.
    /// </summary>
    public class HotDealFunctions
    {
        public HotDealFunctions()
        {
        }

        #region Update
        //Systemdaten>Preise/Angebote>HOT-DEAL
        public String Update_HotDeal(Guid[] Kategorie_Ids, String sHotelId, String sHotDeal)
        {
            // Created before the try block because the catch block also uses it to report errors.
            Functions fc = new Functions();
            try
            {
                // For empty or whitespace-only input, nothing is deleted or written, yet the
                // success text is still returned.
                if (!String.IsNullOrWhiteSpace(sHotDeal))
                {
                    #region Hot-Deal
                    global::IxneDex.BusinessLayer.Admin.Rabatte.HotDealFunctions h_DFunctions = new global::IxneDex.BusinessLayer.Admin.Rabatte.HotDealFunctions();

                    #region Vorhandene löschen
                    // The deletion happens before any row is checked. Input with no newline still
                    // removes every deal and inserts none.
                    HotDealListe l_HotDeal = h_DFunctions.Get_HotDealListe(sHotelId);
                    if (l_HotDeal.List_HotDeal != null)
                    {
                        foreach (HotDeal hdTemp in l_HotDeal.List_HotDeal)
                        {
                            h_DFunctions.Delete_HotDeal(hdTemp, "Update");
                        }
                    }
                    #endregion

                    // These field indexes are read from each row: 1 is the status, 2 is the
                    // refund, 5 is timing, 6 is prepayment and 9 is the price. Fields 3, 7, 8 and
                    // 11 are used only to decide whether rows can be merged.
                    String[] sHotDealZeilen = sHotDeal.Split('\n');
                    if (sHotDealZeilen.Length > 1)
                    {
                        for (Int32 iNummer = 0; iNummer < sHotDealZeilen.Length; iNummer++)
                        {
                            if (fc.Get_Daten(sHotDealZeilen, iNummer) != "")
                            {
                                String[] sHotDealZeile = fc.Get_Daten(sHotDealZeilen, iNummer).Split('|');
                                // The status check ignores case. Rows blanked by an earlier merge
                                // have an empty field 1 and are skipped here.
                                if (sHotDealZeile.Length > 1 && fc.Get_Daten(sHotDealZeile, 1).ToUpper() == "AKTIV")
                                {
                                    // Defaults that apply when field 5 is 0 or not a number: valid
                                    // continuously, slot 00:00, and no days before arrival.
                                    HotDeal hd = h_DFunctions.Get_HotDeal(Guid.Empty, "Update", sHotelId);
                                    hd.bAktiv = true;
                                    hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit0000;
                                    hd.enumBerechnung = HotDeal.EnumBerechnung.Komplett;
                                    hd.enumGueltigkeit = HotDeal.EnumGueltigkeit.Durchgehend;
                                    hd.enumPreisart = EnumPreisart.Prozent;
                                    hd.iErstattung = fc.Get_Integer(fc.Get_Daten(sHotDealZeile, 2));
                                    // Sorting and names follow the row index starting at 0, so the
                                    // first row is "Hot-Deal 0". Numbers can skip where rows were
                                    // merged or inactive.
                                    hd.iSortierung = iNummer;
                                    hd.iVorAnkunft = 0;
                                    hd.iVorauszahlung = fc.Get_Integer(fc.Get_Daten(sHotDealZeile, 6));
                                    hd.sBezDe = "Hot-Deal " + iNummer.ToString();
                                    hd.sBezDk = "Hot-Deal " + iNummer.ToString();
                                    hd.sBezEn = "Hot-Deal " + iNummer.ToString();
                                    hd.sBezEs = "Hot-Deal " + iNummer.ToString();
                                    hd.sBezFr = "Hot-Deal " + iNummer.ToString();
                                    hd.sBezIt = "Hot-Deal " + iNummer.ToString();
                                    hd.sBezNl = "Hot-Deal " + iNummer.ToString();
                                    hd.sBezPl = "Hot-Deal " + iNummer.ToString();
                                    #region 5 Tage vorher/am
                                    // A positive field 5 gives the number of days before arrival.
                                    // A negative one picks a time slot on the arrival day.
                                    if (fc.Get_Integer(fc.Get_Daten(sHotDealZeile, 5)) > 0)
                                    {
                                        hd.enumGueltigkeit = HotDeal.EnumGueltigkeit.VorAnkunft;//1 Tage vor Anreise, falls -1 am Anreisetag
                                        hd.iVorAnkunft = fc.Get_Integer(fc.Get_Daten(sHotDealZeile, 5));
                                    }
                                    else if (fc.Get_Integer(fc.Get_Daten(sHotDealZeile, 5)) < 0)
                                    {
                                        hd.enumGueltigkeit = HotDeal.EnumGueltigkeit.AmAnkunftstag;
                                        // The slot hour is 20 plus the value: -1 gives 19:00 and
                                        // -12 gives 08:00. Values below -12 keep the Uhrzeit0000
                                        // default.
                                        switch (fc.Get_Integer(fc.Get_Daten(sHotDealZeile, 5)))
                                        {
                                            case -1:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1900;
                                                break;
                                            case -2:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1800;
                                                break;
                                            case -3:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1700;
                                                break;
                                            case -4:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1600;
                                                break;
                                            case -5:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1500;
                                                break;
                                            case -6:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1400;
                                                break;
                                            case -7:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1300;
                                                break;
                                            case -8:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1200;
                                                break;
                                            case -9:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1100;
                                                break;
                                            case -10:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit1000;
                                                break;
                                            case -11:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit0900;
                                                break;
                                            case -12:
                                                hd.enumAmAnkunftstag = HotDeal.EnumAmAnkunftstag.Uhrzeit0800;
                                                break;
                                        }
                                    }
                                    #endregion
                                    #region 8 Jahr
                                    // Covers the current year and the two years after it. Years
                                    // with no Zulassen entry, or with a null L_A, are skipped.
                                    if (hd.L_Z != null)
                                    {
                                        Int32 iJahr = DateTime.Now.Year;
                                        while (iJahr <= DateTime.Now.AddYears(2).Year)
                                        {
                                            Zulassen z_ = hd.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                            DateTime Temp_DateTime = new DateTime(iJahr, 1, 1);
                                            // In the current year the loop starts today, so days
                                            // already past keep their existing flag.
                                            if (iJahr == DateTime.Now.Year)
                                            {
                                                Temp_DateTime = DateTime.Now.Date;
                                            }
                                            if (z_ != null && z_.L_A != null)
                                            {
                                                for (; Temp_DateTime <= (new DateTime(iJahr, 12, 31)).Date; Temp_DateTime = Temp_DateTime.AddDays(1))
                                                {
                                                    Aktiv a_ = z_.L_A.FirstOrDefault(o => o.Datum.Date == Temp_DateTime.Date);
                                                    if (a_ != null)
                                                    {
                                                        a_.bAktiv = true;
                                                    }
                                                }
                                            }
                                            iJahr++;
                                        }
                                    }
                                    #endregion
                                    #region 9 Preis
                                    // Rows 1 and 3 fall back to the previous id. With ids
                                    // [A,B,C,D,E], rows 0 and 1 use A, rows 2 and 3 use C, and row
                                    // 4 uses E.
                                    if (hd.L_K != null && Kategorie_Ids.Length > iNummer)
                                    {
                                        Guid Kategorie_Id_Temp = Kategorie_Ids[iNummer];
                                        if (iNummer == 1 || iNummer == 3)
                                        {
                                            Kategorie_Id_Temp = Kategorie_Ids[iNummer - 1];
                                        }
                                        Kategorie k = hd.L_K.FirstOrDefault(o => o.KId == Kategorie_Id_Temp);
                                        if (k != null)
                                        {
                                            k.bAktiv = true;
                                        }
                                    }
                                    if (hd.L_P != null && Kategorie_Ids.Length > iNummer)
                                    {
                                        Guid Kategorie_Id_Temp = Kategorie_Ids[iNummer];
                                        if (iNummer == 1 || iNummer == 3)
                                        {
                                            Kategorie_Id_Temp = Kategorie_Ids[iNummer - 1];
                                        }
                                        // Only the first price entry for that id is set. If
                                        // Check_Decimal rejects field 9, the price is left as it
                                        // was.
                                        Preis p = hd.L_P.FirstOrDefault(o => o.KId == Kategorie_Id_Temp);
                                        if (p != null)
                                        {
                                            String sTemp = fc.Get_Daten(sHotDealZeile, 9);
                                            if (fc.Check_Decimal(sTemp))
                                            {
                                                p.dPreis = Convert.ToDouble(decimal.Parse(sTemp, NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")));
                                            }
                                        }
                                    }
                                    // Looks through every later row for one with the same
                                    // settings, so a single deal can cover several categories.
                                    for (Int32 iNummerNeben = iNummer + 1; iNummerNeben < sHotDealZeilen.Length; iNummerNeben++)
                                    {
                                        String[] sHotDealZeileNeben = fc.Get_Daten(sHotDealZeilen, iNummerNeben).Split('|');
                                        // The comparison is plain string equality on fields 1, 2,
                                        // 3, 5, 6, 7, 8, 9 and 11. All other fields may differ.
                                        if (fc.Get_Daten(sHotDealZeile, 1) == fc.Get_Daten(sHotDealZeileNeben, 1) &&
                                            fc.Get_Daten(sHotDealZeile, 2) == fc.Get_Daten(sHotDealZeileNeben, 2) &&
                                            fc.Get_Daten(sHotDealZeile, 3) == fc.Get_Daten(sHotDealZeileNeben, 3) &&
                                            fc.Get_Daten(sHotDealZeile, 5) == fc.Get_Daten(sHotDealZeileNeben, 5) &&
                                            fc.Get_Daten(sHotDealZeile, 6) == fc.Get_Daten(sHotDealZeileNeben, 6) &&
                                            fc.Get_Daten(sHotDealZeile, 7) == fc.Get_Daten(sHotDealZeileNeben, 7) &&
                                            fc.Get_Daten(sHotDealZeile, 8) == fc.Get_Daten(sHotDealZeileNeben, 8) &&
                                            fc.Get_Daten(sHotDealZeile, 9) == fc.Get_Daten(sHotDealZeileNeben, 9) &&
                                            fc.Get_Daten(sHotDealZeile, 11) == fc.Get_Daten(sHotDealZeileNeben, 11))
                                        {
                                            if (hd.L_K != null && Kategorie_Ids.Length > iNummerNeben)
                                            {
                                                Guid Kategorie_Id_Temp = Kategorie_Ids[iNummerNeben];
                                                // For later rows, indexes 2 and 4 fall back to the
                                                // previous id instead. With ids [A,B,C,D,E], a
                                                // matching row 2 adds B and a matching row 4 adds D.
                                                if (iNummerNeben == 2 || iNummerNeben == 4)
                                                {
                                                    Kategorie_Id_Temp = Kategorie_Ids[iNummerNeben - 1];
                                                }
                                                Kategorie k = hd.L_K.FirstOrDefault(o => o.KId == Kategorie_Id_Temp);
                                                if (k != null)
                                                {
                                                    k.bAktiv = true;
                                                }
                                            }
                                            if (hd.L_P != null && Kategorie_Ids.Length > iNummerNeben)
                                            {
                                                Guid Kategorie_Id_Temp = Kategorie_Ids[iNummerNeben];
                                                if (iNummerNeben == 2 || iNummerNeben == 4)
                                                {
                                                    Kategorie_Id_Temp = Kategorie_Ids[iNummerNeben - 1];
                                                }
                                                Preis p = hd.L_P.FirstOrDefault(o => o.KId == Kategorie_Id_Temp);
                                                if (p != null)
                                                {
                                                    String sTemp = fc.Get_Daten(sHotDealZeileNeben, 9);
                                                    if (fc.Check_Decimal(sTemp))
                                                    {
                                                        // Matched rows have the same field 9, so this writes
                                                        // the same price to the added category.
                                                        p.dPreis = Convert.ToDouble(decimal.Parse(sTemp, NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")));
                                                    }
                                                }
                                            }
                                            // Replaces the merged row in place with its number
                                            // followed by empty fields, for example
                                            // "3||||||||||||" for row 2. Its empty status makes
                                            // the outer loop skip it, and it can no longer match
                                            // any AKTIV row.
                                            sHotDealZeilen[iNummerNeben] = (iNummerNeben + 1).ToString() + "||||||||||||";
                                        }
                                    }
                                    #endregion
                                    // One deal is inserted for each AKTIV row that was not
                                    // absorbed by an earlier row.
                                    h_DFunctions.Insert_HotDeal(hd, "Update");
                                }
                            }
                        }
                    }
                    #endregion
                }
                return "Update_HotDeal erfolgreich";
            }
            catch (Exception excError)
            {
                // Failures are both written to the log and emailed, and the hotel id is included
                // in each.
                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excError.Message, excError.StackTrace);
                fc.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excError.Message, excError.StackTrace);
                // The caller tells success from failure only by this returned text.
                return "Fehler bei Update_HotDeal, bitte Daten überprüfen!";
            }
        }
        #endregion
    }
}

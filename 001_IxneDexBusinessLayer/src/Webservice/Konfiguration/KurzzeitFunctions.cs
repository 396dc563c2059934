/*
 * Rebuilds the short-stay surcharges of a hotel for one year from a comma-separated record. After
 * the hotel's existing entries are deleted, each of up to four nights/price pairs not marked '-'
 * becomes one Kurzzeit with per-day active flags, activated categories and a single price.
 * Get_KurzzeitId looks for a stored entry with the same hotel, active flag, calculation, nights
 * and price type. Such an entry is reloaded and updated instead of inserted only when it exists
 * and the category flags in field 22 equal those of the previous year's record. Errors are logged,
 * mailed and returned as text.
 */
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Functions Klasse für KurzzeitFunctions
    /// </summary>
    public class KurzzeitFunctions
    {
        /// <summary>
        /// Name passed to every load, insert, update and delete call.
        /// </summary>
        private const string WebserviceName = "Update";
        private const string proName = "IxneDex.BusinessLayer/Webservice";

        /// <summary>
        /// KurzzeitFunctions
        /// suche nach Update_Kurzzeit um alle Parameter zu sehen
        /// </summary>
        /// <param name="Kategorie_Ids"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sKurzzeit">Kommagetrennt: [0] Aktivtage des Jahres (je Tag 0/1), [1] Aktiv,
        /// [2]/[4]/[6]/[8] Anzahl Nächte ('-' = nicht belegt), [3]/[5]/[7]/[9] Preis,
        /// [21] Preisart (PC = Prozent), [22] Kategorien (je Kategorie 0/1)
        /// </param>
        /// <param name="iJahr"></param>
        /// <param name="sKurzzeitVorjahr"></param>
        /// <returns></returns>
        public string Update_Kurzzeit(Guid[] Kategorie_Ids, string sHotelId, string sKurzzeit, int iJahr, string sKurzzeitVorjahr = "")
        {
            Functions f = new Functions();
            try
            {
                if (!string.IsNullOrWhiteSpace(sKurzzeit))
                {
                    Admin.Zusatzoptionen.KurzzeitFunctions kf = new Admin.Zusatzoptionen.KurzzeitFunctions();
                    IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions kaf = new IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();
                    // All categories of the hotel, used below to find those priced per room.
                    List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> l_k_alle = kaf.Get_Kategorieliste(sHotelId, false);

                    // Existing entries are deleted before anything is parsed.
                    foreach (IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit l in kf.Get_KurzzeitListe(sHotelId))
                    {
                        kf.Delete_Kurzzeit(l, WebserviceName);
                    }

                    // Day flags are written from 1 January of iJahr, or from today when iJahr is
                    // the current year, so past days of the current year keep their stored values.
                    DateTime DateTime_bereits_Vergangen = new DateTime(iJahr, 1, 1);

                    if (iJahr == DateTime.Now.Year)
                    {
                        DateTime_bereits_Vergangen = DateTime.Now;
                    }

                    string[] s2 = sKurzzeit.Split(Convert.ToChar(","));
                    // The previous year's record is used only to compare field 22.
                    string[] s3 = sKurzzeitVorjahr.Split(Convert.ToChar(","));

                    if (s2.Length > 1)
                    {
                        // The pairs (2,3), (4,5), (6,7) and (8,9) give nights and price for up to
                        // four entries.
                        for (int i = 0; i < 4; i++)
                        {
                            if (f.Get_Daten(s2, 2 + (i * 2)) != "-")
                            {
                                IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit k = kf.Get_Kurzzeit(Guid.Empty, WebserviceName, sHotelId);

                                k.bAktiv = f.Get_Boolean(f.Get_Daten(s2, 1));
                                k.enumBerechnung = IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit.EnumBerechnung.Komplett;
                                k.enumPreisart = Kurzzeit.EnumPreisart.Betrag;
                                k.iSortierung = 0;
                                k.sBez = "Aufpreis Kurzzeitaufenthalt";
                                k.iAnzahlNaechte = f.Get_Integer(f.Get_Daten(s2, 2 + (i * 2)));

                                // Field 21 equal to 'PC' in any letter case switches the price
                                // type to percent; any other value keeps an amount.
                                if (f.Get_Daten(s2, 21).ToUpper() == "PC")
                                {
                                    k.enumPreisart = Kurzzeit.EnumPreisart.Prozent;
                                }

                                // Called after all matching fields are set, because the lookup
                                // compares exactly those fields.
                                Guid gKurzzeitalt = Get_KurzzeitId(k);

                                // Reuse needs both a stored match and unchanged category flags;
                                // the same test chooses between update and insert at the end.
                                if (gKurzzeitalt != Guid.Empty && f.Get_Daten(s2, 22) == f.Get_Daten(s3, 22))
                                {
                                    k = kf.Get_Kurzzeit(gKurzzeitalt, WebserviceName, sHotelId);
                                }

                                //Jahr
                                if (k.L_Z != null && f.Get_Daten(s2, 0) != "")
                                {
                                    Zulassen zulassenAktuell = k.L_Z.FirstOrDefault(o => o.iJahr == iJahr);

                                    if (zulassenAktuell != null && zulassenAktuell.L_A != null)
                                    {
                                        for (DateTime DateTime_Temp = DateTime_bereits_Vergangen.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                        {
                                            Aktiv aktivAktuell = zulassenAktuell.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                            if (aktivAktuell != null)
                                            {
                                                // Field 0 has one character per day of the year,
                                                // e.g. 1 February is day 32 and reads character 31.
                                                aktivAktuell.bAktiv = f.Get_Boolean(f.Get_DatenTeil(s2, 0, DateTime_Temp.DayOfYear - 1, 1));
                                            }
                                        }
                                    }
                                }

                                if (k.L_K != null && Kategorie_Ids.Length > 0)
                                {
                                    for (int iKategorie = 0; iKategorie < Kategorie_Ids.Length; iKategorie++)
                                    {
                                        // Field 22 has one character per category index, aligned
                                        // with Kategorie_Ids.
                                        if (Kategorie_Ids[iKategorie] != Guid.Empty && f.Get_Boolean(f.Get_DatenTeil(s2, 22, iKategorie, 1)))
                                        {
                                            IxneDex.BusinessLayer.Kategorie kk = k.L_K.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorie]);

                                            if (kk != null)
                                            {
                                                kk.bAktiv = true;

                                                IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie k1 = l_k_alle.FirstOrDefault(o => o.Id == Kategorie_Ids[iKategorie]);

                                                // Categories priced per room are switched off again
                                                // even when they are flagged.
                                                if (k1 != null && k1.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer)
                                                {
                                                    kk.bAktiv = false;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (k.L_P != null)
                                {
                                    string sPreis = f.Get_Daten(s2, 3 + (i * 2));
                                    double dPreis = 0;

                                    // The string '0.00' or a value that fails Check_Decimal leaves
                                    // the price at 0.
                                    if (sPreis != "0.00" && f.Check_Decimal(sPreis))
                                    {
                                        // Parsed with en-US rules, so '.' is the decimal
                                        // separator; AllowDecimalPoint alone admits no sign and no
                                        // thousands separator.
                                        dPreis = Convert.ToDouble(decimal.Parse(sPreis, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")));
                                    }

                                    for (int iPreis = 0; iPreis < k.L_P.Count; iPreis++)
                                    {
                                        // Every price entry of the surcharge gets the same value.
                                        k.L_P[iPreis].dPreis = dPreis;
                                    }
                                }

                                if (gKurzzeitalt != Guid.Empty && f.Get_Daten(s2, 22) == f.Get_Daten(s3, 22))
                                {
                                    kf.Update_Kurzzeit(k, WebserviceName);
                                }
                                else
                                {
                                    kf.Insert_Kurzzeit(k, WebserviceName, false);
                                }
                            }
                        }
                    }
                }

                return "Update_Kurzzeit für das Jahr " + iJahr.ToString() + " erfolgreich";
            }
            catch (Exception ex)
            {
                f.Write_ProtokollFehler(sHotelId, proName, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                f.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "Fehler bei Update_Kurzzeit für das Jahr " + iJahr.ToString() + ", bitte Daten überprüfen!";
            }
        }

        /// <summary>
        /// Get KurzzeitId
        /// </summary>
        /// <param name="Kurzzeit_Temp"></param>
        /// <returns></returns>
        public Guid Get_KurzzeitId(IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit Kurzzeit_Temp)
        {
            try
            {
                IxneDex.Database.SqlFunctions sqlf = new IxneDex.Database.SqlFunctions();
                Functions f = new Functions();

                // Matches on the same fields that Update_Kurzzeit sets before the call; the hotel
                // id passes through Check_Eingaben first.
                DataTable DT = sqlf.Get_DataFromDatabase("select KURZZEIT.ID from KURZZEIT where HOTEL_ID='" + f.Check_Eingaben(Kurzzeit_Temp.sHotelId) + "' " +
                                                         "and AKTIV='" + Kurzzeit_Temp.bAktiv.ToString() + "' " +
                                                         "and BERECHNUNG='" + ((int)Kurzzeit_Temp.enumBerechnung).ToString() + "' " +
                                                         "and ANZAHL_NAECHTE='" + Kurzzeit_Temp.iAnzahlNaechte.ToString() + "' " +
                                                         "and PREISART='" + ((int)Kurzzeit_Temp.enumPreisart).ToString() + "'");

                // The loop returns on its first pass, so the first row's ID is used when several
                // rows match.
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    return (Guid)f.Check_NullValues(DT.Rows[i]["ID"], "GUID");
                }

                return Guid.Empty;
            }
            catch (Exception)
            {
                // Any failure yields Guid.Empty, which makes the caller insert a new entry.
                return Guid.Empty;
            }
        }
    }
}

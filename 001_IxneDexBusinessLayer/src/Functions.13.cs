/*
 * Two language-aware lookups and a set of SQL inserters for per-hotel settings tables. The Get
 * methods pick a German or English label from a category object by UI culture, or read a localized
 * label or description column from a DataTable row, falling back to the English column. The Insert
 * methods build INSERT statements by string concatenation and pass them to
 * SqlFunctions.Save_DataToDatabase. The Add methods fill Kategorie, Preis and Zulassen objects in
 * memory, and Add_Aktiv's entries are later written out by Insert_Aktiv. Every method logs
 * exceptions through Write_ProtokollFehler; only Get_BezeichnungKategorieZumAnzeigen swallows
 * them, and the others rethrow.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Data;
using System.Threading;

using IxneDexAdmin = IxneDex.BusinessLayer.Admin.Konfiguration;

using cd = IxneDex.Database;


namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        #region Get
        /// <summary>
        /// Returns sBezDe only when the UI culture name is exactly "de-DE"; any other culture,
        /// "de-AT" included, takes the English branch. Each branch returns the other language when
        /// its own text is null or whitespace, and that other value is returned unchecked, so it
        /// may itself be empty or null. A null category gives "". An exception is logged under
        /// sHotelId and also yields "" instead of propagating.
        /// </summary>
        public String Get_BezeichnungKategorieZumAnzeigen(IxneDexAdmin.Kategorie Kategorie_Temp, String sHotelId)
        {
            try
            {
                if (Kategorie_Temp != null)
                {
                    if (Thread.CurrentThread.CurrentUICulture.Name == "de-DE")
                    {
                        if (!String.IsNullOrWhiteSpace(Kategorie_Temp.sBezDe))
                        {
                            return Kategorie_Temp.sBezDe;
                        }
                        else
                        {
                            return Kategorie_Temp.sBezEn;
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrWhiteSpace(Kategorie_Temp.sBezEn))
                        {
                            return Kategorie_Temp.sBezEn;
                        }
                        else
                        {
                            return Kategorie_Temp.sBezDe;
                        }
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "";
            }
        }

        /// <summary>
        /// Reads the label for row iIndex in the language given by sSprache, matched after trimming
        /// and uppercasing, so " en-us " selects BEZEICHNUNG_ENGLISCH. An out-of-range index or a
        /// missing column throws from the DataTable indexers; the exception is logged with an empty
        /// hotel id and rethrown. A null table or a negative index skips the lookup and returns "".
        /// </summary>
        public String Get_BezeichnungIbe(DataTable DataTable_Temp, Int32 iIndex, String sSprache)
        {
            String sErgebnis = "";

            try
            {
                // A null or blank language is treated as German before the switch runs, so it
                // never reaches the default branch.
                if (String.IsNullOrWhiteSpace(sSprache)) { sSprache = "DE"; }
                if (DataTable_Temp != null && iIndex >= 0)
                {

                    switch (sSprache.Trim().ToUpper())
                    {
                        case "DE":
                        case "DE-DE":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                            break;
                        case "EN":
                        case "EN-US":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                            break;
                        case "IT":
                        case "IT-IT":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ITALIENISCH"], "STRING").ToString();
                            break;
                        case "ES":
                        case "ES-ES":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_SPANISCH"], "STRING").ToString();
                            break;
                        case "FR":
                        case "FR-FR":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_FRANZOESISCH"], "STRING").ToString();
                            break;
                        case "DA":
                        // Both "DA" and "DK" are accepted as short codes for the Danish column.
                        case "DK":
                        case "DA-DK":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_DAENISCH"], "STRING").ToString();
                            break;
                        case "NL":
                        case "NL-NL":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_NIEDERLAENDISCH"], "STRING").ToString();
                            break;
                        case "PL":
                        case "PL-PL":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_POLNISCH"], "STRING").ToString();
                            break;

                        // An unknown code, for example "SV", leaves sErgebnis as "", so only the
                        // English fallback below can fill it.
                        default:
                            break;
                    }

                    // Fallback to the English column when the chosen column gave "", for example
                    // "IT" with an empty Italian value. When English was requested and is empty,
                    // this re-reads the same column and the result stays "".
                    if (sErgebnis == "" && Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString() != "")
                    {
                        sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }

            return sErgebnis;
        }

        /// <summary>
        /// Same selection and fallback as Get_BezeichnungIbe, but it reads the BESCHREIBUNG_*
        /// columns of the row, so the table must have those columns. A missing column throws, and
        /// the exception is logged and rethrown.
        /// </summary>
        public String Get_BeschreibungIbe(DataTable DataTable_Temp, Int32 iIndex, String sSprache)
        {
            String sErgebnis = "";

            try
            {
                if (String.IsNullOrWhiteSpace(sSprache)) { sSprache = "DE"; }
                if (DataTable_Temp != null && iIndex >= 0)
                {
                    switch (sSprache.Trim().ToUpper())
                    {
                        case "DE":
                        case "DE-DE":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_DEUTSCH"], "STRING").ToString();
                            break;
                        case "EN":
                        case "EN-US":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_ENGLISCH"], "STRING").ToString();
                            break;
                        case "IT":
                        case "IT-IT":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_ITALIENISCH"], "STRING").ToString();
                            break;
                        case "ES":
                        case "ES-ES":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_SPANISCH"], "STRING").ToString();
                            break;
                        case "FR":
                        case "FR-FR":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_FRANZOESISCH"], "STRING").ToString();
                            break;
                        case "DA":
                        case "DK":
                        case "DA-DK":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_DAENISCH"], "STRING").ToString();
                            break;
                        case "NL":
                        case "NL-NL":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_NIEDERLAENDISCH"], "STRING").ToString();
                            break;
                        case "PL":
                        case "PL-PL":
                            sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_POLNISCH"], "STRING").ToString();
                            break;

                        default:
                            break;
                    }

                    // If the requested language had no description, or the code was unknown, the
                    // English description is used when it is not "".
                    if (sErgebnis == "" && Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_ENGLISCH"], "STRING").ToString() != "")
                    {
                        sErgebnis = Check_NullValues(DataTable_Temp.Rows[iIndex]["BESCHREIBUNG_ENGLISCH"], "STRING").ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }

            return sErgebnis;
        }
        #endregion

        #region Insert
        /// <summary>
        /// Inserts one price row. sTabelle and sSpalte are placed into the statement as given, and
        /// sSpalte names the column that receives Guid_Einstellung. Only sHotelId and sUser pass
        /// through Check_Eingaben, and every value is wrapped in single quotes. The created and
        /// changed fields both get sUser and the current time. Failures are logged under sHotelId
        /// and rethrown.
        /// </summary>
        public void Insert_Preis(Guid Guid_Preis, Guid Guid_Einstellung, Guid Guid_Kategorie, String sTabelle, String sSpalte, Double dPreis, String sHotelId, String sUser)
        {
            try
            {
                cd.SqlFunctions SqlFunctions_Temp = new cd.SqlFunctions();
                // Double.ToString uses the current culture, so under de-DE 12.5 renders as "12,5";
                // the Replace turns it into "12.5". The DateTime.Now text likewise follows the
                // current culture's date format.
                String sCommand = "insert " + sTabelle + " (ID, HOTEL_ID, " + sSpalte + ", KATEGORIE_ID, PREIS, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) " +
                                    "values('" + Guid_Preis.ToString() + "', '" +  Check_Eingaben(sHotelId, true, -1) + "', '" +  Guid_Einstellung.ToString() + "', '" +  Guid_Kategorie.ToString() + "', '" +  dPreis.ToString().Replace(",", ".") + "', '" +  Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" +  Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                SqlFunctions_Temp.Save_DataToDatabase(sCommand, false);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Overload for activity flags: writes bAktiv into an AKTIV column. bAktiv.ToString()
        /// produces "True" or "False", quoted like the other values. The compiler chooses this
        /// overload over the Int32 one by the type of the sixth argument.
        /// </summary>
        public void Insert_Kategorie(Guid Guid_Temp, Guid Guid_Einstellung, Guid Guid_Kategorie, String sTabelle, String sSpalte, Boolean bAktiv, String sHotelId, String sUser)
        {
            try
            {
                cd.SqlFunctions SqlFunctions_Temp = new cd.SqlFunctions();
                String sCommand = "insert " + sTabelle + "(ID, HOTEL_ID, " + sSpalte + ", KATEGORIE_ID, AKTIV, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) " + 
                                    "values('" + Guid_Temp.ToString() + "', '" +  Check_Eingaben(sHotelId, true, -1) + "', '" +  Guid_Einstellung.ToString() + "', '" +  Guid_Kategorie.ToString() + "', '" +  bAktiv.ToString() + "', '" +  Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" +  Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                SqlFunctions_Temp.Save_DataToDatabase(sCommand, false);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Overload for availability: writes iVerfuegbarkeit as quoted integer text into a
        /// VERFUEGBARKEIT column. Otherwise it builds the statement the same way as the Boolean
        /// overload.
        /// </summary>
        public void Insert_Kategorie(Guid Guid_Temp, Guid Guid_Einstellung, Guid Guid_Kategorie, String sTabelle, String sSpalte, Int32 iVerfuegbarkeit, String sHotelId, String sUser)
        {
            try
            {
                cd.SqlFunctions SqlFunctions_Temp = new cd.SqlFunctions();
                String sCommand = "insert " + sTabelle + "(ID, HOTEL_ID, " + sSpalte + ", KATEGORIE_ID, VERFUEGBARKEIT, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) " +
                                    "values('" + Guid_Temp.ToString() + "', '" +  Check_Eingaben(sHotelId, true, -1) + "', '" +  Guid_Einstellung.ToString() + "', '" +  Guid_Kategorie.ToString() + "', '" +  iVerfuegbarkeit.ToString() + "', '" +  Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" +  Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                SqlFunctions_Temp.Save_DataToDatabase(sCommand, false);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Writes one row holding a flag per day. The column list and the value list are built side
        /// by side, so the i-th TAG column always pairs with the i-th value. JAHR comes from iJahr,
        /// and Guid_Einstellung goes into the column named by sSpalte.
        /// </summary>
        public void Insert_Aktiv(Guid Guid_Aktiv, Guid Guid_Einstellung, Zulassen Zulassen_Temp, String sTabelle, String sSpalte, String sHotelId, String sUser)
        {
            try
            {
                cd.SqlFunctions SqlFunctions_Temp = new cd.SqlFunctions();

                // Sorting by Datum fixes the column order, and the sorted list is assigned back to
                // the passed object, so the caller also sees the reordered L_A.
                Zulassen_Temp.L_A = Zulassen_Temp.L_A.OrderBy(o => o.Datum).ToList();
                String sCommand = "insert " + sTabelle + "(ID, HOTEL_ID, " + sSpalte + ", JAHR, ";
                String sValue = "values('" + Guid_Aktiv.ToString() + "', '" +  Check_Eingaben(sHotelId, true, -1) + "', '" +  Guid_Einstellung.ToString() + "', '" + Zulassen_Temp.iJahr.ToString() + "', ";

                for (int i = 0; i < Zulassen_Temp.L_A.Count; i++)
                {
                    // Column names come from the day of year padded to three digits: 1 February
                    // gives DayOfYear 32, which becomes "TAG032", and 31 December of a leap year
                    // becomes "TAG366".
                    String sDayOfYear = "TAG" + Zulassen_Temp.L_A[i].Datum.DayOfYear.ToString().PadLeft(3, '0');
                    sCommand += sDayOfYear + ", ";
                    sValue += "'" + Zulassen_Temp.L_A[i].bAktiv.ToString() + "', ";
                }

                // Closes the column list with the audit columns. The value string gets the
                // matching four values next, so both lists end with the same count.
                sCommand += "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sValue += "'" + Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" +  Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";

                SqlFunctions_Temp.Save_DataToDatabase(sCommand + sValue, false);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        #endregion

        #region Add
        /// <summary>
        /// Copies the given values onto Kategorie_Temp. Through ref, the caller's variable receives
        /// the assignments. A null reference throws on the first assignment; that exception is
        /// logged with an empty hotel id and rethrown.
        /// </summary>
        public void Add_Kategorie(ref Kategorie Kategorie_Temp, Guid Id, Guid KategorieId, Boolean bAktiv, String sBezeichnung, String sHotelId)
        {
            try
            {
                Kategorie_Temp.Id = Id;
                Kategorie_Temp.sHotelId = sHotelId;
                Kategorie_Temp.KId = KategorieId;
                Kategorie_Temp.bAktiv = bAktiv;
                Kategorie_Temp.sBez = sBezeichnung;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Fills Preis_Temp the same way Add_Kategorie fills a category, with dPreis in place of
        /// the active flag. Errors are logged with an empty hotel id and rethrown.
        /// </summary>
        public void Add_Preis(ref Preis Preis_Temp, Guid Id, Guid KategorieId, Double dPreis, String sBezeichnung, String sHotelId)
        {
            try
            {
                Preis_Temp.Id = Id;
                Preis_Temp.sHotelId = sHotelId;
                Preis_Temp.KId = KategorieId;
                Preis_Temp.sBez = sBezeichnung;
                Preis_Temp.dPreis = dPreis;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Appends one date and flag pair to L_A. Entries may arrive in any order, because
        /// Insert_Aktiv sorts them by Datum before building its columns.
        /// </summary>
        public void Add_Aktiv(ref Zulassen Zulassen_Temp, DateTime DateTime_Temp, Boolean bAktiv)
        {
            try
            {
                Zulassen_Temp.L_A.Add(new Aktiv() { Datum = DateTime_Temp, bAktiv = bAktiv });
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }
        #endregion
    }
}

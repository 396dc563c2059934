/*
 * Reads, creates and updates a hotel's amenity flags, which are kept as a row of the AUSSTATTUNG
 * table with one boolean column per amenity. Get_Ausstattung and Get_AusstattungPortal turn each
 * column of that row, other than ID, HOTEL_ID and the two change columns, into an Ausstattung item
 * through Create_Ausstattung. Create_Ausstattung gets the item's group number, icon file and label
 * from Get_Bereich, Get_Dateiname and Get_Bezeichnung. Get_Ausstattung also calls Check_Liste,
 * which inserts an all-false row when the hotel has none. Update_Ausstattung writes edited flags
 * back by the list's Id. Errors are logged through Write_ProtokollFehler, and every method except
 * Save_Schnellzugriff rethrows them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using IxneDex.Database;
using System.Reflection;
using System.Data;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// Holds no fields; each method creates its own Functions and SqlFunctions helpers for the
    /// length of the call.
    /// </summary>
    public class AusstattungFunctions
    {
        #region [Constructor]
        public AusstattungFunctions()
        { }
        #endregion
        #region [Functions]
        #region [Save_Schnellzugriff]
        /// <summary>
        /// Passes fixed arguments to Set_Schnellzugriff for the given hotel and user: the area
        /// "Ausstattung", the action "Edit", two empty strings, and the two labels "Ausstattung"
        /// and "Equipment".
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions fe = new Functions();

            try
            {
                fe.Set_Schnellzugriff(sHotelId, "Ausstattung", "Edit", "", "", sUser, "Ausstattung", "Equipment");
            }
            catch (Exception e)
            {
                // Unlike the other methods, this catch only logs and does not rethrow, so a caller
                // never learns that the call failed.
                fe.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
        #endregion
        #region [Get_Ausstattung]
        /// <summary>
        /// Builds the full list for editing, with one item for every amenity column of the hotel's
        /// row, whether active or not, sorted by group. If the read yields no items, Check_Liste
        /// first creates the row and fills the list with inactive items. The result then still
        /// carries a new Id and entries.
        /// </summary>
        public AusstattungListe Get_Ausstattung(string sHotelId, string sUser)
        {
            Functions fe = new Functions();
            SqlFunctions se = new SqlFunctions();

            try
            {
                // L_A is allocated before the read so that Create_Ausstattung can append to it and
                // Check_Liste can test its Count.
                AusstattungListe AusstattungListe_Temp = new AusstattungListe();
                AusstattungListe_Temp.L_A = new List<Ausstattung>();

                // The hotel id goes through Check_Eingaben before it is placed between the quotes
                // of the WHERE clause.
                string sSQL = "select * from AUSSTATTUNG where HOTEL_ID='" + fe.Check_Eingaben(sHotelId, true, -1) + "'";
                // An empty result leaves L_A empty, and the Check_Liste call further down reacts
                // to that.
                DataTable dt = se.Get_DataFromDatabase(sSQL);

                // Normally only one row matches. If several rows match, Id and sHotelId end up
                // taken from the last row, and the items of all rows are appended one after
                // another.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The value from Check_NullValues with the "GUID" tag is cast straight to
                    // Guid. This Id is the key that Update_Ausstattung later uses in its WHERE
                    // clause.
                    AusstattungListe_Temp.Id = (Guid)fe.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                    // This must be set before the column loop, because Create_Ausstattung passes
                    // the list's sHotelId on to the three lookups and to their error logging.
                    AusstattungListe_Temp.sHotelId = fe.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        // Captions are trimmed and upper-cased before being compared. Every column
                        // except the key, the hotel id and the GEAENDERT_VON/GEAENDERT_DATUM
                        // columns is treated as a boolean amenity flag.
                        if (dt.Columns[j].Caption.Trim().ToUpper() != "ID" && dt.Columns[j].Caption.Trim().ToUpper() != "HOTEL_ID" &&
                            dt.Columns[j].Caption.Trim().ToUpper() != "GEAENDERT_VON" && dt.Columns[j].Caption.Trim().ToUpper() != "GEAENDERT_DATUM")
                        {
                            // The column caption serves both as the cell key and as sSpalte, the
                            // amenity key that the lookups switch on.
                            Create_Ausstattung(ref AusstattungListe_Temp, Convert.ToBoolean(fe.Check_NullValues(dt.Rows[i][dt.Columns[j].Caption], "BOOL")), dt.Columns[j].Caption);
                        }
                    }
                }

                // Runs after the read and does something only when L_A is still empty, for example
                // for a hotel with no AUSSTATTUNG row.
                Check_Liste(ref AusstattungListe_Temp, sHotelId, sUser);

                if (AusstattungListe_Temp.L_A != null)
                {
                    // Sorts items by Get_Bereich number, so unknown columns with 99 come last.
                    // LINQ OrderBy is stable, so within a group the table's column order is kept.
                    // Example: GARTEN (0) comes before AUTO (1), which comes before SAUNA (9).
                    AusstattungListe_Temp.L_A = AusstattungListe_Temp.L_A.AsEnumerable().OrderBy(o => o.iBereich).ToList();
                }

                return AusstattungListe_Temp;
            }
            catch (Exception e)
            {
                fe.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // A bare throw rethrows the original exception with its stack trace after it has
                // been logged.
                throw;
            }
        }
        #endregion
        #region [Get_AusstattungPortal]
        /// <summary>
        /// Returns only the amenities whose flag is true, in the table's column order and unsorted.
        /// No default row is created, so a hotel without a row yields an empty list.
        /// </summary>
        public List<Ausstattung> Get_AusstattungPortal(string sHotelId)
        {
            Functions fe = new Functions();
            SqlFunctions se = new SqlFunctions();

            try
            {
                // The list's sHotelId is never set here, so the lookups inside Create_Ausstattung
                // receive null. They use that value only in their error logging.
                AusstattungListe AusstattungListe_Temp = new AusstattungListe();
                AusstattungListe_Temp.L_A = new List<Ausstattung>();

                string sSQL = "select * from AUSSTATTUNG where HOTEL_ID='" + fe.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = se.Get_DataFromDatabase(sSQL);

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Unlike Get_Ausstattung, Id and sHotelId are not copied from the row, because
                    // only L_A is returned.
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        if (dt.Columns[j].Caption.Trim().ToUpper() != "ID" && dt.Columns[j].Caption.Trim().ToUpper() != "HOTEL_ID" &&
                            dt.Columns[j].Caption.Trim().ToUpper() != "GEAENDERT_VON" && dt.Columns[j].Caption.Trim().ToUpper() != "GEAENDERT_DATUM")
                        {
                            bool bAktiv = Convert.ToBoolean(fe.Check_NullValues(dt.Rows[i][dt.Columns[j].Caption], "BOOL"));

                            // Inactive flags are dropped here, so no item is built for them at
                            // all.
                            if (bAktiv)
                            {
                                Create_Ausstattung(ref AusstattungListe_Temp, bAktiv, dt.Columns[j].Caption);
                            }
                        }
                    }
                }

                return AusstattungListe_Temp.L_A;
            }
            catch (Exception e)
            {
                fe.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        #endregion
        #region [Update_Ausstattung]
        /// <summary>
        /// Writes every known flag of the list into the row whose ID equals the list's Id, then
        /// records the whole list through Write_ProtokollDaten under the action "BEARBEITEN". A
        /// null list does nothing. A list with null L_A skips the UPDATE but is still logged.
        /// </summary>
        public void Update_Ausstattung(AusstattungListe AusstattungListe_Temp, string sUser)
        {
            Functions fe = new Functions();
            SqlFunctions se = new SqlFunctions();

            try
            {
                if (AusstattungListe_Temp != null)
                {
                    if (AusstattungListe_Temp.L_A != null)
                    {
                        string sSQL = "update AUSSTATTUNG set ";

                        for (int i = 0; i < AusstattungListe_Temp.L_A.Count; i++)
                        {
                            // Nur bekannte Spalten übernehmen
                            if (Get_Dateiname(AusstattungListe_Temp.L_A[i].sSpalte, AusstattungListe_Temp.sHotelId) != "")
                            {
                                // Get_Dateiname acts as the whitelist, so only sSpalte values that
                                // have an icon name become column names. Example: sSpalte "POOL"
                                // with bAktiv true appends POOL='True', to the statement.
                                sSQL = sSQL + AusstattungListe_Temp.L_A[i].sSpalte + "='" + AusstattungListe_Temp.L_A[i].bAktiv.ToString() + "', ";
                            }
                        }

                        // The change columns close the comma left by the last SET entry, so the
                        // statement stays valid even when no amenity column was added. The
                        // timestamp is DateTime.Now formatted with the current culture. The row is
                        // matched by ID only, not by HOTEL_ID.
                        sSQL = sSQL + "GEAENDERT_VON='" + fe.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + AusstattungListe_Temp.Id.ToString() + "'";
                        se.Save_DataToDatabase(sSQL, false);
                    }

                    // Logging happens after the UPDATE, so a failing statement jumps to the catch
                    // and no data log is written.
                    XmlSerializer xmlS = new XmlSerializer(typeof(AusstattungListe));
                    fe.Write_ProtokollDaten(xmlS, AusstattungListe_Temp, "BEARBEITEN", "Ausstattung", sUser, AusstattungListe_Temp.sHotelId, AusstattungListe_Temp.Id.ToString(), "");
                }
            }
            catch (Exception e)
            {
                // The list cannot be null here, because with a null list nothing inside the try
                // can throw.
                fe.Write_ProtokollFehler(AusstattungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        #endregion
        #region [Checks]
        #region [Create_Ausstattung]
        /// <summary>
        /// Appends one item for a column name to L_A, filling in the group, icon file and label
        /// from the three lookups keyed by sSpalte and setting the given flag. L_A must already
        /// exist. An unknown name still produces an item, with iBereich 99 and an empty name and
        /// label.
        /// </summary>
        private void Create_Ausstattung(ref AusstattungListe AusstattungListe_Temp, bool bAktiv, string sSpalte)
        {
            Functions fe = new Functions();

            try
            {
                Ausstattung Ausstattung_Temp = new Ausstattung()
                {
                    iBereich = Get_Bereich(sSpalte, AusstattungListe_Temp.sHotelId),
                    sName = Get_Dateiname(sSpalte, AusstattungListe_Temp.sHotelId),
                    bAktiv = bAktiv,
                    sBez = Get_Bezeichnung(sSpalte, AusstattungListe_Temp.sHotelId),
                    sSpalte = sSpalte
                };

                // Only L_A is changed; the list's Id and sHotelId are left as the caller set them.
                AusstattungListe_Temp.L_A.Add(Ausstattung_Temp);
            }
            catch (Exception e)
            {
                fe.Write_ProtokollFehler(AusstattungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        #endregion
        #region [Get_Bereich]
        /// <summary>
        /// Maps an amenity column name, trimmed and matched case-insensitively, to a group number
        /// from 0 to 9, which Get_Ausstattung sorts by. Unknown names yield 99 and null yields 0.
        /// Example: " transfer_bahnhof" becomes TRANSFER_BAHNHOF and returns 7.
        /// </summary>
        public int Get_Bereich(string sSpalte, string sHotelId)
        {
            Functions fe = new Functions();

            try
            {
                if (sSpalte != null)
                {
                    switch (sSpalte.Trim().ToUpper())
                    {
                        case "GARTEN":
                        case "KLIMAANLAGE":
                        case "MEERBLICK":
                        case "HAUSTIERE":
                        case "SPIELPLATZ":
                        case "POOL":
                        case "WLAN":
                        case "INTERNET":
                        case "TV":
                            //Hotelausstattung allgemein
                            return 0;
                        case "AUTO":
                        case "BUS":
                        case "ZUG":

                            return 1;
                        case "KREDITKARTE":
                        case "BARZAHLUNG":
                        case "UEBERWEISUNG":
                        case "ECKARTE":

                            return 2;
                        case "ITALIENISCH":
                        case "ENGLISCH":
                        case "SPANISCH":
                        case "FRANZOESISCH":
                        case "DEUTSCH":

                            return 3;
                        case "BERG":
                        case "MEER":
                        case "SEE":
                        case "ZENTRUM":

                            return 4;
                        case "PARKPLATZ":
                        case "TIEFGARAGE":

                            return 5;
                        case "RESTAURANT":
                        case "CAFE":
                        case "CLUB":
                        case "BAR":
                        case "UEBERNACHTUNG_FRUEHSTUECK":
                        case "UEBERNACHTUNG_HALBPENSION":
                        case "UEBERNACHTUNG_VOLLPENSION":
                        case "UEBERNACHTUNG_ALLINCLUSIVE":
                        case "UEBERNACHTUNG_UEBERNACHTUNG":

                            return 6;
                        case "TRANSFER":
                        case "BABYSITTERSERVICE":
                        case "TRANSFER_BAHNHOF":
                        case "TRANSFER_SKILIFT":
                        case "GEPAECKTRANSPORT":
                        case "TRANSFER_FLUGHAFEN":
                        case "WILLKOMMENSGETRAENK":
                        case "KINDERBETREUUNG":

                            return 7;
                        case "TENNIS":
                        case "SKIFAHREN":
                        case "GOLF":
                        case "BOOTSVERLEIH":
                        case "WANDERMOEGLICHKEIT":
                        case "FITNESSCENTER":
                        case "FAHRRADVERLEIH":

                            return 8;
                        case "WHIRLPOOL":
                        case "SOLARIUM":
                        case "HOTSTONE":
                        case "MASSAGE":
                        case "GESICHTSBEHANDLUNG":
                        case "SAUNA":

                            return 9;
                        // A new amenity column that is not listed here gets 99 and sorts after all
                        // the groups.
                        default:
                            //Nicht gesetzt
                            return 99;
                    }
                }
                else
                {

                    // A null name shares group 0 with the first group rather than getting the 99
                    // used for unknown names.
                    return 0;
                }
            }
            catch (Exception e)
            {
                fe.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        #endregion
        #region [Get_Dateiname]
        /// <summary>
        /// Returns the icon file name for an amenity column, matched trimmed and upper-cased, or ""
        /// for null or unknown names. Example: "restaurant" returns "Restaurant2.png".
        /// Update_Ausstattung treats "" as an unknown column.
        /// </summary>
        public string Get_Dateiname(string sSpalte, string sHotelId)
        {
            Functions fe = new Functions();

            try
            {
                if (sSpalte != null)
                {
                    switch (sSpalte.Trim().ToUpper())
                    {
                        case "GARTEN":
                            return "Garten.png";
                        case "KLIMAANLAGE":
                            return "Klimaanlage.png";
                        case "MEERBLICK":
                            return "Meerblick.png";
                        case "SPIELPLATZ":
                            return "Spielplatz.png";
                        case "POOL":
                            return "Pool.png";
                        case "WLAN":
                            return "WLAN.png";
                        case "INTERNET":
                            return "Internet.png";
                        case "TV":
                            return "TV.png";
                        case "HAUSTIERE":
                            return "Haustiere.png";
                        case "AUTO":
                            return "Auto.png";
                        case "BUS":
                            return "Bus.png";
                        case "ZUG":
                            return "Zug.png";
                        case "BARZAHLUNG":
                            return "Barzahlung.png";
                        case "UEBERWEISUNG":
                            return "Ueberweisung.png";
                        case "KREDITKARTE":
                            return "Kreditkarte.png";
                        case "ECKARTE":
                            return "ECKarte.png";
                        case "DEUTSCH":
                            return "Flagge_Deutschland.png";
                        case "ENGLISCH":
                            return "Flagge_England.png";
                        case "FRANZOESISCH":
                            return "Flagge_Fankreich.png";
                        case "SPANISCH":
                            return "Flagge_Spanien.png";
                        case "ITALIENISCH":
                            return "Flagge_Italien.png";
                        case "BERG":
                            return "Berg.png";
                        case "SEE":
                            return "See.png";
                        case "ZENTRUM":
                            return "Zentrum.png";
                        case "MEER":
                            return "Meer.png";
                        case "PARKPLATZ":
                            return "Parkplatz.png";
                        case "TIEFGARAGE":
                            return "Tiefgarage.png";
                        case "RESTAURANT":
                            return "Restaurant2.png";
                        case "CAFE":
                            return "Cafe.png";
                        case "UEBERNACHTUNG_FRUEHSTUECK":
                            return "Uebernachtung_Fruehstueck.png";
                        case "UEBERNACHTUNG_HALBPENSION":
                            return "Uebernachtung_Halbpension.png";
                        case "UEBERNACHTUNG_VOLLPENSION":
                            return "Uebernachtung_Vollpension.png";
                        case "UEBERNACHTUNG_ALLINCLUSIVE":
                            return "Uebernachtung_All_Inclusive.png";
                        case "UEBERNACHTUNG_UEBERNACHTUNG":
                            return "Uebernachtung_Uebernachtung.png";
                        case "BABYSITTERSERVICE":
                            return "Babysitterservice.png";
                        case "TRANSFER":
                            return "Transfer.png";
                        case "TRANSFER_BAHNHOF":
                            return "Transfer_Bahnhof.png";
                        case "TRANSFER_FLUGHAFEN":
                            return "Transfer_Flughafen.png";
                        case "TRANSFER_SKILIFT":
                            return "Transfer_Skilift.png";
                        case "WILLKOMMENSGETRAENK":
                            return "Willkommensgetraenk.png";
                        case "GEPAECKTRANSPORT":
                            return "Gepaecktransport.png";
                        case "KINDERBETREUUNG":
                            return "Kinderbetreuung.png";
                        case "FITNESSCENTER":
                            return "Fitnesscenter.png";
                        case "GOLF":
                            return "Golf.png";
                        case "BAR":
                            return "Bar.png";
                        case "CLUB":
                            return "Club.png";
                        case "SKIFAHREN":
                            return "Skifahren.png";
                        case "TENNIS":
                            return "Tennis.png";
                        case "WANDERMOEGLICHKEIT":
                            return "Wandermoeglichkeit.png";
                        case "FAHRRADVERLEIH":
                            return "Fahrradverleih.png";
                        case "BOOTSVERLEIH":
                            return "Bootsverleih.png";
                        case "SAUNA":
                            return "Sauna.png";
                        case "MASSAGE":
                            return "Massage.png";
                        case "GESICHTSBEHANDLUNG":
                            return "Gesichtsbehandlung.png";
                        case "SOLARIUM":
                            return "Solarium.png";
                        case "HOTSTONE":
                            return "Hot_Stone.png";
                        case "WHIRLPOOL":
                            return "Whirlpool.png";
                        // A column missing here gets no icon and is left out of
                        // Update_Ausstattung's UPDATE, so its flag is never saved.
                        default:

                            return "";
                    }
                }
                else
                {

                    return "";
                }
            }
            catch (Exception e)
            {
                fe.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the display label for an amenity column from the Translation.Admin.Beschriftung
        /// resources, or "" for null or unknown names. Example: "Sauna" is upper-cased to SAUNA and
        /// returns the Sauna resource.
        /// </summary>
        public string Get_Bezeichnung(string sSpalte, string sHotelId)
        {
            Functions fe = new Functions();

            try
            {
                if (sSpalte != null)
                {
                    switch (sSpalte.ToUpper())
                    {
                        case "GARTEN":
                            return Translation.Admin.Beschriftung.Garten;
                        case "KLIMAANLAGE":
                            return Translation.Admin.Beschriftung.Klimaanlage;
                        case "MEERBLICK":
                            return Translation.Admin.Beschriftung.Meerblick;
                        case "SPIELPLATZ":
                            return Translation.Admin.Beschriftung.Spielplatz;
                        case "POOL":
                            return Translation.Admin.Beschriftung.Pool;
                        case "WLAN":
                            return Translation.Admin.Beschriftung.Wlan;
                        case "INTERNET":
                            return Translation.Admin.Beschriftung.Internet;
                        case "TV":
                            return Translation.Admin.Beschriftung.Tv;
                        case "HAUSTIERE":
                            return Translation.Admin.Beschriftung.Haustiere;
                        case "AUTO":
                            return Translation.Admin.Beschriftung.Auto;
                        case "BUS":
                            return Translation.Admin.Beschriftung.Bus;
                        case "ZUG":
                            return Translation.Admin.Beschriftung.Zug;
                        case "BARZAHLUNG":
                            return Translation.Admin.Beschriftung.Barzahlung;
                        case "UEBERWEISUNG":
                            return Translation.Admin.Beschriftung.Ueberweisung;
                        case "KREDITKARTE":
                            return Translation.Admin.Beschriftung.Kreditkarte;
                        case "ECKARTE":
                            return Translation.Admin.Beschriftung.ECKarte;
                        case "DEUTSCH":
                            return Translation.Admin.Beschriftung.Deutsch;
                        case "ENGLISCH":
                            return Translation.Admin.Beschriftung.Englisch;
                        case "FRANZOESISCH":
                            return Translation.Admin.Beschriftung.Franzoesisch;
                        case "SPANISCH":
                            return Translation.Admin.Beschriftung.Spanisch;
                        case "ITALIENISCH":
                            return Translation.Admin.Beschriftung.Italienisch;
                        case "BERG":
                            // Resource names do not always match the column names. BERG, SEE and
                            // MEER use AmBerg, AmSee and AmMeer; BABYSITTERSERVICE uses
                            // Babysitter; WANDERMOEGLICHKEIT uses Wandern.
                            return Translation.Admin.Beschriftung.AmBerg;
                        case "SEE":
                            return Translation.Admin.Beschriftung.AmSee;
                        case "ZENTRUM":
                            return Translation.Admin.Beschriftung.Zentrum;
                        case "MEER":
                            return Translation.Admin.Beschriftung.AmMeer;
                        case "PARKPLATZ":
                            return Translation.Admin.Beschriftung.Parkplatz;
                        case "TIEFGARAGE":
                            return Translation.Admin.Beschriftung.Tiefgarage;
                        case "RESTAURANT":
                            return Translation.Admin.Beschriftung.Restaurant;
                        case "CAFE":
                            return Translation.Admin.Beschriftung.Cafe;
                        case "UEBERNACHTUNG_FRUEHSTUECK":
                            return Translation.Admin.Beschriftung.UebernachtungFruehstueck;
                        case "UEBERNACHTUNG_HALBPENSION":
                            return Translation.Admin.Beschriftung.UebernachtungHalbpension;
                        case "UEBERNACHTUNG_VOLLPENSION":
                            return Translation.Admin.Beschriftung.UebernachtungVollpension;
                        case "UEBERNACHTUNG_ALLINCLUSIVE":
                            return Translation.Admin.Beschriftung.UebernachtungAllInclusive;
                        case "UEBERNACHTUNG_UEBERNACHTUNG":
                            return Translation.Admin.Beschriftung.Uebernachtung;
                        case "BABYSITTERSERVICE":
                            return Translation.Admin.Beschriftung.Babysitter;
                        case "TRANSFER":
                            return Translation.Admin.Beschriftung.Transfer;
                        case "TRANSFER_BAHNHOF":
                            return Translation.Admin.Beschriftung.TransferBahnhof;
                        case "TRANSFER_FLUGHAFEN":
                            return Translation.Admin.Beschriftung.TransferFlughafen;
                        case "TRANSFER_SKILIFT":
                            return Translation.Admin.Beschriftung.TransferSkilift;
                        case "WILLKOMMENSGETRAENK":
                            return Translation.Admin.Beschriftung.Willkommensgetraenk;
                        case "GEPAECKTRANSPORT":
                            return Translation.Admin.Beschriftung.Gepaecktransport;
                        case "KINDERBETREUUNG":
                            return Translation.Admin.Beschriftung.Kinderbetreuung;
                        case "FITNESSCENTER":
                            return Translation.Admin.Beschriftung.Fitnesscenter;
                        case "GOLF":
                            return Translation.Admin.Beschriftung.Golf;
                        case "BAR":
                            return Translation.Admin.Beschriftung.Bar;
                        case "CLUB":
                            return Translation.Admin.Beschriftung.Club;
                        case "SKIFAHREN":
                            return Translation.Admin.Beschriftung.Skifahren;
                        case "TENNIS":
                            return Translation.Admin.Beschriftung.Tennis;
                        case "WANDERMOEGLICHKEIT":
                            return Translation.Admin.Beschriftung.Wandern;
                        case "FAHRRADVERLEIH":
                            return Translation.Admin.Beschriftung.Fahrradverleih;
                        case "BOOTSVERLEIH":
                            return Translation.Admin.Beschriftung.Bootsverleih;
                        case "SAUNA":
                            return Translation.Admin.Beschriftung.Sauna;
                        case "MASSAGE":
                            return Translation.Admin.Beschriftung.Massage;
                        case "GESICHTSBEHANDLUNG":
                            return Translation.Admin.Beschriftung.Gesichtsbehandlung;
                        case "SOLARIUM":
                            return Translation.Admin.Beschriftung.Solarium;
                        case "HOTSTONE":
                            return Translation.Admin.Beschriftung.HotStone;
                        case "WHIRLPOOL":
                            return Translation.Admin.Beschriftung.Whirlpool;
                        default:

                            return "";
                    }
                }
                else
                {

                    return "";
                }
            }
            catch (Exception e)
            {
                fe.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        #endregion
        #region [Check_Liste]
        /// <summary>
        /// Creates the default data when the list came back empty. It gives the list a new Guid and
        /// the hotel id, inserts an AUSSTATTUNG row with every amenity column set to 'False', adds
        /// an inactive item for each of these columns, and logs the new list under the action
        /// "ERSTELLEN". A null or non-empty L_A leaves everything unchanged.
        /// </summary>
        private void Check_Liste(ref AusstattungListe AusstattungListe_Temp, string sHotelId, string sUser)
        {
            Functions fe = new Functions();
            SqlFunctions se = new SqlFunctions();

            try
            {
                if (AusstattungListe_Temp.L_A != null)
                {
                    // A row that exists but has no amenity columns also leaves L_A empty, and that
                    // case lands here as well.
                    if (AusstattungListe_Temp.L_A.Count == 0)
                    {
                        // The Id is assigned before the INSERT, so the database row and the
                        // returned list share it, and Update_Ausstattung later targets this Id.
                        AusstattungListe_Temp.Id = Guid.NewGuid();
                        AusstattungListe_Temp.sHotelId = sHotelId;

                        // Neuen Daten Datensatz für das Hotel anlegen falls es noch keinen gibt
                        string sSQL = "insert AUSSTATTUNG (ID, HOTEL_ID, GARTEN, KLIMAANLAGE, MEERBLICK, SPIELPLATZ, POOL, WLAN, INTERNET, TV, HAUSTIERE, AUTO, " +
                                      "BUS, ZUG, BARZAHLUNG, UEBERWEISUNG, KREDITKARTE, DEUTSCH, ENGLISCH, FRANZOESISCH, SPANISCH, ITALIENISCH, BERG, SEE, " +
                                      "ZENTRUM, MEER, PARKPLATZ, TIEFGARAGE, RESTAURANT, CAFE, UEBERNACHTUNG_FRUEHSTUECK, UEBERNACHTUNG_HALBPENSION, UEBERNACHTUNG_VOLLPENSION, " +
                                      "UEBERNACHTUNG_ALLINCLUSIVE, UEBERNACHTUNG_UEBERNACHTUNG, BABYSITTERSERVICE, TRANSFER, TRANSFER_BAHNHOF, TRANSFER_FLUGHAFEN, TRANSFER_SKILIFT, " +
                                      "WILLKOMMENSGETRAENK, GEPAECKTRANSPORT, KINDERBETREUUNG, FITNESSCENTER, GOLF, BAR, CLUB, SKIFAHREN, TENNIS, " +
                                      "WANDERMOEGLICHKEIT, FAHRRADVERLEIH, BOOTSVERLEIH, SAUNA, MASSAGE, GESICHTSBEHANDLUNG, SOLARIUM, HOTSTONE, " +
                                      "WHIRLPOOL, ECKARTE, GEAENDERT_VON, GEAENDERT_DATUM) values(" +
                                      "'" + AusstattungListe_Temp.Id.ToString() + "', '" + fe.Check_Eingaben(AusstattungListe_Temp.sHotelId, true, -1) + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', '" + false.ToString() + "', " +
                                      "'" + fe.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";

                        // The column list and the values must match in count and order; each
                        // amenity value is the text of false.ToString(). The row is inserted
                        // before the items are built, so if the INSERT throws, L_A stays empty and
                        // the error is logged and rethrown.
                        se.Save_DataToDatabase(sSQL, false);

                        // These calls cover the same amenity columns as the INSERT. A new column
                        // therefore has to be added to the INSERT, to these calls and to the three
                        // lookups. Their order only matters within a group, because
                        // Get_Ausstattung sorts by iBereich afterwards.
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "GARTEN");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "KLIMAANLAGE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "MEERBLICK");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "SPIELPLATZ");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "POOL");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "WLAN");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "INTERNET");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "TV");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "HAUSTIERE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "AUTO");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "BUS");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "ZUG");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "BARZAHLUNG");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "UEBERWEISUNG");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "KREDITKARTE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "ECKARTE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "DEUTSCH");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "ENGLISCH");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "FRANZOESISCH");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "SPANISCH");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "ITALIENISCH");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "BERG");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "SEE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "ZENTRUM");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "MEER");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "PARKPLATZ");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "TIEFGARAGE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "RESTAURANT");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "CAFE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "UEBERNACHTUNG_FRUEHSTUECK");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "UEBERNACHTUNG_HALBPENSION");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "UEBERNACHTUNG_VOLLPENSION");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "UEBERNACHTUNG_ALLINCLUSIVE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "UEBERNACHTUNG_UEBERNACHTUNG");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "BABYSITTERSERVICE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "TRANSFER");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "TRANSFER_BAHNHOF");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "TRANSFER_FLUGHAFEN");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "TRANSFER_SKILIFT");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "WILLKOMMENSGETRAENK");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "GEPAECKTRANSPORT");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "KINDERBETREUUNG");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "FITNESSCENTER");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "GOLF");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "BAR");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "CLUB");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "SKIFAHREN");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "TENNIS");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "WANDERMOEGLICHKEIT");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "FAHRRADVERLEIH");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "BOOTSVERLEIH");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "SAUNA");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "MASSAGE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "GESICHTSBEHANDLUNG");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "SOLARIUM");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "HOTSTONE");
                        Create_Ausstattung(ref AusstattungListe_Temp, false, "WHIRLPOOL");

                        // Logging runs after every item has been added, so the logged list
                        // contains the complete default set.
                        XmlSerializer xmlS = new XmlSerializer(typeof(AusstattungListe));
                        fe.Write_ProtokollDaten(xmlS, AusstattungListe_Temp, "ERSTELLEN", "Ausstattung", sUser, AusstattungListe_Temp.sHotelId, AusstattungListe_Temp.Id.ToString(), "");
                    }
                }
            }
            catch (Exception e)
            {
                fe.Write_ProtokollFehler(AusstattungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}

/*
 * Loads and saves one offer-manager layout per hotel in the ANGEBOTMANAGER_LAYOUT table, keyed by
 * HOTEL_ID. The layout holds background and font colors for bright, dark, room, menu, request mask
 * and request-mask button, plus a font choice. Get_AngebotmanagerLayout reads the row and fills
 * empty request-mask colors with defaults. InsertOrUpdateData writes the layout back by updating
 * the existing row or inserting a new one, then logs the saved object. Save_Schnellzugriff passes
 * fixed values to Functions.Set_Schnellzugriff, and every method creates its own Functions and
 * SqlFunctions helpers, so no state is kept between calls.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    /// <summary>
    /// Funktionen des Angebotmanager Layouts
    /// </summary>
    public class AngebotmanagerLayoutFunctions
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public AngebotmanagerLayoutFunctions ()
        {
        }

        /// <summary>
        /// Schnellzugriff speichern
        /// </summary>
        /// <param name="sHotelId">Hotel Id</param>
        /// <param name="sUser">Benutzer</param>
        public void Save_Schnellzugriff (string sHotelId, string sUser)
        {
            // Created before the try so that the catch block can still use it to log the error.
            Functions Functions = new Functions ();
            
            try
            {
                // Apart from hotel and user, every argument is fixed: the key "AMLayout", the
                // action "Edit", two empty strings and a German and an English caption. Any
                // exception is logged and then dropped, so the caller gets no sign of failure.
                Functions.Set_Schnellzugriff(sHotelId, "AMLayout", "Edit", "", "", sUser, "Angebotmanager - Layout", "Offer manager - layout");
            }
            catch (Exception exp)
            {
                Functions.Write_ProtokollFehler (sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType ().ToString (), System.Reflection.MethodBase.GetCurrentMethod ().Name, exp.Message, exp.StackTrace);
            }
        }

        /// <summary>
        /// Angebotmanager Layout auslesen
        /// </summary>
        /// <param name="sHotelId">Hotel Id</param>
        /// <returns>Angebotmanager Layout</returns>
        public AngebotmanagerLayout Get_AngebotmanagerLayout (string sHotelId)
        {
            // Both helpers are created outside the try because the catch block needs Functions for
            // logging.
            Functions Functions = new Functions ();
            SqlFunctions SqlFunctions = new SqlFunctions ();
            
            try
            {
                // The hotel id is set first, so the caller gets an object carrying it even when no
                // row matches; all other fields keep the defaults of the class.
                AngebotmanagerLayout AngebotmanagerLayout = new AngebotmanagerLayout () { sHotelId = sHotelId };

                // With a null id no query runs and the object comes back with nothing but the null
                // hotel id.
                if (sHotelId != null)
                {
                    // The hotel id passes through Check_Eingaben before it is placed inside the
                    // quoted WHERE value.
                    DataTable TableDaten = SqlFunctions.Get_DataFromDatabase ("select * from ANGEBOTMANAGER_LAYOUT where HOTEL_ID='" + Functions.Check_Eingaben (sHotelId, true, - 1) + "'");

                    // Each row overwrites every field, so if several rows match the hotel the last
                    // one returned wins; zero rows leave the object as built above.
                    for (int iRow = 0; iRow < TableDaten.Rows.Count; iRow ++)
                    {
                        // Each column goes through Check_NullValues with a type tag and is then
                        // cast or turned into a string; the request-mask strings are compared with
                        // "" further down.
                        AngebotmanagerLayout.Id = (Guid) Functions.Check_NullValues (TableDaten.Rows[iRow]["ID"], "GUID");
                        AngebotmanagerLayout.sHotelId = Functions.Check_NullValues (TableDaten.Rows[iRow]["HOTEL_ID"], "STRING").ToString ();

                        AngebotmanagerLayout.sBackgroundColorBright = Functions.Check_NullValues (TableDaten.Rows[iRow]["BACKGROUND_COLOR_BRIGHT"], "STRING").ToString ();
                        AngebotmanagerLayout.sBackgroundColorBrightHover = Functions.Check_NullValues (TableDaten.Rows[iRow]["BACKGROUND_COLOR_BRIGHT_HOVER"], "STRING").ToString ();
                        AngebotmanagerLayout.sBackgroundColorDark = Functions.Check_NullValues (TableDaten.Rows[iRow]["BACKGROUND_COLOR_DARK"], "STRING").ToString ();
                        AngebotmanagerLayout.sBackgroundColorDarkHover = Functions.Check_NullValues (TableDaten.Rows[iRow]["BACKGROUND_COLOR_DARK_HOVER"], "STRING").ToString ();
                        AngebotmanagerLayout.sBackgroundColorRoom = Functions.Check_NullValues (TableDaten.Rows[iRow]["BACKGROUND_COLOR_ROOM"], "STRING").ToString ();
                        AngebotmanagerLayout.sBackgroundColorMenu = Functions.Check_NullValues (TableDaten.Rows[iRow]["BACKGROUND_COLOR_MENU"], "STRING").ToString ();

                        AngebotmanagerLayout.sFontColorBlue = Functions.Check_NullValues (TableDaten.Rows[iRow]["FONT_COLOR_BLUE"], "STRING").ToString ();
                        AngebotmanagerLayout.sFontColorBright = Functions.Check_NullValues (TableDaten.Rows[iRow]["FONT_COLOR_BRIGHT"], "STRING").ToString ();
                        AngebotmanagerLayout.sFontColorDark = Functions.Check_NullValues (TableDaten.Rows[iRow]["FONT_COLOR_DARK"], "STRING").ToString ();
                        AngebotmanagerLayout.sFontColorGray = Functions.Check_NullValues (TableDaten.Rows[iRow]["FONT_COLOR_GRAY"], "STRING").ToString ();
                        AngebotmanagerLayout.sFontColorRoom = Functions.Check_NullValues (TableDaten.Rows[iRow]["FONT_COLOR_ROOM"], "STRING").ToString ();
                        AngebotmanagerLayout.sFontColorMenu = Functions.Check_NullValues (TableDaten.Rows[iRow]["FONT_COLOR_MENU"], "STRING").ToString ();

                        AngebotmanagerLayout.sBackgroundColorRequestMask = Functions.Check_NullValues (TableDaten.Rows[iRow]["BACKGROUND_COLOR_REQUESTMASK"], "STRING").ToString ();
                        AngebotmanagerLayout.sFontColorRequestMask = Functions.Check_NullValues (TableDaten.Rows[iRow]["FONT_COLOR_REQUESTMASK"], "STRING").ToString ();

                        AngebotmanagerLayout.sBackgroundColorButtonRequestMask = Functions.Check_NullValues (TableDaten.Rows[iRow]["BACKGROUND_COLOR_BUTTON_REQUESTMASK"], "STRING").ToString ();
                        AngebotmanagerLayout.sFontColorButtonRequestMask = Functions.Check_NullValues (TableDaten.Rows[iRow]["FONT_COLOR_BUTTON_REQUESTMASK"], "STRING").ToString ();

                        // The stored integer is cast straight to EnumSchriftart, so it relies on
                        // the enum's declaration order: 0 gives Arial and 8 gives TimesNewRoman. A
                        // number outside 0 to 9 still casts without error but matches no named
                        // member.
                        AngebotmanagerLayout.enumSchriftart = (EnumSchriftart) Functions.Check_NullValues (TableDaten.Rows[iRow]["SCHRIFTART"], "INT");

                        // Rows whose GEAENDERT_DATUM lies before a fixed cutoff timestamp ignore
                        // their stored menu colors: the menu background takes the dark font color
                        // and the menu font takes the bright font color. InsertOrUpdateData stamps
                        // GEAENDERT_DATUM with the current time, so a layout saved after the
                        // cutoff keeps its own menu colors from then on.
                        if (Convert.ToDateTime (Functions.Check_NullValues (TableDaten.Rows[iRow]["GEAENDERT_DATUM"], "DATETIME")) < new DateTime (2022, 4, 29, 10, 0, 0))
                        {
                            AngebotmanagerLayout.sBackgroundColorMenu = AngebotmanagerLayout.sFontColorDark;
                            AngebotmanagerLayout.sFontColorMenu = AngebotmanagerLayout.sFontColorBright;
                        }

                        // Each of the four request-mask colors falls back to a fixed hex value,
                        // but only when it is exactly the empty string; whitespace is kept. For
                        // example, an empty FONT_COLOR_REQUESTMASK comes back as "#495057".
                        if (AngebotmanagerLayout.sFontColorRequestMask == "")
                            AngebotmanagerLayout.sFontColorRequestMask = "#495057";

                        if (AngebotmanagerLayout.sBackgroundColorRequestMask == "")
                            AngebotmanagerLayout.sBackgroundColorRequestMask = "#ffffff";

                        if (AngebotmanagerLayout.sFontColorButtonRequestMask == "")
                            AngebotmanagerLayout.sFontColorButtonRequestMask = "#ffffff";

                        if (AngebotmanagerLayout.sBackgroundColorButtonRequestMask == "")
                            AngebotmanagerLayout.sBackgroundColorButtonRequestMask = "#00305e";
                    }
                }

                // Returned even when no row matched, with only sHotelId set from the argument.
                return (AngebotmanagerLayout);
            }
            catch (Exception exp)
            {
                Functions.Write_ProtokollFehler (sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType ().ToString (), System.Reflection.MethodBase.GetCurrentMethod ().Name, exp.Message, exp.StackTrace);

                // After logging, the bare throw rethrows with the original stack trace, so the
                // caller still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Angebotmanager Layout in DB speichern (insert / update)
        /// </summary>
        /// <param name="AngebotmanagerLayout_Temp">Angebotmanager Layout</param>
        /// <param name="sUser">Benutzer</param>
        /// <returns>Angebotmanager Layout in DB gespeichert true/false</returns>
        public bool InsertOrUpdateData (AngebotmanagerLayout AngebotmanagerLayout_Temp, string sUser)
        {
            // Kept outside the try so the catch block can log through Functions.
            Functions Functions = new Functions ();
            SqlFunctions SqlFunctions = new SqlFunctions ();
            
            try
            {
                // A null layout skips all database work and falls through to return false.
                if (AngebotmanagerLayout_Temp != null)
                {
                    
                    // Looks for an existing row for the hotel to choose between update and insert.
                    // The lookup and the write are two separate statements.
                    DataTable TableDaten = SqlFunctions.Get_DataFromDatabase ("select * from ANGEBOTMANAGER_LAYOUT where HOTEL_ID='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sHotelId, true, - 1) + "'");

                    // A null table or zero rows sends the layout to the insert branch.
                    if ((TableDaten != null) && (TableDaten.Rows.Count > 0))
                    {
                        // Updates the color columns, SCHRIFTART and the change columns, matching
                        // by HOTEL_ID rather than by ID, so every row of that hotel is changed.
                        // The font is written as the enum's integer value. DateTime.Now becomes
                        // text through string concatenation, which formats it with the current
                        // culture.
                        string sSqlStatement = "update ANGEBOTMANAGER_LAYOUT set "
                            + "BACKGROUND_COLOR_BRIGHT='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorBright, true, - 1) + "', "
                            + "BACKGROUND_COLOR_BRIGHT_HOVER='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorBrightHover, true, - 1) + "', "
                            + "BACKGROUND_COLOR_DARK='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorDark, true, - 1) + "', "
                            + "BACKGROUND_COLOR_DARK_HOVER='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorDarkHover, true, - 1) + "', "
                            + "BACKGROUND_COLOR_ROOM='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorRoom, true, - 1) + "', "
                            + "FONT_COLOR_BLUE='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorBlue, true, - 1) + "', "
                            + "FONT_COLOR_BRIGHT='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorBright, true, - 1) + "', "
                            + "FONT_COLOR_DARK='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorDark, true, - 1) + "', "
                            + "FONT_COLOR_GRAY='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorGray, true, - 1) + "', "
                            + "FONT_COLOR_ROOM='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorRoom, true, - 1) + "', "
                            + "BACKGROUND_COLOR_MENU='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorMenu, true, - 1) + "', "
                            + "FONT_COLOR_MENU='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorMenu, true, - 1) + "', "
                            + "BACKGROUND_COLOR_REQUESTMASK='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorRequestMask, true, - 1) + "', "
                            + "FONT_COLOR_REQUESTMASK='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorRequestMask, true, - 1) + "', "
                            + "BACKGROUND_COLOR_BUTTON_REQUESTMASK='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorButtonRequestMask, true, - 1) + "', "
                            + "FONT_COLOR_BUTTON_REQUESTMASK='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorButtonRequestMask, true, - 1) + "', "
                            + "SCHRIFTART='" + (int) AngebotmanagerLayout_Temp.enumSchriftart + "', "
                            + "GEAENDERT_VON='" + Functions.Check_Eingaben (sUser, true, - 1) + "', "
                            + "GEAENDERT_DATUM='" + DateTime.Now + "' "
                            + "where HOTEL_ID='" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sHotelId, true, - 1) + "'";

                        SqlFunctions.Save_DataToDatabase (sSqlStatement, false);

                        // Only after the write is the passed object serialized with XmlSerializer
                        // and logged as a "BEARBEITEN" entry, with the user, the hotel and the
                        // object's own Id.
                        Functions.Write_ProtokollDaten (new XmlSerializer (typeof (AngebotmanagerLayout)), AngebotmanagerLayout_Temp, "BEARBEITEN", "AngebotmanagerLayout",
                            sUser, AngebotmanagerLayout_Temp.sHotelId, AngebotmanagerLayout_Temp.Id.ToString (), "");

                        return (true);
                    }
                    else
                    {
                        // On the insert path a fresh Guid becomes the row ID, and both the created
                        // and changed columns get the user and the current time. The values must
                        // follow the column list in order. Here SCHRIFTART comes after
                        // FONT_COLOR_ROOM and before the menu columns, an order that differs from
                        // the update.
                        string sSqlStatement = "insert ANGEBOTMANAGER_LAYOUT (ID, HOTEL_ID, "
                            + "BACKGROUND_COLOR_BRIGHT, BACKGROUND_COLOR_BRIGHT_HOVER, BACKGROUND_COLOR_DARK, BACKGROUND_COLOR_DARK_HOVER, BACKGROUND_COLOR_ROOM, FONT_COLOR_BLUE, FONT_COLOR_BRIGHT, FONT_COLOR_DARK, FONT_COLOR_GRAY, FONT_COLOR_ROOM, SCHRIFTART, "
                            + "BACKGROUND_COLOR_MENU, FONT_COLOR_MENU, "
                            + "BACKGROUND_COLOR_REQUESTMASK, FONT_COLOR_REQUESTMASK, BACKGROUND_COLOR_BUTTON_REQUESTMASK, FONT_COLOR_BUTTON_REQUESTMASK, "
                            + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values("
                            + "'" + Guid.NewGuid () + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sHotelId, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorBright, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorBrightHover, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorDark, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorDarkHover, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorRoom, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorBlue, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorBright, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorDark, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorGray, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorRoom, true, - 1) + "', "
                            + "'" + (int) AngebotmanagerLayout_Temp.enumSchriftart + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorMenu, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorMenu, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorRequestMask, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorRequestMask, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sBackgroundColorButtonRequestMask, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (AngebotmanagerLayout_Temp.sFontColorButtonRequestMask, true, - 1) + "', "
                            + "'" + Functions.Check_Eingaben (sUser, true, - 1) + "', "
                            + "'" + DateTime.Now + "', "
                            + "'" + Functions.Check_Eingaben (sUser, true, - 1) + "', "
                            + "'" + DateTime.Now + "')";

                        SqlFunctions.Save_DataToDatabase (sSqlStatement, false);

                        // Logged as "ERSTELLEN". The entry carries the Id held by the passed
                        // object; the Guid generated for the new row above is not stored back into
                        // it.
                        Functions.Write_ProtokollDaten (new XmlSerializer (typeof (AngebotmanagerLayout)), AngebotmanagerLayout_Temp, "ERSTELLEN", "AngebotmanagerLayout",
                            sUser, AngebotmanagerLayout_Temp.sHotelId, AngebotmanagerLayout_Temp.Id.ToString (), "");

                        return (true);
                    }
                }
            }
            catch (Exception exp)
            {
                // Every exception ends here, including one from the lookup or the audit log, and
                // the method then returns false instead of throwing. Because logging follows the
                // save, a false result does not prove that nothing was written.
                Functions.Write_ProtokollFehler (AngebotmanagerLayout_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType ().ToString (), System.Reflection.MethodBase.GetCurrentMethod ().Name, exp.Message, exp.StackTrace);
            }

            return (false);
        }
    }
}

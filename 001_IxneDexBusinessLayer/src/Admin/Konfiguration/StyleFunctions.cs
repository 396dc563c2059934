/*
 * Reads, inserts, updates and resets one row of per-hotel layout settings in the STYLE table, and
 * renders those settings as stylesheet text. Get_Style loads a hotel's row; when none exists, it
 * inserts one built from Get_Standardeinstellungen and returns those defaults. Update_Style writes
 * an edited Style back and writes Get_StyleCssDatei's output to disk inside one TransactionScope.
 * Reset_Style writes the defaults and replaces the hotel's CSS file with a copy of default.css
 * after archiving the old file. The methods share no state: each call creates its own Functions
 * and SqlFunctions helpers and logs failures through Write_ProtokollFehler.
 */
using IxneDex.Database;
using System;
using System.Data;
using System.IO;
using System.Transactions;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// The class has no fields, so instances carry nothing from one call to the next. Each method
    /// depends only on its arguments, the database and the files it is pointed at.
    /// Get_StyleCssDatei and the private mapping helpers touch neither database nor disk; they only
    /// turn a Style object into text.
    /// </summary>
    public class StyleFunctions
    {
        /// <summary>
        /// Standard-Konstruktor dieser Klasse aufrufen.
        /// </summary>
        public StyleFunctions() { }

        /// <summary>
        /// Schnellzugriff speichern
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // A fresh helper per call. It does the quick-access write and also logs any failure,
            // so it is created before the try block to stay usable inside the catch. An exception
            // from this constructor itself is not caught here and reaches the caller.
            Functions IxneDex_Functions_Temp = new Functions();

            try
            {
                // Only the hotel id and the user come from the caller; the other six arguments are
                // fixed literals. Every call therefore records the same kind of entry, differing
                // only by hotel and user. What Set_Schnellzugriff stores with these values is
                // decided inside Functions.
                IxneDex_Functions_Temp.Set_Schnellzugriff(sHotelId, "Style", "Edit", "", "", sUser, "Layout", "Layout");
            }
            catch (Exception ex)
            {
                // Failures are logged and then swallowed. The method returns nothing, so a caller
                // cannot tell whether the quick-access entry was stored. The reflection call
                // supplies the current method's name for the log entry, and the type name comes
                // from GetType so the log shows the runtime class.
                IxneDex_Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Style-Daten holen.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public Style Get_Style(string sHotelId, string sUser)
        {
            // Created outside the try so the catch can still log through it. The same instance is
            // used for Check_Eingaben and Check_NullValues on every column below.
            Functions IxneDex_Functions_Temp = new Functions();
            // Executes the SELECT. How it opens and closes its connection is handled inside
            // SqlFunctions; this method only receives the resulting DataTable.
            SqlFunctions IxneDex_SQLFunctions_Temp = new SqlFunctions();

            // Everything from the Style construction to the return is guarded. The two helper
            // constructors above are not, so an exception from them is neither logged nor wrapped
            // here.
            try
            {
                // Klasse erzeugen.
                Style IxneDex_Style = new Style();

                // A null hotel id skips the database completely. The method then returns the
                // freshly constructed Style with whatever its constructor sets, and no row is
                // inserted. An empty or whitespace-only id is not null, so it does reach the query
                // and, finding no row, triggers the insert below.
                if (sHotelId != null)
                {
                    // The id goes through Check_Eingaben and is placed between single quotes in
                    // the WHERE clause. The query selects every column; the indexer lookups below
                    // find columns by name, so a renamed or missing column raises an
                    // ArgumentException that ends in the catch and is rethrown.
                    DataTable dt = IxneDex_SQLFunctions_Temp.Get_DataFromDatabase("select * from " + "STYLE" + " where HOTEL_ID='" + IxneDex_Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "'");

                    // Zero rows means the hotel has no style yet and leads to the
                    // insert-then-defaults branch. Any positive count fills the object from the
                    // table instead, and no insert happens.
                    if (dt.Rows.Count > 0)
                    {
                        // Each pass overwrites the same Style members rather than building a list.
                        // With more than one row for a hotel, the values of the last row in the
                        // returned order win. With exactly one row the loop runs once.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // ID is the only column read into a Guid member. The unboxing cast
                            // requires Check_NullValues to return a boxed Guid for the "GUID"
                            // type; any other object type throws InvalidCastException, which is
                            // logged and rethrown by the catch.
                            IxneDex_Style.Id = (Guid)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                            // ToString is called on the helper's result for every "STRING" column,
                            // so Check_NullValues must not return null for them here, or a
                            // NullReferenceException follows.
                            IxneDex_Style.sHotelId = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();

                            // Weitere Angaben
                            IxneDex_Style.sFarbe = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE"], "STRING").ToString();
                            // FARBE is read twice: once into sFarbe on the line above and once
                            // into this twin, so right after loading both are equal. Within this
                            // class the Alt members are written only in this loop; Insert_Style,
                            // Update_Style and Get_StyleCssDatei read only the primary members.
                            // sFarbe becomes the body text color of the generated stylesheet.
                            IxneDex_Style.sFarbeAlt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE"], "STRING").ToString();
                            // HINTERGRUNDFARBE supplies the body background-color in
                            // Get_StyleCssDatei. No other rule uses it.
                            IxneDex_Style.sHintergrundfarbe = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE"], "STRING").ToString();
                            // Filled from the same DataRow cell as the line above, not copied from
                            // it, so Check_NullValues runs a second time for this column.
                            IxneDex_Style.sHintergrundfarbeAlt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE"], "STRING").ToString();

                            // FARBE_BLAU drives three places in the stylesheet: the .Farbe_Blau
                            // text color, the text color of the ui-tabs anchors, and the 4px
                            // border of .ZimmerAusgewaehlt.
                            IxneDex_Style.sFarbeBlau = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_BLAU"], "STRING").ToString();
                            IxneDex_Style.sFarbeBlauAlt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_BLAU"], "STRING").ToString();
                            // FARBE_GRUEN is used only by the .Farbe_Gruen rule. The slider rules
                            // in the stylesheet hard-code their own green and are not affected by
                            // this value.
                            IxneDex_Style.sFarbeGruen = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_GRUEN"], "STRING").ToString();
                            IxneDex_Style.sFarbeGruenAlt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_GRUEN"], "STRING").ToString();
                            // FARBE_ROT feeds only the .Farbe_Rot text color. The calendar-label
                            // reds come from HINTERGRUNDFARBE_ROT instead.
                            IxneDex_Style.sFarbeRot = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_ROT"], "STRING").ToString();
                            IxneDex_Style.sFarbeRotAlt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_ROT"], "STRING").ToString();
                            // FARBE_WEISS colors .Farbe_Weiss and the text of active, disabled and
                            // loading tab anchors, which sit on the HINTERGRUNDFARBE_BLAU
                            // background.
                            IxneDex_Style.sFarbeWeiss = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_WEISS"], "STRING").ToString();
                            IxneDex_Style.sFarbeWeissAlt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_WEISS"], "STRING").ToString();

                            // HINTERGRUNDFARBE_BLAU fills .Hintergrundfarbe_Blau and the
                            // background of active, disabled and loading tabs. It also colors the
                            // 16px top border of .loader and the 10px top border of the arrow
                            // under an active element.
                            IxneDex_Style.sHintergrundfarbeBlau = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_BLAU"], "STRING").ToString();
                            IxneDex_Style.sHintergrundfarbeBlauAlt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_BLAU"], "STRING").ToString();
                            // HINTERGRUNDFARBE_GRAU2 is the background of inactive tabs and
                            // .Hintergrundfarbe_Grau2. It is also the upper 70% band of every
                            // calendar-label gradient in the stylesheet.
                            IxneDex_Style.sHintergrundfarbeGrau2 = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_GRAU2"], "STRING").ToString();
                            IxneDex_Style.sHintergrundfarbeGrau2Alt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_GRAU2"], "STRING").ToString();
                            // HINTERGRUNDFARBE_GRAU3 appears only in the .Hintergrundfarbe_Grau3
                            // rule.
                            IxneDex_Style.sHintergrundfarbeGrau3 = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_GRAU3"], "STRING").ToString();
                            IxneDex_Style.sHintergrundfarbeGrau3Alt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_GRAU3"], "STRING").ToString();
                            // HINTERGRUNDFARBE_ROT is the most reused color. It fills
                            // .Hintergrundfarbe_Rot at opacity .7 and the solid background or
                            // lower 30% gradient band of each calendar-label variant. It also
                            // colors the 10px bottom border of the RotKeineAnreise and
                            // RotKeineAbreise pseudo-elements.
                            IxneDex_Style.sHintergrundfarbeRot = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_ROT"], "STRING").ToString();
                            IxneDex_Style.sHintergrundfarbeRotAlt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_ROT"], "STRING").ToString();
                            // HINTERGRUNDFARBE_WEISS reaches only the .Hintergrundfarbe_Weiss
                            // rule; body background and tab text use other members.
                            IxneDex_Style.sHintergrundfarbeWeiss = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_WEISS"], "STRING").ToString();
                            IxneDex_Style.sHintergrundfarbeWeissAlt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["HINTERGRUNDFARBE_WEISS"], "STRING").ToString();

                            // RAHMEN_GRAU1 colors the 1px frame of .Rahmen_1px_Grau1, the 2px
                            // bottom line of .RahmenUnten_2px_Grau1, and both lines of
                            // .RahmenObenUnten_2px_Grau. That last rule is one of the few written
                            // without !important.
                            IxneDex_Style.sRahmenGrau1 = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["RAHMEN_GRAU1"], "STRING").ToString();
                            IxneDex_Style.sRahmenGrau1Alt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["RAHMEN_GRAU1"], "STRING").ToString();
                            // RAHMEN_GRAU2 only colors the 2px frame of .Rahmen_2px_Grau2.
                            IxneDex_Style.sRahmenGrau2 = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["RAHMEN_GRAU2"], "STRING").ToString();
                            IxneDex_Style.sRahmenGrau2Alt = IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["RAHMEN_GRAU2"], "STRING").ToString();

                            // For this unboxing cast to succeed, Check_NullValues must return a
                            // boxed value matching the enum's underlying type. An integer with no
                            // named member is kept as is; Get_Schriftart then takes its default
                            // branch and emits the default family.
                            IxneDex_Style.enumSchriftart = (EnumSchriftart)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTART"], "INT");
                            // As with the string twins, the same cell is converted a second time
                            // instead of copying the value from the line above.
                            IxneDex_Style.enumSchriftartAlt = (EnumSchriftart)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTART"], "INT");
                            // SCHRIFTGROESSE is read into the plain size member. Insert_Style,
                            // Update_Style and Reset_Style all write the group 3 size into this
                            // column, so after any save from this class it holds the same number
                            // as SCHRIFTGROESSE3. The plain member itself is not used by
                            // Get_StyleCssDatei.
                            IxneDex_Style.enumSchriftgroesse = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE"], "INT");
                            IxneDex_Style.enumSchriftgroesseAlt = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE"], "INT");
                            // Group 2 feeds only the .Schriftgroesse2 class.
                            // Get_Standardeinstellungen gives it 9px, the smallest size
                            // Get_Schriftgroesse knows.
                            IxneDex_Style.enumSchriftgroesse2 = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE2"], "INT");
                            IxneDex_Style.enumSchriftgroesse2Alt = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE2"], "INT");
                            // Group 3 sets both the body font-size and .Schriftgroesse3. Changing
                            // it resizes all text that has no size class of its own, and it is
                            // also the value persisted in the plain SCHRIFTGROESSE column.
                            IxneDex_Style.enumSchriftgroesse3 = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE3"], "INT");
                            IxneDex_Style.enumSchriftgroesse3Alt = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE3"], "INT");
                            // Group 4 feeds only .Schriftgroesse4; its default is 15px.
                            IxneDex_Style.enumSchriftgroesse4 = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE4"], "INT");
                            IxneDex_Style.enumSchriftgroesse4Alt = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE4"], "INT");
                            // Group 5 feeds only .Schriftgroesse5; its default is 18px.
                            IxneDex_Style.enumSchriftgroesse5 = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE5"], "INT");
                            IxneDex_Style.enumSchriftgroesse5Alt = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE5"], "INT");
                            // Group 6 sets .Schriftgroesse6, the ui-tabs anchor font-size and the
                            // line-height of #Tab_Neu, so one stored value moves all three
                            // together.
                            IxneDex_Style.enumSchriftgroesse6 = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE6"], "INT");
                            IxneDex_Style.enumSchriftgroesse6Alt = (EnumSchriftgroesse)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["SCHRIFTGROESSE6"], "INT");

                            // FARBE_ICONS_1 selects the file-name suffix for almost every icon url
                            // in the stylesheet: calendar, guest count, booking code, luggage,
                            // cancellation, arrows and room equipment icons outside
                            // Div_AnzahlPersonen.
                            IxneDex_Style.enumFarbeIcons1 = (EnumFarbeIcons)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_ICONS_1"], "INT");
                            IxneDex_Style.enumFarbeIcons1Alt = (EnumFarbeIcons)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_ICONS_1"], "INT");
                            // FARBE_ICONS_2 selects the suffix for the icons on active, disabled
                            // and loading tabs, for the AnzahlErwachseneGrau and AnzahlKinderGrau
                            // icons, and for equipment icons inside Div_AnzahlPersonen >
                            // Div_Ausstattung.
                            IxneDex_Style.enumFarbeIcons2 = (EnumFarbeIcons)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_ICONS_2"], "INT");
                            IxneDex_Style.enumFarbeIcons2Alt = (EnumFarbeIcons)IxneDex_Functions_Temp.Check_NullValues(dt.Rows[i]["FARBE_ICONS_2"], "INT");
                        }
                    }
                    else
                    {
                        // The bool result is ignored. If the insert fails, Insert_Style has
                        // already logged it, this method still returns defaults, and the next
                        // Get_Style call tries the insert again because still no row exists.
                        Insert_Style(sHotelId, sUser);

                        // The returned object comes from a second Get_Standardeinstellungen call,
                        // so its values equal those just inserted. Its Id is not the Guid
                        // generated inside Insert_Style, and its Alt members are left as the Style
                        // constructor sets them.
                        IxneDex_Style = Get_Standardeinstellungen(sHotelId);
                    }
                }

                // Reached in three cases: a loaded row, a freshly inserted default, or a null
                // hotel id returning an untouched new Style.
                return IxneDex_Style;

            }
            catch (Exception ex)
            {
                // This method logs and then rethrows, unlike Insert_Style, so callers see failures
                // from the query, the casts and the default building.
                IxneDex_Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }


        /// <summary>
        ///  Style-Daten speichern.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sBenutzername"></param>
        /// <returns></returns>
        public bool Insert_Style(string sHotelId, string sBenutzername)
        {
            // Helpers are created outside the try, so the catch can log; a failure in their
            // constructors propagates instead of becoming false.
            Functions IxneDex_Functions_Temp = new Functions();
            SqlFunctions IxneDex_SQLFunctions_Temp = new SqlFunctions();

            // Only the work inside this block turns into a false result; this is the one database
            // method here that reports failure through its return value instead of an exception.
            try
            {
                // A null, empty or whitespace-only user name is stored as an empty string in
                // GEAENDERT_VON. Any other name is kept unchanged, including surrounding spaces,
                // and then passed through Check_Eingaben.
                if (string.IsNullOrWhiteSpace(sBenutzername)) { sBenutzername = ""; }

                // The new row always starts from the fixed defaults; nothing is taken from an
                // existing row. The method does not look for an existing row first, so a second
                // call for the same hotel adds a second row, and Get_Style then uses whichever row
                // comes last.
                Style IxneDex_Style = Get_Standardeinstellungen(sHotelId);

                // Columns and values are in the same order, 26 entries each, so a new column must
                // be added at the same position in both lists. SCHRIFTGROESSE receives the group 3
                // size, and enums are stored as integers inside quotes. The date is DateTime.Now
                // formatted with the current culture, so its text depends on the server's culture
                // settings.
                string sSQLBefehl = "insert " + "STYLE" + " (" +
                   "ID, " +
                   "HOTEL_ID, " +
                   "SCHRIFTART, " + "FARBE, " + "HINTERGRUNDFARBE, " + "SCHRIFTGROESSE, " +
                   "FARBE_BLAU, " + "FARBE_ROT, " + "FARBE_GRUEN, " + "FARBE_WEISS, " + "HINTERGRUNDFARBE_BLAU, " + "HINTERGRUNDFARBE_WEISS, " + "HINTERGRUNDFARBE_GRAU2, " + "HINTERGRUNDFARBE_GRAU3, " + "HINTERGRUNDFARBE_ROT, " +
                   "SCHRIFTGROESSE2, " + "SCHRIFTGROESSE3, " + "SCHRIFTGROESSE4, " + "SCHRIFTGROESSE5, " + "SCHRIFTGROESSE6, " +
                   "RAHMEN_GRAU1, " + "RAHMEN_GRAU2, " +
                   "FARBE_ICONS_1, " + "FARBE_ICONS_2, " +
                   "GEAENDERT_VON, " +
                   "GEAENDERT_DATUM) " +
                   "values(" +
                   "'" + Guid.NewGuid().ToString() + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "', " +
                   "'" + ((int)IxneDex_Style.enumSchriftart).ToString() + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbe, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbe, true, -1) + "', " +
                   "'" + ((int)IxneDex_Style.enumSchriftgroesse3).ToString() + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbeBlau, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbeRot, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbeGruen, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbeWeiss, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeBlau, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeWeiss, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeGrau2, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeGrau3, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeRot, true, -1) + "', " +
                   "'" + ((int)IxneDex_Style.enumSchriftgroesse2).ToString() + "', " +
                   "'" + ((int)IxneDex_Style.enumSchriftgroesse3).ToString() + "', " +
                   "'" + ((int)IxneDex_Style.enumSchriftgroesse4).ToString() + "', " +
                   "'" + ((int)IxneDex_Style.enumSchriftgroesse5).ToString() + "', " +
                   "'" + ((int)IxneDex_Style.enumSchriftgroesse6).ToString() + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sRahmenGrau1, true, -1) + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sRahmenGrau2, true, -1) + "', " +
                   "'" + ((int)IxneDex_Style.enumFarbeIcons1).ToString() + "', " +
                   "'" + ((int)IxneDex_Style.enumFarbeIcons2).ToString() + "', " +
                   "'" + IxneDex_Functions_Temp.Check_Eingaben(sBenutzername, true, -1) + "', " +
                    "'" + DateTime.Now.ToString() + "'" +
                    ")";
                // Sends the INSERT through SqlFunctions; what the false argument controls is
                // decided inside that method.
                IxneDex_SQLFunctions_Temp.Save_DataToDatabase(sSQLBefehl, false);

                // True only means that no exception was raised while building or sending the
                // command; the affected row count is not checked.
                return true;

            }
            catch (Exception ex)
            {
                // Logged under the caller's hotel id, which may be null at this point.
                IxneDex_Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Errors become false instead of an exception. Get_Style, the caller here,
                // discards this value.
                return false;
            }
        }

        /// <summary>
        /// Style-Daten aktualisieren.
        /// </summary>
        /// <param name="Style_Temp"></param>
        /// <param name="sPfad"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool Update_Style(Style Style_Temp, string sPfad, string sUser)
        {
            // Created before the try so the catch can log through it.
            Functions IxneDex_Functions_Temp = new Functions();
            // One SqlFunctions instance serves the single UPDATE inside the transaction scope
            // below.
            SqlFunctions IxneDex_SQLFunctions_Temp = new SqlFunctions();

            // The try also covers the file write and the change log, so any of them failing
            // produces false rather than an exception.
            try
            {
                // Starts false, so a null Style_Temp leads to a true result without any database,
                // file or log work.
                bool bSpeicherfehler = false;

                // With a null argument nothing is written, logged or checked, and the method
                // reports success.
                if (Style_Temp != null)
                {
                    // Speichervorgang vornehmen.
                    bSpeicherfehler = true;

                    // The scope groups the UPDATE and the file write. If either throws, Complete
                    // is skipped, and disposing the scope rolls back the ambient transaction,
                    // undoing database work that enlisted in it. File writes do not take part in
                    // the transaction.
                    using (TransactionScope scope = new TransactionScope())
                    {
                        // Every style column except ID and HOTEL_ID is overwritten from
                        // Style_Temp, the Alt members play no part, and SCHRIFTGROESSE again
                        // receives group 3. The row is matched by HOTEL_ID alone, so all rows with
                        // that id change together, and the affected count is not checked. User and
                        // hotel id get their single quotes doubled instead of going through
                        // Check_Eingaben; null becomes an empty string.
                        string sSQLBefehl = "update " + "STYLE" + " set " +
                        "SCHRIFTART='" + ((int)Style_Temp.enumSchriftart).ToString() + "', " + "FARBE='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sFarbe, true, -1) + "', " + "HINTERGRUNDFARBE='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sHintergrundfarbe, true, -1) + "', " +
                        "SCHRIFTGROESSE='" + ((int)Style_Temp.enumSchriftgroesse3).ToString() + "', " +
                        "FARBE_BLAU='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sFarbeBlau, true, -1) + "', " + "FARBE_ROT='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sFarbeRot, true, -1) + "', " + "FARBE_GRUEN='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sFarbeGruen, true, -1) + "', " + "FARBE_WEISS='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sFarbeWeiss, true, -1) + "', " +
                        "HINTERGRUNDFARBE_BLAU='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sHintergrundfarbeBlau, true, -1) + "', " + "HINTERGRUNDFARBE_WEISS='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sHintergrundfarbeWeiss, true, -1) + "', " + "HINTERGRUNDFARBE_GRAU2='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sHintergrundfarbeGrau2, true, -1) + "', " + "HINTERGRUNDFARBE_GRAU3='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sHintergrundfarbeGrau3, true, -1) + "', " + "HINTERGRUNDFARBE_ROT='" + IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sHintergrundfarbeRot, true, -1) + "', " +
                        "SCHRIFTGROESSE2='" + ((int)Style_Temp.enumSchriftgroesse2).ToString() + "', " + "SCHRIFTGROESSE3='" + ((int)Style_Temp.enumSchriftgroesse3).ToString() + "', " + "SCHRIFTGROESSE4='" + ((int)Style_Temp.enumSchriftgroesse4).ToString() + "', " + "SCHRIFTGROESSE5='" + ((int)Style_Temp.enumSchriftgroesse5).ToString() + "', " + "SCHRIFTGROESSE6='" + ((int)Style_Temp.enumSchriftgroesse6).ToString() + "', " +
                        "RAHMEN_GRAU1='" + (IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sRahmenGrau1, true, -1)) + "', " + "RAHMEN_GRAU2='" + (IxneDex_Functions_Temp.Check_Eingaben(Style_Temp.sRahmenGrau2, true, -1)) + "', " +
                        "FARBE_ICONS_1='" + ((int)Style_Temp.enumFarbeIcons1).ToString() + "', " + "FARBE_ICONS_2='" + ((int)Style_Temp.enumFarbeIcons2).ToString() + "', " +
                        "GEAENDERT_VON='" + (sUser ?? "").Replace("'", "''") + "', " +
                        "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                        "where " +
                        "HOTEL_ID='" + (Style_Temp.sHotelId ?? "").Replace("'", "''") + "'";
                        // The database write comes first, so if it throws, the CSS file is never
                        // touched and the scope is not completed.
                        IxneDex_SQLFunctions_Temp.Save_DataToDatabase(sSQLBefehl, false);

                        // Style.css Datei speichern.
                        File.WriteAllText(sPfad + ".css", Get_StyleCssDatei(Style_Temp));

                        // The preceding write treats sPfad as a full file path without extension:
                        // ".css" is appended directly, unlike Reset_Style, which resolves the file
                        // inside a Hotels folder. WriteAllText replaces an existing file. Complete
                        // runs only after both the UPDATE and the file write succeeded.
                        scope.Complete();

                        // Cleared only after Complete, so any exception inside the block leaves it
                        // set, but such an exception jumps to the catch anyway.
                        bSpeicherfehler = false;
                    }

                    // Protokollieren.                  
                    IxneDex_Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Style)), Style_Temp, "BEARBEITEN", "Style", sUser, Style_Temp.sHotelId, Style_Temp.Id.ToString(), "");
                }

                // The change log written just above, outside the transaction, serializes
                // Style_Temp with an XmlSerializer for the Style type. An exception there reaches
                // the catch and yields false, although the update has already been committed and
                // the CSS file written.
                if (bSpeicherfehler)
                {
                    return false;
                }
                else
                {
                    // True covers both a completed save and a null Style_Temp.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Messages containing this German phrase are not logged; it is the wording of a
                // file-access error raised when another process holds the file. The message is
                // lowercased before the test, and only that language's text matches. Every
                // exception, logged or not, still makes the method return false.
                if (!ex.Message.ToLower().Contains("der prozess kann nicht auf die datei"))
                {
                    // Logged under the style's own hotel id rather than a separate parameter,
                    // since this method receives none.
                    IxneDex_Functions_Temp.Write_ProtokollFehler(Style_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                }

                // No exception escapes this method, unlike Get_Style and Reset_Style, so callers
                // must check the returned bool.
                return false;
            }
        }

        /// <summary>
        /// Style zurücksetzen.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sPfad"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public Style Reset_Style(string sHotelId, string sPfad, string sUser)
        {
            // Created outside the try so the catch can log; its constructor failing would not be
            // logged.
            Functions IxneDex_Functions_Temp = new Functions();
            // Used for the single UPDATE inside the scope below.
            SqlFunctions IxneDex_SQLFunctions_Temp = new SqlFunctions();

            try
            {
                // The defaults carry the passed hotel id in sHotelId, which the UPDATE below uses
                // for its WHERE clause.
                Style IxneDex_Style = Get_Standardeinstellungen(sHotelId);

                // Both paths are resolved and validated before anything changes. A hotel id
                // pointing outside the Hotels folder makes Get_HotelPfad throw before the database
                // or any file is touched.
                string sHotelCss = Get_HotelPfad(sPfad, sHotelId + ".css");
                // The archive name appends a timestamp in year-month-day and hour-minute-second
                // order, with hyphens, which keeps colons out of the file name. Two resets within
                // the same second produce the same name, and the File.Copy below then throws,
                // because it does not overwrite an existing target.
                string sHotelCssArchiv = Get_HotelPfad(sPfad, sHotelId + "_" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".css");

                // As in Update_Style, only database work can be rolled back. If a file step
                // throws, the UPDATE is undone, but an archive copy or delete that already
                // happened stays done.
                using (TransactionScope scope = new TransactionScope())
                {
                    // Style speichern.
                    string sSQLBefehl = "update " + "STYLE" + " set " +
                    "SCHRIFTART='" + ((int)IxneDex_Style.enumSchriftart).ToString() + "', " + "FARBE='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbe, true, -1) + "', " + "HINTERGRUNDFARBE='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbe, true, -1) + "', " +
                    "SCHRIFTGROESSE='" + ((int)IxneDex_Style.enumSchriftgroesse3).ToString() + "', " +
                    "FARBE_BLAU='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbeBlau, true, -1) + "', " + "FARBE_ROT='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbeRot, true, -1) + "', " + "FARBE_GRUEN='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbeGruen, true, -1) + "', " + "FARBE_WEISS='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sFarbeWeiss, true, -1) + "', " +
                    "HINTERGRUNDFARBE_BLAU='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeBlau, true, -1) + "', " + "HINTERGRUNDFARBE_WEISS='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeWeiss, true, -1) + "', " + "HINTERGRUNDFARBE_GRAU2='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeGrau2, true, -1) + "', " + "HINTERGRUNDFARBE_GRAU3='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeGrau3, true, -1) + "', " + "HINTERGRUNDFARBE_ROT='" + IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sHintergrundfarbeRot, true, -1) + "', " +
                    "SCHRIFTGROESSE2='" + ((int)IxneDex_Style.enumSchriftgroesse2).ToString() + "', " + "SCHRIFTGROESSE3='" + ((int)IxneDex_Style.enumSchriftgroesse3).ToString() + "', " + "SCHRIFTGROESSE4='" + ((int)IxneDex_Style.enumSchriftgroesse4).ToString() + "', " + "SCHRIFTGROESSE5='" + ((int)IxneDex_Style.enumSchriftgroesse5).ToString() + "', " + "SCHRIFTGROESSE6='" + ((int)IxneDex_Style.enumSchriftgroesse6).ToString() + "', " +
                    "RAHMEN_GRAU1='" + (IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sRahmenGrau1, true, -1)) + "', " + "RAHMEN_GRAU2='" + (IxneDex_Functions_Temp.Check_Eingaben(IxneDex_Style.sRahmenGrau2, true, -1)) + "', " +
                    "FARBE_ICONS_1='" + ((int)IxneDex_Style.enumFarbeIcons1).ToString() + "', " + "FARBE_ICONS_2='" + ((int)IxneDex_Style.enumFarbeIcons2).ToString() + "', " +
                    "GEAENDERT_VON='" + (sUser ?? "").Replace("'", "''") + "', " + "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                    "where " +
                    "HOTEL_ID='" + (IxneDex_Style.sHotelId ?? "").Replace("'", "''") + "'";
                    // Same column set and quote handling as Update_Style, filled from the
                    // defaults; it runs before any file step.
                    IxneDex_SQLFunctions_Temp.Save_DataToDatabase(sSQLBefehl, false);

                    // Hotel.css zurücksetzen.
                    if (File.Exists(sHotelCss))
                    {
                        // The current hotel CSS is kept as a timestamped copy in the same Hotels
                        // folder before it is removed.
                        File.Copy(sHotelCss, sHotelCssArchiv);
                        // Deleted only after the copy succeeded, so a failed copy leaves the
                        // original file in place.
                        File.Delete(sHotelCss);
                    }
                    // default.css is looked up directly in sPfad, so sPfad must end with a
                    // directory separator; a value ending in "css\" gives "css\default.css". If
                    // the file does not exist, the hotel CSS stays deleted and nothing replaces
                    // it, without any error.
                    if (File.Exists(string.Format(@"{0}default.css", sPfad)))
                    {
                        // The target was deleted above if it existed, so this copy does not
                        // collide with it; when no hotel file existed before, the default simply
                        // becomes the new hotel file.
                        File.Copy(string.Format(@"{0}default.css", sPfad), sHotelCss);
                    }

                    // Commits the database update only after every file step has succeeded.
                    scope.Complete();
                }

                // The caller receives the defaults, with Id and Alt members as the Style
                // constructor leaves them.
                return IxneDex_Style;
            }
            catch (Exception ex)
            {
                // Logged with the caller's hotel id. Files already archived, deleted or copied
                // stay as they are.
                IxneDex_Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown, so callers see path-validation, copy and database errors directly.
                throw;
            }
        }

        /// <summary>
        /// Vollständigen Pfad einer Datei im Hotels-Ordner holen.
        /// </summary>
        /// <param name="sPfad"></param>
        /// <param name="sDateiname"></param>
        /// <returns></returns>
        private static string Get_HotelPfad(string sPfad, string sDateiname)
        {
            // The folder is sPfad with "Hotels\" appended, made absolute, with a trailing
            // separator. For an sPfad ending in "css\", the folder ends in "css\Hotels\". The
            // trailing separator matters for the prefix test below.
            string sOrdner = Path.GetFullPath(string.Format(@"{0}Hotels\", sPfad));
            // GetFullPath resolves ".." segments, and Path.Combine returns the second part alone
            // when it is rooted, so both kinds of escape show up in the final path.
            string sDatei = Path.GetFullPath(Path.Combine(sOrdner, sDateiname));

            // Case-insensitive prefix test against the folder, including its trailing separator. A
            // hotel id of "..\x" resolves to the parent folder and fails. An id leading into a
            // sibling folder such as "HotelsX" also fails, because the separator after "Hotels" is
            // part of the prefix.
            if (!sDatei.StartsWith(sOrdner, StringComparison.OrdinalIgnoreCase))
            {
                // Surfaces as ArgumentException; Reset_Style logs it and rethrows it unchanged.
                throw new ArgumentException("Ungültige Hotel-Id.");
            }

            // A null or empty hotel id still passes, because the name becomes ".css" inside the
            // folder.
            return sDatei;
        }

        /// <summary>
        /// Standardeinstellungen des Styles holen.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public Style Get_Standardeinstellungen(string sHotelId)
        {
            // Used only for logging; the defaults themselves need no helper.
            Functions IxneDex_Functions_Temp = new Functions();

            try
            {
                // Built fresh on every call, so callers can modify the returned object without
                // affecting later defaults.
                Style IxneDex_Style = new Style();

                // Only the hotel id comes from the caller; Id and every Alt member keep their
                // constructor values.
                IxneDex_Style.sHotelId = sHotelId;
                // This is the same family that Get_Schriftart returns for unknown values, so an
                // invalid stored font and the default render alike.
                IxneDex_Style.enumSchriftart = EnumSchriftart.Arial;
                // 13px, equal to group 3, which is the value written into the SCHRIFTGROESSE
                // column.
                IxneDex_Style.enumSchriftgroesse = EnumSchriftgroesse.Px13;
                // The sizes rise from group 2 to group 6: 9, 13, 15, 18 and 21 pixels, all values
                // Get_Schriftgroesse maps explicitly.
                IxneDex_Style.enumSchriftgroesse2 = EnumSchriftgroesse.Px9;
                IxneDex_Style.enumSchriftgroesse3 = EnumSchriftgroesse.Px13;
                IxneDex_Style.enumSchriftgroesse4 = EnumSchriftgroesse.Px15;
                IxneDex_Style.enumSchriftgroesse5 = EnumSchriftgroesse.Px18;
                // Group 6 drives the tab labels and the #Tab_Neu line-height, so 21px also sets
                // that line height.
                IxneDex_Style.enumSchriftgroesse6 = EnumSchriftgroesse.Px21;
                // Color strings are stored and written into the CSS exactly as given; nothing here
                // checks their format.
                IxneDex_Style.sFarbe = "#888888";
                IxneDex_Style.sFarbeBlau = "#00305e";
                IxneDex_Style.sFarbeGruen = "#008000";
                IxneDex_Style.sFarbeRot = "#ff0000";
                IxneDex_Style.sFarbeWeiss = "#ffffff";
                // The body background; by default it matches both white members below.
                IxneDex_Style.sHintergrundfarbe = "#ffffff";
                // Same value as sFarbeBlau, so by default the tab text and the active tab
                // background share one color.
                IxneDex_Style.sHintergrundfarbeBlau = "#00305e";
                // Also equal to sRahmenGrau2 by default, so frames of that class blend with the
                // gray backgrounds.
                IxneDex_Style.sHintergrundfarbeGrau2 = "#eeeeee";
                IxneDex_Style.sHintergrundfarbeGrau3 = "#dddddd";
                // This red differs from sFarbeRot; the calendar labels and the
                // Hintergrundfarbe_Rot class use this one.
                IxneDex_Style.sHintergrundfarbeRot = "#c44343";
                IxneDex_Style.sHintergrundfarbeWeiss = "#ffffff";
                // The darkest of the gray defaults; it colors all Grau1 frames and lines.
                IxneDex_Style.sRahmenGrau1 = "#cccccc";
                IxneDex_Style.sRahmenGrau2 = "#eeeeee";
                // With these two values Get_FarbeUndEndung yields ".png" and "_weiss.png". A base
                // name such as Person becomes Person.png in normal places and Person_weiss.png on
                // an active tab.
                IxneDex_Style.enumFarbeIcons1 = EnumFarbeIcons.blau;
                IxneDex_Style.enumFarbeIcons2 = EnumFarbeIcons.weiss;

                // Returned directly; the method never reads the database.
                return IxneDex_Style;

            }
            catch (Exception ex)
            {
                // Only reachable if the Style constructor or a property setter throws.
                IxneDex_Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Inhalt der Style-CSS-Datei erzeugen.
        /// </summary>
        /// <param name="Style_Temp"></param>
        /// <returns></returns>
        public string Get_StyleCssDatei(Style Style_Temp)
        {
            // Hier die Funktionen aufrufen.
            Functions IxneDex_Functions_Temp = new Functions();

            // Everything down to the final concatenation is guarded, including the icon-suffix
            // lookups.
            try
            {
                // Both suffixes are computed once and reused in every icon url below, so each url
                // differs only by base name.
                string sIconsFarbe1 = "";
                string sIconsFarbe2 = "";

                // Suffix for most icons in the stylesheet, taken from enumFarbeIcons1.
                sIconsFarbe1 = Get_FarbeUndEndung(Style_Temp.enumFarbeIcons1, Style_Temp.sHotelId);
                // Suffix for the active, disabled and loading tab icons, the Grau guest-count
                // icons and the equipment icons inside Div_AnzahlPersonen.
                sIconsFarbe2 = Get_FarbeUndEndung(Style_Temp.enumFarbeIcons2, Style_Temp.sHotelId);

                // Builds the whole stylesheet as one concatenated string with CRLF breaks. Style
                // values are inserted unchanged, so a null color yields "color:  !important;".
                // Browsers resolve the relative icon urls against the stylesheet's location, so
                // Icons must sit two folders above the served file. Each calendar label
                // combination appears twice: under touch-scrolling @supports with a solid red
                // background, otherwise as a 70/30 Grau2-to-red gradient under the icons. The
                // Update markers are emitted as literal CSS comments.
                return "\r\n" +
                    "* {" + "\r\n" +
                    "font-family: " + (Get_Schriftart(Style_Temp.enumSchriftart, Style_Temp.sHotelId)) + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    "body {" + "\r\n" +
                    "color: " + Style_Temp.sFarbe + " !important;" + "\r\n" +
                    "font-size: " + (Get_Schriftgroesse(Style_Temp.enumSchriftgroesse3, Style_Temp.sHotelId)) + " !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbe + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Farbe_Blau {" + "\r\n" +
                    "color: " + Style_Temp.sFarbeBlau + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Farbe_Rot {" + "\r\n" +
                    "color: " + Style_Temp.sFarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Farbe_Gruen {" + "\r\n" +
                    "color: " + Style_Temp.sFarbeGruen + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Farbe_Weiss {" + "\r\n" +
                    "color: " + Style_Temp.sFarbeWeiss + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Hintergrundfarbe_Blau {" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeBlau + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Hintergrundfarbe_Weiss {" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeWeiss + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Hintergrundfarbe_Grau2 {" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeGrau2 + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Hintergrundfarbe_Grau3 {" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeGrau3 + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Hintergrundfarbe_Rot {" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "opacity: .7 !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Schriftgroesse1 {" + "\r\n" +
                    "font-size: 1.2em !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Schriftgroesse2 {" + "\r\n" +
                    "font-size: " + (Get_Schriftgroesse(Style_Temp.enumSchriftgroesse2, Style_Temp.sHotelId)) + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Schriftgroesse3 {" + "\r\n" +
                    "font-size: " + (Get_Schriftgroesse(Style_Temp.enumSchriftgroesse3, Style_Temp.sHotelId)) + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Schriftgroesse4 {" + "\r\n" +
                    "font-size: " + (Get_Schriftgroesse(Style_Temp.enumSchriftgroesse4, Style_Temp.sHotelId)) + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Schriftgroesse5 {" + "\r\n" +
                    "font-size: " + (Get_Schriftgroesse(Style_Temp.enumSchriftgroesse5, Style_Temp.sHotelId)) + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Schriftgroesse6 {" + "\r\n" +
                    "font-size: " + (Get_Schriftgroesse(Style_Temp.enumSchriftgroesse6, Style_Temp.sHotelId)) + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Rahmen_1px_Grau1 {" + "\r\n" +
                    "border: 1px solid " + Style_Temp.sRahmenGrau1 + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".RahmenUnten_2px_Grau1 {" + "\r\n" +
                    "border-bottom: 2px solid " + Style_Temp.sRahmenGrau1 + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Rahmen_2px_Grau2 {" + "\r\n" +
                    "border: 2px solid " + Style_Temp.sRahmenGrau2 + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".RahmenObenUnten_2px_Grau {" + "\r\n" +
                    "border-bottom: 2px solid " + Style_Temp.sRahmenGrau1 + ";" + "\r\n" +
                    "border-top: 2px solid " + Style_Temp.sRahmenGrau1 + ";" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".ui-tabs .ui-tabs-nav li#1, .ui-tabs .ui-tabs-nav li#2, .ui-tabs .ui-tabs-nav li#3, .ui-tabs .ui-tabs-nav li#4, .ui-tabs .ui-tabs-nav li#5 {" + "\r\n" +
                    "background-color: transparent !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".ui-tabs .ui-tabs-nav li:not(.ui-state-active) {" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeGrau2 + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".ui-tabs .ui-tabs-nav .ui-tabs-anchor {" + "\r\n" +
                    "color: " + Style_Temp.sFarbeBlau + " !important;" + "\r\n" +
                    "font-size: " + (Get_Schriftgroesse(Style_Temp.enumSchriftgroesse6, Style_Temp.sHotelId)) + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".ui-tabs .ui-tabs-nav .ui-tabs-anchor > div > div > div.Div_Person {" + "\r\n" +
                    "background-image: url(../../Icons/Person" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".ui-tabs .ui-tabs-nav .ui-tabs-anchor > div > div > div.Div_Kinder {" + "\r\n" +
                    "background-image: url(../../Icons/Babysitterservice" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".ui-tabs .ui-tabs-nav li.ui-tabs-active .ui-tabs-anchor, .ui-tabs .ui-tabs-nav li.ui-state-disabled .ui-tabs-anchor, .ui-tabs .ui-tabs-nav li.ui-tabs-loading .ui-tabs-anchor {" + "\r\n" +
                    "color: " + Style_Temp.sFarbeWeiss + " !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeBlau + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".ui-tabs .ui-tabs-nav li.ui-tabs-active .ui-tabs-anchor > div > div > div.Div_Person, .ui-tabs .ui-tabs-nav li.ui-state-disabled .ui-tabs-anchor > div > div > div.Div_Person, .ui-tabs .ui-tabs-nav li.ui-tabs-loading .ui-tabs-anchor > div > div > div.Div_Person {" + "\r\n" +
                    "background-image: url(../../Icons/Person" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".ui-tabs .ui-tabs-nav li.ui-tabs-active .ui-tabs-anchor > div > div > div.Div_Kinder, .ui-tabs .ui-tabs-nav li.ui-state-disabled .ui-tabs-anchor > div > div > div.Div_Kinder, .ui-tabs .ui-tabs-nav li.ui-tabs-loading .ui-tabs-anchor > div > div > div.Div_Kinder {" + "\r\n" +
                    "background-image: url(../../Icons/Babysitterservice" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".slider.disabled {" + "\r\n" +
                    "background-color: #008000 !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".slider.enabled {" + "\r\n" +
                    "background-color: #cccccc !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".slider:before {" + "\r\n" +
                    "background-color: #ffffff !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    "input:checked + input[type=\"hidden\"] + .slider {" + "\r\n" +
                    "background-color: #008000 !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".loader {" + "\r\n" +
                    "border-top: 16px solid " + Style_Temp.sHintergrundfarbeBlau + " !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    "#Kalender {" + "\r\n" +
                    "background-image: url(../../Icons/Reservierung" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".KalenderAnreise, .KalenderAbreise {" + "\r\n" +
                    "background-image: url(../../Icons/Reservierung" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".AnzahlErwachsene {" + "\r\n" +
                    "background-image: url(../../Icons/Personen" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".AnzahlKinder {" + "\r\n" +
                    "background-image: url(../../Icons/Babysitterservice" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".AnzahlKinderAlter {" + "\r\n" +
                    "background-image: url(../../Icons/Alter_Kinder" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Div_Buchungscode > label, .Buchungscode {" + "\r\n" +
                    "background-image: url(../../Icons/Rabatte" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Gepaecktransport {" + "\r\n" +
                    "background-image: url(../../Icons/Gepaecktransport" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    ".Label_ReisedatenAendern {" + "\r\n" +
                    "background-image: url(../../Icons/Reservierung" + sIconsFarbe1 + ");" + "\r\n" +
                    "}" + "\r\n\r\n" +
                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Arrangement {" + "\r\n" +
                    "background-image: url(../../Icons/Gepaecktransport" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Arrangement {" + "\r\n" +
                    "background-image: url(../../Icons/Gepaecktransport" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Gepaecktransport" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Gepaecktransport" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Gepaecktransport" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Gepaecktransport" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt1 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt1 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt2 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt2 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt3 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt3 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt4 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt4 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt5 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt5 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt6 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt6 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt7 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt7 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt8 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt8 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt9 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt9 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt10 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt10 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt11 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt11 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt12 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Mindestaufenthalt12 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + ");" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + "), -webkit-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + "), -moz-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + "), -o-linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt1 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt1 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt2 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt2 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt3 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt3 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt4 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt4 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt5 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt5 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt6 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt6 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt7 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt7 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt8 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt8 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt9 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt9 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt10 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt10 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt11 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt11 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt12 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Mindestaufenthalt12 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt1 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt1 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt2 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt2 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt3 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt3 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt4 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt4 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt5 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt5 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt6 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt6 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt7 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt7 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt8 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt8 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt9 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt9 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt10 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt10 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt11 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt11 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt12 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Abreise.Mindestaufenthalt12 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt1 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt1 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt2 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt2 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_2" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt3 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt3 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_3" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt4 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt4 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_4" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt5 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt5 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_5" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt6 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt6 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_6" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt7 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt7 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_7" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt8 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt8 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_8" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt9 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt9 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_9" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt10 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt10 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_10" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt11 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt11 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_11" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt12 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "background-color: " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "@supports not (-webkit-overflow-scrolling: touch) {" + "\r\n" +
                    ".Div_KalenderAbsageTage > div > label.Anreise.Abreise.Mindestaufenthalt12 {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + "), url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_12" + sIconsFarbe1 + "), linear-gradient(" + Style_Temp.sHintergrundfarbeGrau2 + " 70%, " + Style_Temp.sHintergrundfarbeRot + " 30%) !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AbsageLegendeAnreise {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AbsageLegendeAbreise {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AbsageLegendeMindestaufenthalt {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_Mindestaufenthalt_1" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AbsageLegendeArrangement {" + "\r\n" +
                    "background-image: url(../../Icons/Gepaecktransport" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Allergikerbettwaesche {" + "\r\n" +
                    "background-image: url(../../Icons/Allergikerbettwaesche" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Badewanne {" + "\r\n" +
                    "background-image: url(../../Icons/Badewanne" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Balkon {" + "\r\n" +
                    "background-image: url(../../Icons/Balkon" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "#Ausstattung_Doppelbett {" + "\r\n" +
                    "background-image: url(../../Icons/Doppelbett" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Dusche {" + "\r\n" +
                    "background-image: url(../../Icons/Dusche" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Einzelbett {" + "\r\n" +
                    "background-image: url(../../Icons/Einzelbett" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Fernseher {" + "\r\n" +
                    "background-image: url(../../Icons/TV" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Internet {" + "\r\n" +
                    "background-image: url(../../Icons/WLAN" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Kaffeemaschine {" + "\r\n" +
                    "background-image: url(../../Icons/Kaffeemaschine" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_KingSizeBett {" + "\r\n" +
                    "background-image: url(../../Icons/KingSizeBett" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Klimaanlage {" + "\r\n" +
                    "background-image: url(../../Icons/Klimaanlage" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Kueche {" + "\r\n" +
                    "background-image: url(../../Icons/Kueche" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Kuehlschrank {" + "\r\n" +
                    "background-image: url(../../Icons/Kuehlschrank" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Mikrowelle {" + "\r\n" +
                    "background-image: url(../../Icons/Mikrowelle" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Minibar {" + "\r\n" +
                    "background-image: url(../../Icons/Minibar" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Nichtraucherzimmer {" + "\r\n" +
                    "background-image: url(../../Icons/Nichtraucherzimmer" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Raucherzimmer {" + "\r\n" +
                    "background-image: url(../../Icons/Raucherzimmer" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Safe {" + "\r\n" +
                    "background-image: url(../../Icons/Safe" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Sitzbereich {" + "\r\n" +
                    "background-image: url(../../Icons/Sitzbereich" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Spuelmaschine {" + "\r\n" +
                    "background-image: url(../../Icons/Spuelmaschine" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Terrasse {" + "\r\n" +
                    "background-image: url(../../Icons/Terrasse" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Waschmaschine {" + "\r\n" +
                    "background-image: url(../../Icons/Waschmaschine" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Wasserkocher {" + "\r\n" +
                    "background-image: url(../../Icons/Wasserkocher" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Whirlpool {" + "\r\n" +
                    "background-image: url(../../Icons/Whirlpool" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Behindertengerecht {" + "\r\n" +
                    "background-image: url(../../Icons/Behindertengerecht" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Foehn {" + "\r\n" +
                    "background-image: url(../../Icons/Foehn" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "#Ausstattung_Sauna {" + "\r\n" +
                    "background-image: url(../../Icons/Sauna" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    "/*Update 1*/" + "\r\n" +
                    "/*Replace*/" + "\r\n" +
                    "/*Ende Update 1*/" + "\r\n\r\n" +

                    "/*Update 2*/" + "\r\n" +
                    ".ui-state-active > div.Div_Arrow {" + "\r\n" +
                    "border-top: 10px solid " + Style_Temp.sHintergrundfarbeBlau + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "/*Ende Update 2*/" + "\r\n\r\n" +

                    "/*Update 3*/" + "\r\n" +
                    ".Hintergrundfarbe_RotKeineAnreise:after, .Hintergrundfarbe_RotKeineAbreise:after {" + "\r\n" +
                    "border-bottom: 10px solid " + Style_Temp.sHintergrundfarbeRot + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "/*Ende Update 3*/" + "\r\n\r\n" +

                    "/*Update 4*/" + "\r\n" +
                    ".Stornierung {" + "\r\n" +
                    "background-image: url(../../Icons/Stornieren" + sIconsFarbe1 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".AnzahlErwachseneGrau {" + "\r\n" +
                    "background-image: url(../../Icons/Personen" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".AnzahlKinderGrau {" + "\r\n" +
                    "background-image: url(../../Icons/Babysitterservice" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Allergikerbettwaesche {" + "\r\n" +
                    "background-image: url(../../Icons/Allergikerbettwaesche" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Badewanne {" + "\r\n" +
                    "background-image: url(../../Icons/Badewanne" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Balkon {" + "\r\n" +
                    "background-image: url(../../Icons/Balkon" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Doppelbett {" + "\r\n" +
                    "background-image: url(../../Icons/Doppelbett" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Dusche {" + "\r\n" +
                    "background-image: url(../../Icons/Dusche" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Einzelbett {" + "\r\n" +
                    "background-image: url(../../Icons/Einzelbett" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Fernseher {" + "\r\n" +
                    "background-image: url(../../Icons/TV" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Internet {" + "\r\n" +
                    "background-image: url(../../Icons/WLAN" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Kaffeemaschine {" + "\r\n" +
                    "background-image: url(../../Icons/Kaffeemaschine" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_KingSizeBett {" + "\r\n" +
                    "background-image: url(../../Icons/KingSizeBett" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Klimaanlage {" + "\r\n" +
                    "background-image: url(../../Icons/Klimaanlage" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Kueche {" + "\r\n" +
                    "background-image: url(../../Icons/Kueche" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Kuehlschrank {" + "\r\n" +
                    "background-image: url(../../Icons/Kuehlschrank" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Mikrowelle {" + "\r\n" +
                    "background-image: url(../../Icons/Mikrowelle" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Minibar {" + "\r\n" +
                    "background-image: url(../../Icons/Minibar" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Nichtraucherzimmer {" + "\r\n" +
                    "background-image: url(../../Icons/Nichtraucherzimmer" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Raucherzimmer {" + "\r\n" +
                    "background-image: url(../../Icons/Raucherzimmer" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Safe {" + "\r\n" +
                    "background-image: url(../../Icons/Safe" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Sitzbereich {" + "\r\n" +
                    "background-image: url(../../Icons/Sitzbereich" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Spuelmaschine {" + "\r\n" +
                    "background-image: url(../../Icons/Spuelmaschine" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Terrasse {" + "\r\n" +
                    "background-image: url(../../Icons/Terrasse" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Waschmaschine {" + "\r\n" +
                    "background-image: url(../../Icons/Waschmaschine" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Wasserkocher {" + "\r\n" +
                    "background-image: url(../../Icons/Wasserkocher" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Whirlpool {" + "\r\n" +
                    "background-image: url(../../Icons/Whirlpool" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Behindertengerecht {" + "\r\n" +
                    "background-image: url(../../Icons/Behindertengerecht" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Foehn {" + "\r\n" +
                    "background-image: url(../../Icons/Foehn" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Div_AnzahlPersonen > div.Div_Ausstattung > div#Ausstattung_Sauna {" + "\r\n" +
                    "background-image: url(../../Icons/Sauna" + sIconsFarbe2 + ") !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "/*Ende Update 4*/" + "\r\n\r\n\r\n" +

                    "/*Update 5*/" + "\r\n" +
                    ".ZimmerAusgewaehlt {" + "\r\n" +
                    "border: 4px solid " + Style_Temp.sFarbeBlau + " !important" + "\r\n" +
                    "}" + "\r\n" +
                    "/*Ende Update 5*/" + "\r\n" +
                    "/*Update 6*/" + "\r\n" +
                    "/*Ende Update 6*/" + "\r\n" +
                    "/*Update 7*/" + "\r\n" +
                    ".Img_PfeilZurueck {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Anreise" + sIconsFarbe1 + ")!important;" + "\r\n" +
                    "}" + "\r\n\r\n" +

                    ".Img_PfeilVor {" + "\r\n" +
                    "background-image: url(../../Icons/Verfuegbarkeitskalender_nur_Abreise" + sIconsFarbe1 + ")!important;" + "\r\n" +
                    "}" + "\r\n" +
                    "/*Ende Update 7*/" + "\r\n" +
                    "/*Update 8*/" + "\r\n" +
                    ".Label_UeberschriftErledigt {" + "\r\n" +
                    "background-image: url(../../Icons/Haken" + sIconsFarbe1 + ")!important;" + "\r\n" +
                    "}" + "\r\n" +
                    "/*Ende Update 8*/" + "\r\n" +
                    "/*Update 9*/" + "\r\n" +
                    "#Tab_Neu {" + "\r\n" +
                    "line-height: " + (Get_Schriftgroesse(Style_Temp.enumSchriftgroesse6, Style_Temp.sHotelId)) + " !important;" + "\r\n" +
                    "}" + "\r\n" +
                    "/*Ende Update 9*/" + "\r\n"
                    ;
            }
            catch (Exception ex)
            {
                // Logged under the style's hotel id and rethrown; inside Update_Style, that
                // method's own catch then turns the exception into false.
                IxneDex_Functions_Temp.Write_ProtokollFehler(Style_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Attribut einer Klasse im Style ändern.
        /// </summary>
        /// <param name="sStyle"></param>
        /// <param name="sKlassenname"></param>
        /// <param name="sAttribut"></param>
        /// <param name="sStyleVorher"></param>
        /// <param name="sStyleNachher"></param>
        /// <param name="sHotelId"></param>
        private void Change_Style(ref string sStyle, string sKlassenname, string sAttribut, string sStyleVorher, string sStyleNachher, string sHotelId)
        {
            // Created outside the try so the catch can log.
            Functions IxneDex_Functions_Temp = new Functions();

            try
            {
                string sStyle_Neu = "";
                string sStyle_Neu_Alt = "";
                // Cuts the text from the first occurrence of the class name to the end. If the
                // name is absent, IndexOf returns -1 and Substring throws
                // ArgumentOutOfRangeException, which is logged and rethrown. The match is a plain
                // substring, so a name that also occurs inside an earlier selector is found there
                // first.
                sStyle_Neu = sStyle.Substring(sStyle.IndexOf(sKlassenname));
                // Keeps the text up to, but not including, the next closing brace, which is the
                // selector and its declarations. Without a closing brace, Substring again throws.
                sStyle_Neu_Alt = sStyle_Neu.Substring(0, sStyle_Neu.IndexOf("}"));
                // Replaces "attribute: old" with "attribute: new" inside that block only, and only
                // with exactly one colon and one space. Example: the block "body {\r\ncolor:
                // #888888 !important;\r\n" with attribute color, old #888888 and new #000000
                // becomes the same block with #000000.
                string sNeu = sStyle_Neu_Alt.Replace(sAttribut + ": " + sStyleVorher, sAttribut + ": " + sStyleNachher);
                // String.Replace changes every occurrence of the original block text in the whole
                // stylesheet, not just the first. If nothing matched in the previous step, sStyle
                // stays as it was.
                sStyle = sStyle.Replace(sStyle_Neu_Alt, sNeu);
            }
            catch (Exception ex)
            {
                // Logged under the passed hotel id, then rethrown; since sStyle is a ref
                // parameter, the caller's string is unchanged when any step before this fails.
                IxneDex_Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Schriftart holen.
        /// </summary>
        /// <param name="EnumSchriftart_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        private string Get_Schriftart(EnumSchriftart EnumSchriftart_Temp, string sHotelId)
        {
            // Used only for logging in the catch.
            Functions IxneDex_Functions_Temp = new Functions();

            try
            {
                // Maps each font enum member to the text placed after "font-family: " in the
                // universal selector of the stylesheet.
                switch (EnumSchriftart_Temp)
                {
                    case EnumSchriftart.Arial:
                        return "Arial";
                    case EnumSchriftart.BookAntiqua:
                        // Names containing spaces are wrapped in single quotes so the CSS
                        // declaration reads them as one family name.
                        return "'Book Antiqua'";
                    case EnumSchriftart.Calibri:
                        return "Calibri";
                    case EnumSchriftart.Cambria:
                        return "Cambria";
                    case EnumSchriftart.Courier:
                        return "Courier";
                    case EnumSchriftart.Georgia:
                        return "Georgia";
                    case EnumSchriftart.Helvetica:
                        return "Helvetica";
                    case EnumSchriftart.Tahoma:
                        return "Tahoma";
                    case EnumSchriftart.TimesNewRoman:
                        // Quoted for the same reason as the other multi-word name.
                        return "'Times New Roman'";
                    case EnumSchriftart.Verdana:
                        return "Verdana";
                    // Values without a named case, such as an unexpected integer loaded from the
                    // database, fall back to the same family as the defaults.
                    default:
                        return "Arial";
                }

            }
            catch (Exception ex)
            {
                IxneDex_Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Farbe und Endung holen.
        /// </summary>
        /// <param name="EnumFarbeIcons_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        private string Get_FarbeUndEndung(EnumFarbeIcons EnumFarbeIcons_Temp, string sHotelId)
        {
            // Used only for logging; the switch itself returns constants.
            Functions IxneDex_Functions_Temp = new Functions();

            try
            {
                // Returns the ending appended to icon base names such as "Person" in the CSS urls.
                // It selects the color variant and always includes the .png extension.
                switch (EnumFarbeIcons_Temp)
                {
                    // Blue icons use the bare base name, so "Reservierung" plus ".png" gives
                    // Reservierung.png.
                    case EnumFarbeIcons.blau:
                        return ".png";
                    // Other colors insert an underscore and the color word before the extension,
                    // so gray gives Reservierung_grau.png.
                    case EnumFarbeIcons.grau:
                        return "_grau.png";
                    case EnumFarbeIcons.schwarz:
                        return "_schwarz.png";
                    case EnumFarbeIcons.weiss:
                        return "_weiss.png";
                    // Unknown values fall back to the blue variant's bare ".png" ending.
                    default:
                        return ".png";
                }

            }
            catch (Exception ex)
            {
                IxneDex_Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Schriftgröße holen.
        /// </summary>
        /// <param name="EnumSchriftgroesse_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        private string Get_Schriftgroesse(EnumSchriftgroesse EnumSchriftgroesse_Temp, string sHotelId)
        {
            // Used only for logging in the catch.
            Functions IxneDex_Functions_Temp = new Functions();

            try
            {
                // Turns each size enum member into a pixel length for font-size and line-height
                // declarations. The members cover 9 through 30 pixels in steps of one.
                switch (EnumSchriftgroesse_Temp)
                {
                    case EnumSchriftgroesse.Px9:
                        return "9px";
                    case EnumSchriftgroesse.Px10:
                        return "10px";
                    case EnumSchriftgroesse.Px11:
                        return "11px";
                    case EnumSchriftgroesse.Px12:
                        return "12px";
                    case EnumSchriftgroesse.Px13:
                        return "13px";
                    case EnumSchriftgroesse.Px14:
                        return "14px";
                    case EnumSchriftgroesse.Px15:
                        return "15px";
                    case EnumSchriftgroesse.Px16:
                        return "16px";
                    case EnumSchriftgroesse.Px17:
                        return "17px";
                    case EnumSchriftgroesse.Px18:
                        return "18px";
                    case EnumSchriftgroesse.Px19:
                        return "19px";
                    case EnumSchriftgroesse.Px20:
                        return "20px";
                    case EnumSchriftgroesse.Px21:
                        return "21px";
                    case EnumSchriftgroesse.Px22:
                        return "22px";
                    case EnumSchriftgroesse.Px23:
                        return "23px";
                    case EnumSchriftgroesse.Px24:
                        return "24px";
                    case EnumSchriftgroesse.Px25:
                        return "25px";
                    case EnumSchriftgroesse.Px26:
                        return "26px";
                    case EnumSchriftgroesse.Px27:
                        return "27px";
                    case EnumSchriftgroesse.Px28:
                        return "28px";
                    case EnumSchriftgroesse.Px29:
                        return "29px";
                    case EnumSchriftgroesse.Px30:
                        return "30px";
                    // An unmatched value gives 18px, which differs from the 13px body default. For
                    // example, a stored SCHRIFTGROESSE3 integer with no enum member renders the
                    // body text at 18px.
                    default:
                        return "18px";
                }

            }
            catch (Exception ex)
            {
                // Same log-and-rethrow pattern as the other helpers, so the error surfaces through
                // Get_StyleCssDatei's catch as well.
                IxneDex_Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}

/*
 * Collects HP/VP surcharge data from webservice input and writes it to the database in two phases.
 * The Add_ methods fill lists owned by the caller. New surcharges are kept once per Id. For each
 * surcharge and year there is one entry whose SqlParameter list holds a value per day of the year,
 * from @Tag1 to @Tag366: true for bookable days, or a price. Among the Add_ methods, only
 * Add_Verpflegung issues SQL itself, inserting a MAPPINGCODES row at once. The caller then passes
 * the lists to Update_Verpflegung, Update_VerpflegungAktiv and Update_Preise. These insert new
 * surcharges, or make sure a row exists per key and year and then update only the collected day
 * columns. Failures are logged: the Add_ methods rethrow, while the Update_ methods return false.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.Webservice
{
    /// <summary>
    /// Funktionen für das Webservice - Verpflegungen (HP/VP-Zuschläge). Wie bei ArrangementFunctions
    /// werden Preis- und Aktiv-Tage sowie neue Verpflegungen erst in Listen gesammelt und danach in
    /// HPVPZUSCHLAEGE, HPVPZUSCHLAEGE_AKTIV und HPVPZUSCHLAEGE_PREISE gesichert. Alle Werte gehen
    /// als Parameter an die Datenbank.
    /// </summary>
    public class VerpflegungFunctions
    {
        public VerpflegungFunctions()
        {
        }

        #region public

        /// <summary>
        /// Preis-Tage zur Liste hinzufügen
        /// </summary>
        /// <param name="List_Preis">Liste mit den Preis-Tagen</param>
        /// <param name="VerpflegungId">Verpflegung (HpVpZuschlag) ID</param>
        /// <param name="sDatumStart">erster Tag</param>
        /// <param name="sDatumEnde">letzter Tag</param>
        /// <param name="sPreis">Preis (Dezimalpunkt)</param>
        /// <param name="sAlterVon">Alter von (Kinderpreisstufe)</param>
        /// <param name="sAlterBis">Alter bis (Kinderpreisstufe)</param>
        /// <param name="sPreistyp">0 = Grundpreis, 1 = Preis der Kinderpreisstufe sAlterVon bis sAlterBis</param>
        /// <param name="sHotelId">Kunden-Schlüssel</param>
        public void Add_PreisZurListe(ref List<VerpflegungPreise> List_Preis, Guid VerpflegungId, string sDatumStart, string sDatumEnde, string sPreis, string sAlterVon, string sAlterBis, string sPreistyp, string sHotelId)
        {
            // Finds or creates one entry per surcharge, year, price type and age band, and sets
            // the price on each day from sDatumStart to sDatumEnde. A later call covering the same
            // days overwrites their prices, so the last call wins.
            Functions clsFunction = new Functions();
            try
            {
                int iPreistyp = clsFunction.Get_Integer(sPreistyp);
                int iAlterVon = clsFunction.Get_Integer(sAlterVon);
                int iAlterBis = clsFunction.Get_Integer(sAlterBis);
                // Only digits and one decimal point are accepted: "12.50" gives 12.50, while
                // "12,50", "1,200.00" or "-5" throw a FormatException, which is logged, mailed and
                // rethrown.
                decimal dPreis = Decimal.Parse(sPreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"));

                // A ref parameter cannot be used inside a lambda, so it is copied to a local; both
                // point to the same List, so additions still reach the caller.
                List<VerpflegungPreise> List_Temp = List_Preis;
                // The boxed dPreis becomes the value of every day parameter in the range.
                Add_Tage(sDatumStart, sDatumEnde, dPreis, iJahr =>
                {
                    // Entries are split by year because day parameters are numbered by day of year
                    // and restart at @Tag1 on 1 January; another age band or price type gets its
                    // own entry and later its own row.
                    VerpflegungPreise VerpflegungPreis = List_Temp.FirstOrDefault(o => o.VerpflegungId == VerpflegungId && o.iJahr == iJahr && o.iPreistyp == iPreistyp && o.iAlterVon == iAlterVon && o.iAlterBis == iAlterBis);
                    if (VerpflegungPreis == null)
                    {
                        VerpflegungPreis = new VerpflegungPreise() { List_SqlParameter = new List<SqlParameter>(), VerpflegungId = VerpflegungId, iJahr = iJahr, iPreistyp = iPreistyp, iAlterVon = iAlterVon, iAlterBis = iAlterBis };
                        List_Temp.Add(VerpflegungPreis);
                    }
                    return VerpflegungPreis;
                });
            }
            catch (Exception ex)
            {
                // An unparsable price or date ends here and is logged and mailed with sHotelId
                // before the rethrow.
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Aktiv-Tage (buchbar) zur Liste hinzufügen
        /// </summary>
        /// <param name="List_Aktiv">Liste mit den Aktiv-Tagen</param>
        /// <param name="VerpflegungId">Verpflegung (HpVpZuschlag) ID</param>
        /// <param name="sDatumStart">erster Tag</param>
        /// <param name="sDatumEnde">letzter Tag</param>
        /// <param name="sHotelId">Kunden-Schlüssel</param>
        public void Add_VerpflegungAktivZurListe(ref List<VerpflegungAktiv> List_Aktiv, Guid VerpflegungId, string sDatumStart, string sDatumEnde, string sHotelId)
        {
            try
            {
                List<VerpflegungAktiv> List_Temp = List_Aktiv;
                // Same find-or-create pattern as Add_PreisZurListe, keyed only by surcharge and
                // year, with true stored for every day in the range.
                Add_Tage(sDatumStart, sDatumEnde, true, iJahr =>
                {
                    VerpflegungAktiv VerpflegungAktiv = List_Temp.FirstOrDefault(o => o.VerpflegungId == VerpflegungId && o.iJahr == iJahr);
                    if (VerpflegungAktiv == null)
                    {
                        VerpflegungAktiv = new VerpflegungAktiv() { List_SqlParameter = new List<SqlParameter>(), VerpflegungId = VerpflegungId, iJahr = iJahr };
                        List_Temp.Add(VerpflegungAktiv);
                    }
                    return VerpflegungAktiv;
                });
            }
            catch (Exception ex)
            {
                Functions clsFunction = new Functions();
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Neue Verpflegung zur Liste hinzufügen und ihren Mapping-Code (System Hotline) anlegen
        /// </summary>
        /// <param name="List_Verpflegung">Liste mit den neuen Verpflegungen</param>
        /// <param name="VerpflegungId">Verpflegung (HpVpZuschlag) ID</param>
        /// <param name="sBezeichnungDE">Bezeichnung DE</param>
        /// <param name="sMapping">Mapping-Code</param>
        /// <param name="sHotelId">Kunden-Schlüssel</param>
        /// <param name="sAccountId">Account-Schlüssel</param>
        public void Add_Verpflegung(ref List<VerpflegungDaten> List_Verpflegung, Guid VerpflegungId, string sBezeichnungDE, string sBezeichnungEN, string sBezeichnungIT, string sBezeichnungFR,
            string sBezeichnungES, string sBezeichnungNL, string sBezeichnungPL, string sBezeichnungDK, string sMapping, string sHotelId, string sAccountId)
        {
            try
            {
                // The list is keyed by VerpflegungId: a repeated Id adds nothing and inserts no
                // second mapping code, even if its names or mapping differ.
                if (List_Verpflegung.FirstOrDefault(o => o.VerpflegungId == VerpflegungId) == null)
                {
                    // The entry is added before the MAPPINGCODES insert, so if that insert throws,
                    // the entry stays in the list while the exception is rethrown. The mapping row
                    // is written here, not in Update_Verpflegung.
                    List_Verpflegung.Add(new VerpflegungDaten()
                    {
                        VerpflegungId = VerpflegungId,
                        sMapping = sMapping,
                        sBezDe = sBezeichnungDE,
                        sBezEn = sBezeichnungEN,
                        sBezIt = sBezeichnungIT,
                        sBezFr = sBezeichnungFR,
                        sBezEs = sBezeichnungES,
                        sBezNl = sBezeichnungNL,
                        sBezPl = sBezeichnungPL,
                        sBezDk = sBezeichnungDK
                    });

                    // Grunddatensatz zum MappingCode anlegen
                    Save_MitParametern("insert MAPPINGCODES (ID, HOTEL_ID, ACCOUNT_ID, SYSTEM, MAPPING, KATEGORIE_ID, ARRANGEMENT_ID, EXTRALEISTUNG_ID, HPVPZUSCHLAG_ID, RATE_KATEGORIE_ID, ZAHLUNG_ID, HOTDEAL_ID, FRUEHBUCHER_ID, BONUS_ID, KURZZEIT_ID, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) " +
                                       "values(@Id, @HotelId, @AccountId, 'Hotline', @Mapping, @Leer, @Leer, @Leer, @VerpflegungId, @Leer, '', @Leer, @Leer, @Leer, @Leer, 'Webservice', @Datum, 'Webservice', @Datum)",
                        new SqlParameter("@Id", Guid.NewGuid()), new SqlParameter("@HotelId", sHotelId ?? ""), new SqlParameter("@AccountId", sAccountId ?? ""), new SqlParameter("@Mapping", sMapping ?? ""),
                        new SqlParameter("@Leer", Guid.Empty), new SqlParameter("@VerpflegungId", VerpflegungId), new SqlParameter("@Datum", DateTime.Now));
                }
            }
            catch (Exception ex)
            {
                Functions clsFunction = new Functions();
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Neue Verpflegungen in HPVPZUSCHLAEGE sichern (Typ wie bei einer neuen Verpflegung im Admin)
        /// </summary>
        public bool Update_Verpflegung(List<VerpflegungDaten> List_Verpflegung, string sHotelId, string sSystem)
        {
            // Inserts the collected surcharges in list order. The first failing insert ends the
            // loop: earlier rows stay written, later ones are not tried, and false is returned
            // without the ERSTELLEN data protocol.
            Functions clsFunction = new Functions();
            try
            {
                for (int i = 0; i < List_Verpflegung.Count; i++)
                {
                    VerpflegungDaten Verpflegung = List_Verpflegung[i];
                    // @Typ is the enum's default, which is its zero value, so each new surcharge
                    // gets type 0; BUCHUNG_PFLICHT and DURCHGEHEND_GUELTIG are fixed to 'False',
                    // and null names become empty strings.
                    Save_MitParametern("insert HPVPZUSCHLAEGE (ID, HOTEL_ID, BEZEICHNUNG_DEUTSCH, BEZEICHNUNG_ENGLISCH, BEZEICHNUNG_ITALIENISCH, BEZEICHNUNG_FRANZOESISCH, BEZEICHNUNG_SPANISCH, " +
                                       "BEZEICHNUNG_NIEDERLAENDISCH, BEZEICHNUNG_POLNISCH, BEZEICHNUNG_DAENISCH, MAPPING, TYP, BUCHUNG_PFLICHT, DURCHGEHEND_GUELTIG, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) " +
                                       "values(@Id, @HotelId, @De, @En, @It, @Fr, @Es, @Nl, @Pl, @Dk, @Mapping, @Typ, 'False', 'False', @System, @Datum, @System, @Datum)",
                        new SqlParameter("@Id", Verpflegung.VerpflegungId), new SqlParameter("@HotelId", sHotelId ?? ""),
                        new SqlParameter("@De", Verpflegung.sBezDe ?? ""), new SqlParameter("@En", Verpflegung.sBezEn ?? ""), new SqlParameter("@It", Verpflegung.sBezIt ?? ""), new SqlParameter("@Fr", Verpflegung.sBezFr ?? ""),
                        new SqlParameter("@Es", Verpflegung.sBezEs ?? ""), new SqlParameter("@Nl", Verpflegung.sBezNl ?? ""), new SqlParameter("@Pl", Verpflegung.sBezPl ?? ""), new SqlParameter("@Dk", Verpflegung.sBezDk ?? ""),
                        new SqlParameter("@Mapping", Verpflegung.sMapping ?? ""), new SqlParameter("@Typ", (int)default(Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp)),
                        new SqlParameter("@System", sSystem ?? ""), new SqlParameter("@Datum", DateTime.Now));
                }

                // Protokoll
                clsFunction.Write_ProtokollDaten(new XmlSerializer(typeof(List<VerpflegungDaten>)), List_Verpflegung, "ERSTELLEN", "Verpflegung - Daten", "Webservice", sHotelId, Guid.Empty.ToString());
                return true;
            }
            catch (Exception ex)
            {
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Aktiv-Tage in HPVPZUSCHLAEGE_AKTIV sichern; ein neues Jahr beginnt mit allen Tagen inaktiv
        /// </summary>
        public bool Update_VerpflegungAktiv(List<VerpflegungAktiv> List_Aktiv, string sHotelId, string sSystem)
        {
            // Unlike Update_Verpflegung, each entry has its own try. A failing year is logged
            // without mail and the loop goes on; the protocol is still written, and the result is
            // false if any entry failed.
            Functions clsFunction = new Functions();
            try
            {
                bool bError = false;
                for (int i = 0; i < List_Aktiv.Count; i++)
                {
                    try
                    {
                        // A new row starts with every day false, and only the days collected by
                        // Add_VerpflegungAktivZurListe are then set to true.
                        Save_Tage("HPVPZUSCHLAEGE_AKTIV", new Dictionary<string, object> { { "HPVPZUSCHLAG_ID", List_Aktiv[i].VerpflegungId }, { "JAHR", List_Aktiv[i].iJahr } },
                            false, List_Aktiv[i].List_SqlParameter, sHotelId, sSystem);
                    }
                    catch (Exception ex)
                    {
                        clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }
                }

                // Protokoll
                clsFunction.Write_ProtokollDaten(new XmlSerializer(typeof(List<VerpflegungAktiv>)), List_Aktiv, "BEARBEITEN", "Verpflegung - Aktiv", "Webservice", sHotelId, Guid.Empty.ToString());
                // True only when every entry was saved or had no days to save.
                return !bError;
            }
            catch (Exception ex)
            {
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Preis-Tage in HPVPZUSCHLAEGE_PREISE sichern. Preistyp 1 gilt der Kinderpreisstufe mit
        /// passendem Alter; ohne eine solche wird der Eintrag übergangen. Ein neues Jahr beginnt wie
        /// im Admin mit 999 an allen Tagen.
        /// </summary>
        public bool Update_Preise(List<VerpflegungPreise> List_Preis, string sHotelId, string sSystem)
        {
            Functions clsFunction = new Functions();
            try
            {
                bool bError = false;
                // Child age bands are read once for the hotel; a null result becomes an empty
                // list, in which case every type 1 entry is skipped.
                List<Kinderpreisstufen> List_Kinderpreisstufen = new KinderpreisstufenFunctions().Get_Kinderpreisstufenliste(sHotelId) ?? new List<Kinderpreisstufen>();
                for (int i = 0; i < List_Preis.Count; i++)
                {
                    try
                    {
                        Guid KinderpreisstufeId = Guid.Empty;
                        // Example: a type 1 entry for ages 3 to 6 uses the Id of the band with
                        // iVon 3 and iBis 6. Without an exact match it is skipped through
                        // continue, which is neither logged nor counted as an error.
                        if (List_Preis[i].iPreistyp == 1)
                        {
                            Kinderpreisstufen Kinderpreisstufe = List_Kinderpreisstufen.FirstOrDefault(o => o.iVon == List_Preis[i].iAlterVon && o.iBis == List_Preis[i].iAlterBis);
                            if (Kinderpreisstufe == null)
                            {
                                continue;
                            }
                            KinderpreisstufeId = Kinderpreisstufe.Id;
                        }

                        // Other price types are stored with Guid.Empty as band. A new row gets 999
                        // on all 366 days before the collected days overwrite it.
                        Save_Tage("HPVPZUSCHLAEGE_PREISE", new Dictionary<string, object> { { "HPVPZUSCHLAG_ID", List_Preis[i].VerpflegungId }, { "KINDERPREISSTUFE_ID", KinderpreisstufeId },
                            { "PREISTYP", List_Preis[i].iPreistyp }, { "JAHR", List_Preis[i].iJahr } }, 999m, List_Preis[i].List_SqlParameter, sHotelId, sSystem);
                    }
                    catch (Exception ex)
                    {
                        clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }
                }

                // Protokoll
                clsFunction.Write_ProtokollDaten(new XmlSerializer(typeof(List<VerpflegungPreise>)), List_Preis, "BEARBEITEN", "Verpflegung - Preise", "Webservice", sHotelId, Guid.Empty.ToString());
                return !bError;
            }
            catch (Exception ex)
            {
                clsFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunction.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Setzt oWert für jeden Tag von sDatumStart bis sDatumEnde im Eintrag seines Jahres
        /// (Get_Eintrag) als Parameter @TagN; sSqlTage zeigt die Tage für das Protokoll.
        /// </summary>
        private static void Add_Tage(string sDatumStart, string sDatumEnde, object oWert, Func<int, dynamic> Get_Eintrag)
        {
            // Both dates go through Convert.ToDateTime and lose their time part; the range is
            // inclusive, and a start after the end adds nothing. Example: 2024-12-30 to 2025-01-02
            // sets @Tag365 and @Tag366 in the 2024 entry and @Tag1 and @Tag2 in the 2025 entry.
            for (DateTime dtDatum = Convert.ToDateTime(sDatumStart).Date; dtDatum <= Convert.ToDateTime(sDatumEnde).Date; dtDatum = dtDatum.AddDays(1))
            {
                // Get_Eintrag returns a VerpflegungPreise or VerpflegungAktiv. Dynamic binding
                // resolves List_SqlParameter and sSqlTage at run time, so a type lacking either
                // member fails only when this runs.
                dynamic Eintrag = Get_Eintrag(dtDatum.Year);
                List<SqlParameter> List_SqlParameter = Eintrag.List_SqlParameter;
                string sParameter = "@Tag" + dtDatum.DayOfYear.ToString();
                // A day already present has its value replaced, so each entry holds at most one
                // parameter per day.
                SqlParameter Parameter = List_SqlParameter.FirstOrDefault(o => o.ParameterName == sParameter);
                if (Parameter != null)
                {
                    Parameter.Value = oWert;
                }
                else
                {
                    List_SqlParameter.Add(new SqlParameter(sParameter, oWert));
                }
                // Rebuilt from all parameters after each day, in insertion order; Substring(4)
                // drops "@Tag", so @Tag45 with 12.5 gives "TAG045='12.5', ".
                Eintrag.sSqlTage = String.Join("", List_SqlParameter.Select(o => "TAG" + o.ParameterName.Substring(4).PadLeft(3, '0') + "='" + Convert.ToString(o.Value, CultureInfo.InvariantCulture) + "', "));
            }
        }

        /// <summary>
        /// Legt die Zeile (Hotel + Schlüsselspalten) mit oStandard an allen Tagen an, falls sie
        /// fehlt, und setzt dann die gesammelten Tage.
        /// </summary>
        private static void Save_Tage(string sTabelle, Dictionary<string, object> Dictionary_Schluessel, object oStandard, List<SqlParameter> List_Tage, string sHotelId, string sSystem)
        {
            // An entry without days returns before any query, so no row is created for it.
            if (List_Tage == null || List_Tage.Count == 0)
            {
                return;
            }

            // Key column names go into the SQL text as given, while their values travel as
            // parameters named after the columns, next to @HotelId.
            List<SqlParameter> List_Schluessel = new List<SqlParameter> { new SqlParameter("@HotelId", sHotelId ?? "") };
            string sWhere = "HOTEL_ID=@HotelId";
            foreach (KeyValuePair<string, object> Schluessel in Dictionary_Schluessel)
            {
                sWhere += " and " + Schluessel.Key + "=@" + Schluessel.Key;
                List_Schluessel.Add(new SqlParameter("@" + Schluessel.Key, Schluessel.Value));
            }

            using (SqlConnection sqlconn_Connection = new SqlConnection(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString))
            {
                sqlconn_Connection.Open();

                SqlCommand sqlcomm_Suchen = new SqlCommand("select ID from " + sTabelle + " where " + sWhere, sqlconn_Connection);
                // Each command gets fresh copies because a SqlParameter can belong to only one
                // SqlParameterCollection; reusing the List_Schluessel objects in the insert and
                // the update would throw.
                sqlcomm_Suchen.Parameters.AddRange(List_Schluessel.Select(o => new SqlParameter(o.ParameterName, o.Value)).ToArray());
                // ExecuteScalar returns null when no row matches the hotel and keys.
                object Id = sqlcomm_Suchen.ExecuteScalar();

                if (Id == null || Id == DBNull.Value)
                {
                    string sSpalten = "ID, HOTEL_ID, " + String.Join(", ", Dictionary_Schluessel.Keys) + ", ";
                    string sWerte = "@Id, @HotelId, " + String.Join(", ", Dictionary_Schluessel.Keys.Select(o => "@" + o)) + ", ";
                    // All 366 columns, TAG001 to TAG366, are filled, so leap years need no special
                    // case; one @Standard parameter serves every column.
                    for (int iTag = 1; iTag <= 366; iTag++)
                    {
                        sSpalten += "TAG" + iTag.ToString().PadLeft(3, '0') + ", ";
                        sWerte += "@Standard, ";
                    }
                    SqlCommand sqlcomm_Insert = new SqlCommand("insert " + sTabelle + " (" + sSpalten + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values(" + sWerte + "@System, @Datum, @System, @Datum)", sqlconn_Connection);
                    sqlcomm_Insert.Parameters.AddRange(List_Schluessel.Select(o => new SqlParameter(o.ParameterName, o.Value)).ToArray());
                    sqlcomm_Insert.Parameters.AddWithValue("@Id", Guid.NewGuid());
                    sqlcomm_Insert.Parameters.AddWithValue("@Standard", oStandard);
                    sqlcomm_Insert.Parameters.AddWithValue("@System", sSystem ?? "");
                    sqlcomm_Insert.Parameters.AddWithValue("@Datum", DateTime.Now);
                    sqlcomm_Insert.ExecuteNonQuery();
                }

                // Only the collected days are set, as in "TAG045=@Tag45, "; all other day columns
                // keep their previous values.
                string sSet = "";
                SqlCommand sqlcomm_Update = new SqlCommand() { Connection = sqlconn_Connection };
                foreach (SqlParameter SqlParameter_Tag in List_Tage)
                {
                    sSet += "TAG" + SqlParameter_Tag.ParameterName.Substring(4).PadLeft(3, '0') + "=" + SqlParameter_Tag.ParameterName + ", ";
                    // Values are copied into new parameters, so the entry's own SqlParameter
                    // objects are not attached to this command.
                    sqlcomm_Update.Parameters.AddWithValue(SqlParameter_Tag.ParameterName, SqlParameter_Tag.Value);
                }
                sqlcomm_Update.CommandText = "update " + sTabelle + " set " + sSet + "GEAENDERT_VON=@System, GEAENDERT_DATUM=@Datum where " + sWhere;
                sqlcomm_Update.Parameters.AddRange(List_Schluessel.Select(o => new SqlParameter(o.ParameterName, o.Value)).ToArray());
                sqlcomm_Update.Parameters.AddWithValue("@System", sSystem ?? "");
                sqlcomm_Update.Parameters.AddWithValue("@Datum", DateTime.Now);
                // Also runs right after an insert, so a new row's GEAENDERT_DATUM is that of this
                // update.
                sqlcomm_Update.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Speichert mit einem Sql, dessen Werte als Parameter übergeben werden
        /// </summary>
        private static void Save_MitParametern(string sSql, params SqlParameter[] Parameter)
        {
            // Opens its own connection for each statement; the passed SqlParameter objects are
            // added as they are, so callers create new ones for every call.
            using (SqlConnection sqlconn_Connection = new SqlConnection(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString))
            using (SqlCommand sqlcomm_Command = new SqlCommand(sSql, sqlconn_Connection))
            {
                sqlcomm_Command.Parameters.AddRange(Parameter);
                sqlconn_Connection.Open();
                sqlcomm_Command.ExecuteNonQuery();
            }
        }

        #endregion
    }
}

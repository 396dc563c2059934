namespace IxneDex.BusinessLayer
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Reflection;

    public partial class Functions
    {
        #region Verfügbarkeiten nach der Buchung

        /// <summary>
        ///  Gibt Verfügbarkeit für einen Kategorienkontigent, mit einer Liste der Aufenthaltszeitraum der dem User vorgegeben wird(Die Funktion wird für die V5 verwendet). 
        /// </summary>
        /// <param name="ListVerfuegbarkeit">Format: Listobjekt, enthält die Kategorien und Kontingente als Objekt, deren Verfügbarkeit im Zeitraum überprüft wurde.</param>
        /// <param name="KategorieId">Kategorie ID des Objekte die Verfügbarkeit überprüft werden soll.</param>
        /// <param name="KontingentId">Kontingent ID, deren Verfügbarkeit überprüft werden soll.</param>
        /// <param name="sHotelId">Hotel ID des Objekte in dem die Verfügbarkeit für der jeweilige Kategorie überprüft werden soll.</param>
        /// <param name="DateTime_Start">Anfangsdatum für der Aufenthaltszeitraum für der sich der User interessiert.</param>
        /// <param name="DateTime_Ende">Enddatum für der Aufenthaltszeitraum für der sich der User interessiert.</param>
        ///<returns>Format Boolean: Gibt es für alle Tage eine Verfügbarkeit, wird TRUE zurückgegeben und die Verfügbarkeit je Tag in der Liste um eins verringert; gibt es an einem Tag keine Verfügbarkeit, wird FALSE zurückgegeben und die Funktion beendet.</returns>
        public bool Get_VerfuegbarkeitKontingentV5(ref List<IBE.V5.Verfuegbarkeit> ListVerfuegbarkeit, Guid KategorieId, Guid KontingentId, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            try
            {
                string sQuerySelect = "ID, HOTEL_ID, KATEGORIE_ID, KONTINGENT_ID, JAHR";
                for (int x = DateTime_Start.DayOfYear; x <= DateTime_Ende.DayOfYear; x++)
                {
                    sQuerySelect += ", TAG" + x.ToString().PadLeft(3, '0');
                }

                // An empty hotel id reads the quota of the category in any hotel, as the V4 version does.
                string sSql = "select " + sQuerySelect + " from KONTINGENT_VERFUEGBARKEIT where KATEGORIE_ID=@KATEGORIE_ID and KONTINGENT_ID=@KONTINGENT_ID and JAHR=@JAHR" + (sHotelId == "" ? "" : " and HOTEL_ID=@HOTEL_ID");
                List<SqlParameter> List_Parameter = new List<SqlParameter>() { new SqlParameter("@KATEGORIE_ID", KategorieId), new SqlParameter("@KONTINGENT_ID", KontingentId), new SqlParameter("@JAHR", DateTime_Start.Year) };
                if (sHotelId != "")
                {
                    List_Parameter.Add(new SqlParameter("@HOTEL_ID", sHotelId));
                }
                DataTable Table_Temp = Get_DataMitParametern(sSql, List_Parameter.ToArray());

                if (Table_Temp.Rows.Count > 0)
                {
                    for (int xTag = DateTime_Start.DayOfYear; xTag <= DateTime_Ende.DayOfYear; xTag++)
                    {
                        string sTag = "TAG" + xTag.ToString().PadLeft(3, '0');
                        DateTime Date_TempAktuell = new DateTime(Convert.ToInt32(Check_NullValues(Table_Temp.Rows[0]["JAHR"], "INT")), 1, 1).AddDays(xTag - 1);
                        IBE.V5.Verfuegbarkeit KlasseVerfuegbarkeit = ListVerfuegbarkeit.FirstOrDefault(o => o.iJahr == Date_TempAktuell.Year && o.KategorieId == KategorieId && o.KontingentId == KontingentId);
                        if (KlasseVerfuegbarkeit == null)
                        {
                            KlasseVerfuegbarkeit = new IBE.V5.Verfuegbarkeit() { ListDatumVerfuegbarkeit = new List<IBE.V5.DatumVerfuegbarkeit>(), Id = (Guid)Check_NullValues(Table_Temp.Rows[0]["ID"], "GUID"), sHotelId = Check_NullValues(Table_Temp.Rows[0]["HOTEL_ID"], "STRING").ToString(), KategorieId = KategorieId, KontingentId = KontingentId, iJahr = Date_TempAktuell.Year };
                            ListVerfuegbarkeit.Add(KlasseVerfuegbarkeit);
                        }
                        IBE.V5.DatumVerfuegbarkeit KlasseDatum = KlasseVerfuegbarkeit.ListDatumVerfuegbarkeit.FirstOrDefault(o => o.DateTime_Datum.Date == Date_TempAktuell.Date);
                        if (KlasseDatum == null)
                        {
                            KlasseDatum = new IBE.V5.DatumVerfuegbarkeit() { DateTime_Datum = Date_TempAktuell, iVerfuegbarkeit = Convert.ToInt32(Check_NullValues(Table_Temp.Rows[0][sTag], "INT")) };
                            KlasseVerfuegbarkeit.ListDatumVerfuegbarkeit.Add(KlasseDatum);
                        }
                        if (KlasseDatum.iVerfuegbarkeit - 1 < 0)
                        {
                            return false;
                        }
                        KlasseDatum.iVerfuegbarkeit--;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Die mit Get_VerfuegbarkeitV4 verringerten Verfügbarkeiten in VERFUEGBARKEIT speichern
        /// </summary>
        public void Update_VerfuegbarkeitV4(List<IBE.V4.Verfuegbarkeit> ListVerfuegbarkeit, string sHotelId)
        {
            foreach (IBE.V4.Verfuegbarkeit Verfuegbarkeit_Temp in ListVerfuegbarkeit.Where(o => o.ListDatumVerfuegbarkeit != null))
            {
                Update_VerfuegbarkeitTage("VERFUEGBARKEIT", Verfuegbarkeit_Temp.Id, sHotelId, Verfuegbarkeit_Temp.ListDatumVerfuegbarkeit.ToDictionary(o => o.DateTime_Datum.DayOfYear, o => o.iVerfuegbarkeit));
            }
        }

        /// <summary>
        /// Die mit Get_VerfuegbarkeitV5 verringerten Verfügbarkeiten in VERFUEGBARKEIT speichern
        /// </summary>
        public void Update_VerfuegbarkeitV5(List<IBE.V5.Verfuegbarkeit> ListVerfuegbarkeit, string sHotelId)
        {
            foreach (IBE.V5.Verfuegbarkeit Verfuegbarkeit_Temp in ListVerfuegbarkeit.Where(o => o.ListDatumVerfuegbarkeit != null))
            {
                Update_VerfuegbarkeitTage("VERFUEGBARKEIT", Verfuegbarkeit_Temp.Id, sHotelId, Verfuegbarkeit_Temp.ListDatumVerfuegbarkeit.ToDictionary(o => o.DateTime_Datum.DayOfYear, o => o.iVerfuegbarkeit));
            }
        }

        /// <summary>
        /// Die mit Get_VerfuegbarkeitKontingentV4 verringerten Kontingente in KONTINGENT_VERFUEGBARKEIT speichern
        /// </summary>
        public void Update_VerfuegbarkeitKontingentV4(List<IBE.V4.Verfuegbarkeit> ListVerfuegbarkeit, string sHotelId)
        {
            foreach (IBE.V4.Verfuegbarkeit Verfuegbarkeit_Temp in ListVerfuegbarkeit.Where(o => o.ListDatumVerfuegbarkeit != null))
            {
                Update_VerfuegbarkeitTage("KONTINGENT_VERFUEGBARKEIT", Verfuegbarkeit_Temp.Id, sHotelId, Verfuegbarkeit_Temp.ListDatumVerfuegbarkeit.ToDictionary(o => o.DateTime_Datum.DayOfYear, o => o.iVerfuegbarkeit));
            }
        }

        /// <summary>
        /// Die mit Get_VerfuegbarkeitKontingentV5 verringerten Kontingente in KONTINGENT_VERFUEGBARKEIT speichern
        /// </summary>
        public void Update_VerfuegbarkeitKontingentV5(List<IBE.V5.Verfuegbarkeit> ListVerfuegbarkeit, string sHotelId)
        {
            foreach (IBE.V5.Verfuegbarkeit Verfuegbarkeit_Temp in ListVerfuegbarkeit.Where(o => o.ListDatumVerfuegbarkeit != null))
            {
                Update_VerfuegbarkeitTage("KONTINGENT_VERFUEGBARKEIT", Verfuegbarkeit_Temp.Id, sHotelId, Verfuegbarkeit_Temp.ListDatumVerfuegbarkeit.ToDictionary(o => o.DateTime_Datum.DayOfYear, o => o.iVerfuegbarkeit));
            }
        }

        /// <summary>
        /// E-Mail an das Hotel, dass eine Kategorie ausgebucht ist (V4): dieselbe E-Mail wie in der V5
        /// </summary>
        public void Write_EmailKategorieAusgebuchtV4(string sHotelId, string sReservierungsnummer, List<IBE.V4.Verfuegbarkeit> ListVerfuegbarkeit)
        {
            Write_EmailKategorieAusgebuchtV5(sHotelId, sReservierungsnummer, ListVerfuegbarkeit.Select(o => new IBE.V5.Verfuegbarkeit()
            {
                Id = o.Id,
                sHotelId = o.sHotelId,
                KategorieId = o.KategorieId,
                KontingentId = o.KontingentId,
                iJahr = o.iJahr,
                ListDatumVerfuegbarkeit = o.ListDatumVerfuegbarkeit?.Select(p => new IBE.V5.DatumVerfuegbarkeit() { DateTime_Datum = p.DateTime_Datum, iVerfuegbarkeit = p.iVerfuegbarkeit }).ToList()
            }).ToList());
        }

        /// <summary>
        /// Schreibt die Verfügbarkeit je Tag (Tag des Jahres, Anzahl) in die Zeile Id der Tabelle
        /// </summary>
        private void Update_VerfuegbarkeitTage(string sTabelle, Guid Id, string sHotelId, Dictionary<int, int> Dictionary_Tage)
        {
            try
            {
                if (Dictionary_Tage.Count == 0)
                {
                    return;
                }

                List<SqlParameter> List_Parameter = new List<SqlParameter>() { new SqlParameter("@ID", Id) };
                string sSql = "update " + sTabelle + " set " + string.Join(", ", Dictionary_Tage.Keys.Select(iTag => "TAG" + iTag.ToString().PadLeft(3, '0') + "=@TAG" + iTag.ToString().PadLeft(3, '0'))) + " where ID=@ID";
                List_Parameter.AddRange(Dictionary_Tage.Select(o => new SqlParameter("@TAG" + o.Key.ToString().PadLeft(3, '0'), o.Value)));

                Save_DataMitParametern(sSql, List_Parameter.ToArray());
                Write_ProtokollDaten(null, null, "BEARBEITEN", "Verfügbarkeiten", "RESERVIERUNG", sHotelId, Id.ToString(), sSql + " (" + string.Join(", ", List_Parameter.Select(o => o.ParameterName + "=" + o.Value)) + ")");
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion

        #region Sql mit Parametern

        /// <summary>
        /// Liest mit einem Sql, dessen Werte als Parameter übergeben werden (Verbindung "DefaultConnection")
        /// </summary>
        private DataTable Get_DataMitParametern(string sSql, params SqlParameter[] Parameter)
        {
            DataTable DataTable_Data = new DataTable();

            using (SqlConnection sqlconn_Connection = new SqlConnection(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString))
            using (SqlCommand sqlcomm_Command = new SqlCommand(sSql, sqlconn_Connection))
            {
                sqlcomm_Command.Parameters.AddRange(Parameter);
                sqlconn_Connection.Open();

                using (SqlDataReader datareader_Data = sqlcomm_Command.ExecuteReader())
                {
                    DataTable_Data.Load(datareader_Data);
                }
            }

            return DataTable_Data;
        }

        /// <summary>
        /// Speichert mit einem Sql, dessen Werte als Parameter übergeben werden (Verbindung "DefaultConnection")
        /// </summary>
        private void Save_DataMitParametern(string sSql, params SqlParameter[] Parameter)
        {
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

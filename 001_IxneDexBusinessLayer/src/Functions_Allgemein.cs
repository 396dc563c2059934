using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Data;
namespace IxneDex.BusinessLayer
{
    /// <summary>
    /// Sonstige Funktionen 
    /// </summary>
    public partial class Functions
    {
        #region Schnellzugriff

        public void Set_Schnellzugriff(string sHotelId, string sController, string sAction, string sId, string sParameter, string sUser, string sBezeichnungDeutsch, string sBezeichnungEnglisch)
        {
            try
            {
                Database.SqlFunctions CaesarSqlFunction = new Database.SqlFunctions();
                DataTable Table_Temp = CaesarSqlFunction.Get_DataFromDatabase("select ID, AKTIV from SCHNELLZUGRIFF where HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "' and CONTROLLER='" + Check_Eingaben(sController, true, -1) + "' and ACTION='" + Check_Eingaben(sAction, true, -1) + "' and ROUTE_ID='" + Check_Eingaben(sId, true, -1) + "' and PARAMETER='" + Check_Eingaben(sParameter, true, -1) + "'");
                if(Table_Temp.Rows.Count > 0)
                {
                    bool bTag = Convert.ToBoolean(Check_NullValues(Table_Temp.Rows[Table_Temp.Rows.Count - 1]["AKTIV"], "BOOL"));
                    CaesarSqlFunction.Save_DataToDatabase("update SCHNELLZUGRIFF set AKTIV='" + (!bTag).ToString() + "', BEZEICHNUNG_DEUTSCH='" + Check_Eingaben(sBezeichnungDeutsch, true, -1) + "', BEZEICHNUNG_ENGLISCH='" + Check_Eingaben(sBezeichnungEnglisch, true, -1) + "', GEAENDERT_VON='" + Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + ((Guid) Check_NullValues(Table_Temp.Rows[Table_Temp.Rows.Count - 1]["ID"], "GUID")).ToString() + "'", false);
                }
                else
                {
                    CaesarSqlFunction.Save_DataToDatabase("insert SCHNELLZUGRIFF (ID, HOTEL_ID, AKTIV, CONTROLLER, ACTION, ROUTE_ID, PARAMETER, BEZEICHNUNG_DEUTSCH, BEZEICHNUNG_ENGLISCH, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Guid.NewGuid().ToString() + "', '" + Check_Eingaben(sHotelId, true, -1) + "', '" + true.ToString() + "', '" + Check_Eingaben(sController, true, -1) + "', '" + Check_Eingaben(sAction, true, -1) + "', '" + Check_Eingaben(sId, true, -1) + "', '" + Check_Eingaben(sParameter, true, -1) + "', '" + Check_Eingaben(sBezeichnungDeutsch, true, -1) + "', '" + Check_Eingaben(sBezeichnungEnglisch, true, -1) + "', '" + Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')", false);
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region Funktionen, die als Variablen verwendet werden

        /// <summary>
        /// Gibt die Aktiven Sprachen (Format Object) aus der Datenbank.
        /// </summary>
        /// <param name="Klasse_Temp">Format:  Ein Object, in das die aktiven Sprachen eingetragen werden.</param>
        /// <param name="sHotelId">Hotel ID des Objekte in dem die aktiven Sprachen aufgelistet ist</param>
        /// <returns>Format Object: Das übergebene Objekt mit den gesetzten Sprachen (bDe, bEn, bFr, bIt, bNl, bPl, bEs, bDk)</returns>
        public dynamic Get_AktiveSprachen(dynamic Klasse_Temp, string sHotelId)
        {
            try
            {
                Admin.Konfiguration.AllgemeinFunctions AllgemeinFunction = new Admin.Konfiguration.AllgemeinFunctions();
                DataTable Table_Temp = AllgemeinFunction.Get_AllgemeinDataTable(sHotelId, "DEUTSCH, ENGLISCH, FRANZOESISCH, ITALIENISCH, NIEDERLAENDISCH, POLNISCH, SPANISCH, DAENISCH");
                Klasse_Temp.bDk = Convert.ToBoolean(Check_NullValues(Table_Temp.Rows[0]["DAENISCH"], "BOOL"));
                Klasse_Temp.bDe = Convert.ToBoolean(Check_NullValues(Table_Temp.Rows[0]["DEUTSCH"], "BOOL"));
                Klasse_Temp.bEn = Convert.ToBoolean(Check_NullValues(Table_Temp.Rows[0]["ENGLISCH"], "BOOL"));
                Klasse_Temp.bFr = Convert.ToBoolean(Check_NullValues(Table_Temp.Rows[0]["FRANZOESISCH"], "BOOL"));
                Klasse_Temp.bIt = Convert.ToBoolean(Check_NullValues(Table_Temp.Rows[0]["ITALIENISCH"], "BOOL"));
                Klasse_Temp.bNl = Convert.ToBoolean(Check_NullValues(Table_Temp.Rows[0]["NIEDERLAENDISCH"], "BOOL"));
                Klasse_Temp.bPl = Convert.ToBoolean(Check_NullValues(Table_Temp.Rows[0]["POLNISCH"], "BOOL"));
                Klasse_Temp.bEs = Convert.ToBoolean(Check_NullValues(Table_Temp.Rows[0]["SPANISCH"], "BOOL"));
                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Funktionen für IBE

        /// <summary>
        ///  Gibt Verfügbarkeit für einen Kategorie, mit einer Liste der Aufenthaltszeitraum der dem User vorgegeben wird(Die Funktion wird für die V4 verwendet). 
        /// </summary>
        /// <param name="ListVerfuegbarkeit">Format: Listobjekt, enthält die Kategorien als Objekt, deren Verfügbarkeit im Zeitraum überprüft wurde.</param>
        /// <param name="KategorieId">Kategorie ID des Objekte die Verfügbarkeit überprüft werden soll.</param>
        /// <param name="sHotelId">Hotel ID des Objekte in dem die Verfügbarkeit für der jeweilige Kategorie überprüft werden soll.</param>
        /// <param name="DateTime_Start">Anfangsdatum für der Aufenthaltszeitraum für der sich der User interessiert.</param>
        /// <param name="DateTime_Ende">Enddatum für der Aufenthaltszeitraum für der sich der User interessiert.</param>
        ///<returns>Format Boolean: Gibt es für alle Tage eine Verfügbarkeit, wird TRUE zurückgegeben und die Verfügbarkeit je Tag in der Liste um eins verringert; gibt es an einem Tag keine Verfügbarkeit, wird FALSE zurückgegeben und die Funktion beendet.</returns>
        public bool Get_VerfuegbarkeitV4(ref List<IxneDex.BusinessLayer.IBE.V4.Verfuegbarkeit> ListVerfuegbarkeit, Guid KategorieId, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Database.SqlFunctions CaesarSqlFunction = new Database.SqlFunctions();
            try
            {
                string sQuerySelect = "ID, HOTEL_ID, KATEGORIE_ID, JAHR";
                for(int x = DateTime_Start.DayOfYear;x <= DateTime_Ende.DayOfYear; x++)
                {
                    sQuerySelect += ", TAG" + x.ToString().PadLeft(3, '0');
                }
                string sSQLkommando = "select " + sQuerySelect + " from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "' and KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'";
                if (sHotelId == "")
                {
                    sSQLkommando = "select " + sQuerySelect + " from VERFUEGBARKEIT where KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'";
                }
                DataTable Table_Temp = CaesarSqlFunction.Get_DataFromDatabase(sSQLkommando);
                if(Table_Temp != null && Table_Temp.Rows.Count > 0)
                {
                    for(int xTag = DateTime_Start.DayOfYear;xTag <= DateTime_Ende.DayOfYear;xTag++)
                    {
                        string sTag = "TAG" + xTag.ToString().PadLeft(3, '0');
                        DateTime Date_TempAktuell = new DateTime(Convert.ToInt32(Check_NullValues(Table_Temp.Rows[0]["JAHR"], "INT")), 1, 1).AddDays(xTag - 1);
                        IxneDex.BusinessLayer.IBE.V4.Verfuegbarkeit KlasseVerfuegbarkeit = ListVerfuegbarkeit.FirstOrDefault(o => o.iJahr == Date_TempAktuell.Year && o.KategorieId == KategorieId);
                        if(KlasseVerfuegbarkeit == null)
                        {
                            KlasseVerfuegbarkeit = new IxneDex.BusinessLayer.IBE.V4.Verfuegbarkeit() { ListDatumVerfuegbarkeit = new List<IBE.V4.DatumVerfuegbarkeit>(), Id = (Guid)Check_NullValues(Table_Temp.Rows[0]["ID"], "GUID"), sHotelId = Check_NullValues(Table_Temp.Rows[0]["HOTEL_ID"], "STRING").ToString(), KategorieId = KategorieId, iJahr = Date_TempAktuell.Year };
                            ListVerfuegbarkeit.Add(KlasseVerfuegbarkeit);
                        }
                        IxneDex.BusinessLayer.IBE.V4.DatumVerfuegbarkeit KlasseDatum = KlasseVerfuegbarkeit.ListDatumVerfuegbarkeit.FirstOrDefault(o => o.DateTime_Datum.Date == Date_TempAktuell.Date);
                        if(KlasseDatum == null)
                        {
                            KlasseDatum = new IxneDex.BusinessLayer.IBE.V4.DatumVerfuegbarkeit() { DateTime_Datum = Date_TempAktuell, iVerfuegbarkeit = Convert.ToInt32(Check_NullValues(Table_Temp.Rows[0][sTag], "INT")) };
                            KlasseVerfuegbarkeit.ListDatumVerfuegbarkeit.Add(KlasseDatum);
                        }
                        if(KlasseDatum.iVerfuegbarkeit - 1 < 0)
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
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        ///  Gibt Verfügbarkeit für einen Kategorie, mit einer Liste der Aufenthaltszeitraum der dem User vorgegeben wird(Die Funktion wird für die V5 verwendet). 
        /// </summary>
        /// <param name="ListVerfuegbarkeit">Format: Listobjekt, enthält die Kategorien als Objekt, deren Verfügbarkeit im Zeitraum überprüft wurde.</param>
        /// <param name="KategorieId">Kategorie ID des Objekte die Verfügbarkeit überprüft werden soll.</param>
        /// <param name="sHotelId">Hotel ID des Objekte in dem die Verfügbarkeit für der jeweilige Kategorie überprüft werden soll.</param>
        /// <param name="DateTime_Start">Anfangsdatum für der Aufenthaltszeitraum für der sich der User interessiert.</param>
        /// <param name="DateTime_Ende">Enddatum für der Aufenthaltszeitraum für der sich der User interessiert.</param>
        /// <param name="bReservierungUeberSchnittstelle">Bei TRUE wird auch ohne Verfügbarkeit nicht abgebrochen.</param>
        ///<returns>Format Boolean: Gibt es für alle Tage eine Verfügbarkeit, wird TRUE zurückgegeben und die Verfügbarkeit je Tag in der Liste um eins verringert; gibt es an einem Tag keine Verfügbarkeit, wird FALSE zurückgegeben und die Funktion beendet.</returns>
        public bool Get_VerfuegbarkeitV5(ref List<IxneDex.BusinessLayer.IBE.V5.Verfuegbarkeit> ListVerfuegbarkeit, Guid KategorieId, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende, bool bReservierungUeberSchnittstelle)
        {
            Database.SqlFunctions CaesarSqlFunction = new Database.SqlFunctions();
            try
            {
                string sQuerySelect = "ID, HOTEL_ID, KATEGORIE_ID, JAHR";
                for(int x = DateTime_Start.DayOfYear;x <= DateTime_Ende.DayOfYear; x++)
                {
                    sQuerySelect += ", TAG" + x.ToString().PadLeft(3, '0');
                }
                string sSQLkommando = "select " + sQuerySelect + " from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "' and KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'";
                if (sHotelId == "")
                {
                    sSQLkommando = "select " + sQuerySelect + " from VERFUEGBARKEIT where KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'";
                }
                DataTable Table_Temp = CaesarSqlFunction.Get_DataFromDatabase(sSQLkommando);
                if(Table_Temp != null && Table_Temp.Rows.Count > 0)
                {
                    for(int xTag = DateTime_Start.DayOfYear;xTag <= DateTime_Ende.DayOfYear;xTag++)
                    {
                        string sTag = "TAG" + xTag.ToString().PadLeft(3, '0');
                        DateTime Date_TempAktuell = new DateTime(Convert.ToInt32(Check_NullValues(Table_Temp.Rows[0]["JAHR"], "INT")), 1, 1).AddDays(xTag - 1);
                        IxneDex.BusinessLayer.IBE.V5.Verfuegbarkeit KlasseVerfuegbarkeit = ListVerfuegbarkeit.FirstOrDefault(o => o.iJahr == Date_TempAktuell.Year && o.KategorieId == KategorieId);
                        if(KlasseVerfuegbarkeit == null)
                        {
                            KlasseVerfuegbarkeit = new IxneDex.BusinessLayer.IBE.V5.Verfuegbarkeit() { ListDatumVerfuegbarkeit = new List<IBE.V5.DatumVerfuegbarkeit>(), Id = (Guid)Check_NullValues(Table_Temp.Rows[0]["ID"], "GUID"), sHotelId = Check_NullValues(Table_Temp.Rows[0]["HOTEL_ID"], "STRING").ToString(), KategorieId = KategorieId, iJahr = Date_TempAktuell.Year };
                            ListVerfuegbarkeit.Add(KlasseVerfuegbarkeit);
                        }
                        IxneDex.BusinessLayer.IBE.V5.DatumVerfuegbarkeit KlasseDatum = KlasseVerfuegbarkeit.ListDatumVerfuegbarkeit.FirstOrDefault(o => o.DateTime_Datum.Date == Date_TempAktuell.Date);
                        if(KlasseDatum == null)
                        {
                            KlasseDatum = new IxneDex.BusinessLayer.IBE.V5.DatumVerfuegbarkeit() { DateTime_Datum = Date_TempAktuell, iVerfuegbarkeit = Convert.ToInt32(Check_NullValues(Table_Temp.Rows[0][sTag], "INT")) };
                            KlasseVerfuegbarkeit.ListDatumVerfuegbarkeit.Add(KlasseDatum);
                        }
                        if(KlasseDatum.iVerfuegbarkeit - 1 < 0 && !bReservierungUeberSchnittstelle)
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
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        ///  Gibt Verfügbarkeit für einen Kategorienkontigent, mit einer Liste der Aufenthaltszeitraum der dem User vorgegeben wird(Die Funktion wird für die V4 verwendet). 
        /// </summary>
        /// <param name="ListVerfuegbarkeit">Format: Listobjekt, enthält die Kategorien und Kontingente als Objekt, deren Verfügbarkeit im Zeitraum überprüft wurde.</param>
        /// <param name="KategorieId">Kategorie ID des Objekte die Verfügbarkeit überprüft werden soll.</param>
        /// <param name="KontingentId">Kontingent ID, deren Verfügbarkeit überprüft werden soll.</param>
        /// <param name="sHotelId">Hotel ID des Objekte in dem die Verfügbarkeit für der jeweilige Kategorie überprüft werden soll.</param>
        /// <param name="DateTime_Start">Anfangsdatum für der Aufenthaltszeitraum für der sich der User interessiert.</param>
        /// <param name="DateTime_Ende">Enddatum für der Aufenthaltszeitraum für der sich der User interessiert.</param>
        ///<returns>Format Boolean: Gibt es für alle Tage eine Verfügbarkeit, wird TRUE zurückgegeben und die Verfügbarkeit je Tag in der Liste um eins verringert; gibt es an einem Tag keine Verfügbarkeit, wird FALSE zurückgegeben und die Funktion beendet.</returns>
        public bool Get_VerfuegbarkeitKontingentV4(ref List<IxneDex.BusinessLayer.IBE.V4.Verfuegbarkeit> ListVerfuegbarkeit, Guid KategorieId, Guid KontingentId, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Database.SqlFunctions CaesarSqlFunction = new Database.SqlFunctions();
            try
            {
                string sQuerySelect = "ID, HOTEL_ID, KATEGORIE_ID, KONTINGENT_ID, JAHR";
                for(int x = DateTime_Start.DayOfYear;x <= DateTime_Ende.DayOfYear; x++)
                {
                    sQuerySelect += ", TAG" + x.ToString().PadLeft(3, '0');
                }
                string sSQLkommando = "select " + sQuerySelect + " from KONTINGENT_VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "' and KATEGORIE_ID='" + KategorieId.ToString() + "' and KONTINGENT_ID='" + KontingentId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'";
                if (sHotelId == "")
                {
                    sSQLkommando = "select " + sQuerySelect + " from KONTINGENT_VERFUEGBARKEIT where KATEGORIE_ID='" + KategorieId.ToString() + "' and KONTINGENT_ID='" + KontingentId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'";
                }
                DataTable Table_Temp = CaesarSqlFunction.Get_DataFromDatabase(sSQLkommando);
                if(Table_Temp != null && Table_Temp.Rows.Count > 0)
                {
                    for(int xTag = DateTime_Start.DayOfYear;xTag <= DateTime_Ende.DayOfYear;xTag++)
                    {
                        string sTag = "TAG" + xTag.ToString().PadLeft(3, '0');
                        DateTime Date_TempAktuell = new DateTime(Convert.ToInt32(Check_NullValues(Table_Temp.Rows[0]["JAHR"], "INT")), 1, 1).AddDays(xTag - 1);
                        IxneDex.BusinessLayer.IBE.V4.Verfuegbarkeit KlasseVerfuegbarkeit = ListVerfuegbarkeit.FirstOrDefault(o => o.iJahr == Date_TempAktuell.Year && o.KategorieId == KategorieId && o.KontingentId == KontingentId);
                        if(KlasseVerfuegbarkeit == null)
                        {
                            KlasseVerfuegbarkeit = new IxneDex.BusinessLayer.IBE.V4.Verfuegbarkeit() { ListDatumVerfuegbarkeit = new List<IBE.V4.DatumVerfuegbarkeit>(), Id = (Guid)Check_NullValues(Table_Temp.Rows[0]["ID"], "GUID"), sHotelId = Check_NullValues(Table_Temp.Rows[0]["HOTEL_ID"], "STRING").ToString(), KategorieId = KategorieId, KontingentId = KontingentId, iJahr = Date_TempAktuell.Year };
                            ListVerfuegbarkeit.Add(KlasseVerfuegbarkeit);
                        }
                        IxneDex.BusinessLayer.IBE.V4.DatumVerfuegbarkeit KlasseDatum = KlasseVerfuegbarkeit.ListDatumVerfuegbarkeit.FirstOrDefault(o => o.DateTime_Datum.Date == Date_TempAktuell.Date);
                        if(KlasseDatum == null)
                        {
                            KlasseDatum = new IxneDex.BusinessLayer.IBE.V4.DatumVerfuegbarkeit() { DateTime_Datum = Date_TempAktuell, iVerfuegbarkeit = Convert.ToInt32(Check_NullValues(Table_Temp.Rows[0][sTag], "INT")) };
                            KlasseVerfuegbarkeit.ListDatumVerfuegbarkeit.Add(KlasseDatum);
                        }
                        if(KlasseDatum.iVerfuegbarkeit - 1 < 0)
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
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}

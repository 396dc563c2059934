/*
 * Reads and writes rows of the HOTELPORTAL table, keyed by HOTEL_ID, each holding four portal
 * flags and a link for each flag. Hotelportal is the model, and its display labels come from the
 * Beschriftung resources. HotelportalFunctions builds SQL text by string concatenation and runs it
 * through SqlFunctions. Get_Hotelportal loads a model by hotel id, and InsertOrUpdateData picks
 * insert or update by first checking whether a row for that hotel id exists. Update_Hotelportal
 * matches by the row Id instead, so it expects a model whose Id came from an earlier
 * Get_Hotelportal.
 */
using System;
using System.Data;
using System.Linq;
using IxneDex.Database;
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
	/// <summary>
	/// Settings for one hotel: four boolean flags and four link strings, one link per flag. Id is
	/// the row key and stays Guid.Empty when Get_Hotelportal finds no row.
	/// </summary>
	public class Hotelportal
	{
		public Guid Id { get; set; }
		public string sHotelId { get; set; }
		public string sUser { get; set; }

        [Display(Name = "BodenseeHotels", ResourceType = typeof(Beschriftung))]
        public bool bBodenseehotels { get; set; }

        [Display(Name = "Tiptop", ResourceType = typeof(Beschriftung))]
        public bool bTipTop { get; set; }

        [Display(Name = "BookingBodensee", ResourceType = typeof(Beschriftung))]
        public bool bBookingBodensee { get; set; }

        [Display(Name = "BonnerHotels", ResourceType = typeof(Beschriftung))]
        public bool bBonnerHotels { get; set; }

        /// <summary>
        /// All four link properties use the same LinkPortal label resource.
        /// </summary>
        [Display(Name = "LinkPortal", ResourceType = typeof(Beschriftung))]
        public string sLinkBodenseehotels { get; set; }

        [Display(Name = "LinkPortal", ResourceType = typeof(Beschriftung))]
        public string sLinkTipTop { get; set; }

        [Display(Name = "LinkPortal", ResourceType = typeof(Beschriftung))]
        public string sLinkBookingBodensee { get; set; }

        [Display(Name = "LinkPortal", ResourceType = typeof(Beschriftung))]
        public string sLinkBonnerHotels { get; set; }
    }

	public class HotelportalFunctions
	{
		/// <summary>
		/// Doubles each single quote so the text stays inside a quoted SQL literal, e.g. O'Brien
		/// becomes O''Brien. Null stays null, which string concatenation then writes as an empty
		/// literal ''.
		/// </summary>
		private static string Check_SqlText(string sText)
		{
			return sText == null ? null : sText.Replace("'", "''");
		}

		/// <summary>
		/// Builds a model prefilled with the given hotel id and user name, then copies the columns
		/// of the HOTELPORTAL rows that match that id into it.
		/// </summary>
		public Hotelportal Get_Hotelportal(string sHotelId, string sBenutzername)
		{
			IxneDex.BusinessLayer.Functions X_Functions = new IxneDex.BusinessLayer.Functions();
			IxneDex.Database.SqlFunctions Sql_SqlFunctions = new IxneDex.Database.SqlFunctions();

			try
			{
				BusinessLayer.Admin.MasterLogin.Hotelportal Hotel = new BusinessLayer.Admin.MasterLogin.Hotelportal();
				Hotel.sUser = sBenutzername;
				Hotel.sHotelId = sHotelId;

				DataTable Daten = Sql_SqlFunctions.Get_DataFromDatabase("select * from HOTELPORTAL where HOTEL_ID='" + X_Functions.Check_Eingaben(sHotelId) + "'");
				// Each matching row overwrites the previous values, so the last row returned wins.
				// With no rows the model keeps Id as Guid.Empty, all flags false and all links
				// null.
				for (int i = 0; i < Daten.Rows.Count; i++)
				{
					// Each column goes through Check_NullValues with a type tag, and its result is
					// then cast or converted to the property type.
					Hotel.Id = (Guid)X_Functions.Check_NullValues(Daten.Rows[i]["ID"], "GUID");
                    Hotel.bBodenseehotels = Convert.ToBoolean(X_Functions.Check_NullValues(Daten.Rows[i]["BODENSEEHOTELS"], "BOOL"));
                    Hotel.bTipTop = Convert.ToBoolean(X_Functions.Check_NullValues(Daten.Rows[i]["TIPTOP"], "BOOL"));
                    Hotel.bBookingBodensee = Convert.ToBoolean(X_Functions.Check_NullValues(Daten.Rows[i]["BOOKINGBODENSEE"], "BOOL"));
                    Hotel.bBonnerHotels = Convert.ToBoolean(X_Functions.Check_NullValues(Daten.Rows[i]["BONNERHOTELS"], "BOOL"));
                    Hotel.sLinkBodenseehotels = X_Functions.Check_NullValues(Daten.Rows[i]["LINK_BODENSEEHOTELS"], "STRING").ToString();
                    Hotel.sLinkBonnerHotels = X_Functions.Check_NullValues(Daten.Rows[i]["LINK_BONNERHOTELS"], "STRING").ToString();
                    Hotel.sLinkBookingBodensee = X_Functions.Check_NullValues(Daten.Rows[i]["LINK_BOOKINGBODENSEE"], "STRING").ToString();
                    Hotel.sLinkTipTop = X_Functions.Check_NullValues(Daten.Rows[i]["LINK_TIPTOP"], "STRING").ToString();
				}

				return Hotel;
			}

			catch (Exception ex)
			{
				// Logs the failure under the hotel id, then rethrows the original exception to the
				// caller.
				X_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}

		/// <summary>
		/// Upserts by hotel id: a SELECT decides whether to UPDATE the existing rows or INSERT a
		/// new one with a fresh Guid. Returns true after saving. Returns false for a null argument
		/// or when any step throws, because the exception is logged and swallowed here rather than
		/// rethrown.
		/// </summary>
		public bool InsertOrUpdateData(IxneDex.BusinessLayer.Admin.MasterLogin.Hotelportal Hotelportal_Temp)
		{
			IxneDex.BusinessLayer.Functions X_Functions = new IxneDex.BusinessLayer.Functions();
			IxneDex.Database.SqlFunctions Sql_SqlFunctions = new IxneDex.Database.SqlFunctions();

			try
			{
				if (Hotelportal_Temp != null)
				{
                    DataTable Daten = Sql_SqlFunctions.Get_DataFromDatabase("select * from HOTELPORTAL where HOTEL_ID='" + X_Functions.Check_Eingaben(Hotelportal_Temp.sHotelId) + "'");
					if (Daten != null && Daten.Rows.Count > 0)
					{
                        // Matches by HOTEL_ID, so every row for that hotel gets the same values.
                        // Booleans are written as their ToString text, True or False, and
                        // GEAENDERT_DATUM as the text of DateTime.Now.
                        string sSQL_Statement = "update HOTELPORTAL set BODENSEEHOTELS='" + Hotelportal_Temp.bBodenseehotels.ToString() + "', TIPTOP='" + Hotelportal_Temp.bTipTop.ToString() + "', BOOKINGBODENSEE='" + Hotelportal_Temp.bBookingBodensee.ToString() + "', BONNERHOTELS='" + Hotelportal_Temp.bBonnerHotels.ToString() + "', LINK_BODENSEEHOTELS='" + Check_SqlText(Hotelportal_Temp.sLinkBodenseehotels) + "', LINK_BONNERHOTELS='" + Check_SqlText(Hotelportal_Temp.sLinkBonnerHotels) + "', LINK_BOOKINGBODENSEE='" + Check_SqlText(Hotelportal_Temp.sLinkBookingBodensee) + "', LINK_TIPTOP='" + Check_SqlText(Hotelportal_Temp.sLinkTipTop) + "', GEAENDERT_VON='" + X_Functions.Check_Eingaben(Hotelportal_Temp.sUser) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where HOTEL_ID='" + X_Functions.Check_Eingaben(Hotelportal_Temp.sHotelId) + "'";
						Sql_SqlFunctions.Save_DataToDatabase(sSQL_Statement);
						return true;
					}
					else
					{
                        // A new Guid becomes the row ID, and the Id carried by the argument is not
                        // used.
                        string sSQL_Statement = "insert HOTELPORTAL (ID, HOTEL_ID, BODENSEEHOTELS, TIPTOP, BOOKINGBODENSEE, BONNERHOTELS, LINK_BODENSEEHOTELS, LINK_BONNERHOTELS, LINK_BOOKINGBODENSEE, LINK_TIPTOP, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + System.Guid.NewGuid().ToString() + "', '" + X_Functions.Check_Eingaben(Hotelportal_Temp.sHotelId) + "', '" + Hotelportal_Temp.bBodenseehotels.ToString() + "', '" + Hotelportal_Temp.bTipTop.ToString() + "', '" + Hotelportal_Temp.bBookingBodensee.ToString() + "', '" + Hotelportal_Temp.bBonnerHotels.ToString() + "', '" + Check_SqlText(Hotelportal_Temp.sLinkBodenseehotels) + "', '" + Check_SqlText(Hotelportal_Temp.sLinkBonnerHotels) + "', '" + Check_SqlText(Hotelportal_Temp.sLinkBookingBodensee) + "', '" + Check_SqlText(Hotelportal_Temp.sLinkTipTop) + "', '" + X_Functions.Check_Eingaben(Hotelportal_Temp.sUser) + "', '" + DateTime.Now.ToString() + "')";
						Sql_SqlFunctions.Save_DataToDatabase(sSQL_Statement);
						return true;
					}
				}
			}

			catch (Exception ex)
			{
				X_Functions.Write_ProtokollFehler(Hotelportal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}

			// Reached for a null argument or after an exception has been logged.
			return false;
		}
        
        /// <summary>
        /// Inserts a new row with a fresh Guid as ID without first looking for an existing row of
        /// the same hotel id, so repeated calls add further rows for that hotel. Returns false only
        /// for a null argument, and rethrows after logging.
        /// </summary>
        public bool Insert_Hotelportal(Hotelportal Hotelportal_Temp)
        {
            IxneDex.BusinessLayer.Functions X_Functions = new IxneDex.BusinessLayer.Functions();
            IxneDex.Database.SqlFunctions Sql_SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                if (Hotelportal_Temp != null)
                {
                    string sSQL_Statement = "insert HOTELPORTAL (ID, HOTEL_ID, BODENSEEHOTELS, TIPTOP, BOOKINGBODENSEE, BONNERHOTELS, LINK_BODENSEEHOTELS, LINK_BONNERHOTELS, LINK_BOOKINGBODENSEE, LINK_TIPTOP, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + System.Guid.NewGuid().ToString() + "', '" + X_Functions.Check_Eingaben(Hotelportal_Temp.sHotelId) + "', '" + Hotelportal_Temp.bBodenseehotels.ToString() + "', '" + Hotelportal_Temp.bTipTop.ToString() + "', '" + Hotelportal_Temp.bBookingBodensee.ToString() + "', '" + Hotelportal_Temp.bBonnerHotels.ToString() + "', '" + Check_SqlText(Hotelportal_Temp.sLinkBodenseehotels) + "', '" + Check_SqlText(Hotelportal_Temp.sLinkBonnerHotels) + "', '" + Check_SqlText(Hotelportal_Temp.sLinkBookingBodensee) + "', '" + Check_SqlText(Hotelportal_Temp.sLinkTipTop) + "', '" + X_Functions.Check_Eingaben(Hotelportal_Temp.sUser) + "', '" + DateTime.Now.ToString() + "')";
                    Sql_SqlFunctions.Save_DataToDatabase(sSQL_Statement);
                    return true;
                }

                else
                {
                    return false;
                }
            }

            catch (Exception ex)
            {
                X_Functions.Write_ProtokollFehler(Hotelportal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Updates the row whose ID equals Hotelportal_Temp.Id, so the model must carry the Id read
        /// by Get_Hotelportal. With Id left as Guid.Empty the WHERE matches no row created by these
        /// methods, yet true is still returned.
        /// </summary>
        public bool Update_Hotelportal(Hotelportal Hotelportal_Temp)
        {
            IxneDex.BusinessLayer.Functions X_Functions = new IxneDex.BusinessLayer.Functions();
            IxneDex.Database.SqlFunctions Sql_SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                if (Hotelportal_Temp != null)
                {
                    string sSQL_Statement = "update HOTELPORTAL set BODENSEEHOTELS='" + Hotelportal_Temp.bBodenseehotels.ToString() + "', TIPTOP='" + Hotelportal_Temp.bTipTop.ToString() + "', BOOKINGBODENSEE='" + Hotelportal_Temp.bBookingBodensee.ToString() + "', BONNERHOTELS='" + Hotelportal_Temp.bBonnerHotels.ToString() + "', LINK_BODENSEEHOTELS='" + Check_SqlText(Hotelportal_Temp.sLinkBodenseehotels) + "', LINK_BONNERHOTELS='" + Check_SqlText(Hotelportal_Temp.sLinkBonnerHotels) + "', LINK_BOOKINGBODENSEE='" + Check_SqlText(Hotelportal_Temp.sLinkBookingBodensee) + "', LINK_TIPTOP='" + Check_SqlText(Hotelportal_Temp.sLinkTipTop) + "', GEAENDERT_VON='" + X_Functions.Check_Eingaben(Hotelportal_Temp.sUser) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Hotelportal_Temp.Id.ToString() + "'";
                    Sql_SqlFunctions.Save_DataToDatabase(sSQL_Statement);
                    return true;
                }

                else
                {
                    return false;
                }
            }

            catch (Exception ex)
            {
                // Logs under the model's hotel id and rethrows to the caller.
                X_Functions.Write_ProtokollFehler(Hotelportal_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}

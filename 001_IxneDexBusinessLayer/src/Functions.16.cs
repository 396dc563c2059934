/*
 * Writes per-day active flags from a dynamic object into a database table, issuing one UPDATE per
 * entry in L_Z whose L_A list is non-empty. Each L_A item's date selects a column named after its
 * day of year. Each statement also records the changing user and the current time. Errors are
 * logged and rethrown.
 */
using System;
using System.Linq;
using System.Web;
using IxneDex.Database;
using System.Diagnostics;
using System.Web.UI;
using System.Reflection;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer
{
	public partial class Functions
	{
		public void Update_Aktiv(dynamic dynamic_Temp, string sTabelle, string sUser)
		{
			try
			{
				SqlFunctions sqlFunctions = new SqlFunctions();
				if (dynamic_Temp != null)
				{
					if ((dynamic_Temp.L_Z != null))
					{
						int intFor = default(int);
						for (intFor = 0; intFor < (dynamic_Temp.L_Z.Count); intFor++)
						{
							if ((dynamic_Temp.L_Z[intFor].L_A != null))
							{
								// Entries with an empty L_A list are skipped, so no statement is
								// issued for them.
								if ((dynamic_Temp.L_Z[intFor].L_A.Count) > 0)
								{
									string sSQLString = "update " + sTabelle + " set ";
									if ((dynamic_Temp.L_Z[intFor].L_A != null))
									{
										int intFor_loc_sub = default(int);
										for (intFor_loc_sub = 0; intFor_loc_sub < (dynamic_Temp.L_Z[intFor].L_A.Count); intFor_loc_sub++)
										{
											int iTagPfad = dynamic_Temp.L_Z[intFor].L_A[intFor_loc_sub].Datum.DayOfYear;
											// The day of year is padded to three digits, so 5
											// February (day 36) becomes column TAG036.
											string sTagPfad = "TAG" + iTagPfad.ToString().PadLeft(3, '0');
											// Each assignment ends with ", " so that the audit
											// columns appended next continue the SET list. Single
											// quotes are doubled.
											sSQLString += sTagPfad + "='" + Convert.ToString((object)dynamic_Temp.L_Z[intFor].L_A[intFor_loc_sub].bAktiv).Replace("'", "''") + "', ";
										}
									}
									// DateTime.Now.ToString() uses the current culture's date
									// format.
									sSQLString += " GEAENDERT_VON='" + Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='";
									sSQLString += Convert.ToString((object)dynamic_Temp.L_Z[intFor].Id).Replace("'", "''") + "'";
									sqlFunctions.Save_DataToDatabase(sSQLString, false);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Write_ProtokollFehler(dynamic_Temp.sHotelId, "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				// A bare throw keeps the original stack trace after logging.
				throw;
			}
		} //end function: Update_Aktiv
	} //end class: Functions
} //End Namespace

/*
 * Applies a text block of per-category departure-day flags to one hotel's stored departure days
 * for one year, then saves them. The text is split into lines of the form number|flags. The number
 * picks a category id from Kategorie_Ids, and the flag field is read once per day of the year.
 * Only days from the start date through December 31 change. Any exception is logged and mailed,
 * and a German status string is returned in both cases.
 */
using System;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
	public class AbreisetageFunctions
	{
		public string Update_Abreisetage(Guid[] Kategorie_Ids, string sHotelId, string sAbreisetage, int iJahr)
		{
			Functions _func = new Functions();

			try
			{
				if (!string.IsNullOrWhiteSpace(sAbreisetage))
				{
					DateTime _Start_Datum = new DateTime(iJahr, 01,01);
					// For the current year the loop starts today, so earlier days keep their
					// stored values.
					if(iJahr == DateTime.Now.Year)
					{
						_Start_Datum = DateTime.Now;
					}

					Admin.Zusatzoptionen.AbreisetageFunctions _func_Abreisetage = new Admin.Zusatzoptionen.AbreisetageFunctions();
											
                    string[] sAbreisetage_Katergorie = sAbreisetage.Split('\n');
					Admin.Zusatzoptionen.Abreisetage _sut = _func_Abreisetage.Get_Abreisetage(iJahr, sHotelId, "Update");
					// If the loaded data has no category list, no lines are applied, but the
					// unchanged data is still saved below.
					if (_sut.L_AbK != null)
					{
						for (int i = 0; i < sAbreisetage_Katergorie.Length; i++)
						{
							if (_func.Get_Daten(sAbreisetage_Katergorie, i) != "")
							{
								string[] sAbreisetage_RoomType = _func.Get_Daten(sAbreisetage_Katergorie, i).Split('|');
								if (sAbreisetage_RoomType.Length > 1)
								{
									string sKategorieNummer = _func.Get_Daten(sAbreisetage_RoomType, 0);

									// Category numbers in the text count from one, so a line
									// starting with "3|" maps to Kategorie_Ids[2].
									int iKategorieNummer = _func.Get_Integer(sKategorieNummer) - 1;

									//prüfen, ob Kategorie gültig
									if (iKategorieNummer >= 0
										&& Kategorie_Ids.Length - 1 >= iKategorieNummer
										&& _func.Get_Daten(sAbreisetage_RoomType, 1) != ""
										&& Kategorie_Ids[iKategorieNummer] != System.Guid.Empty)
									{
										// Abreisetage Kategorie updaten
										Admin.Zusatzoptionen.AbreisetageKategorie _sut_Kategorie = _sut.L_AbK.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorieNummer]);

										if (_sut_Kategorie != null && _sut_Kategorie.L_A != null)
										{

											// Each day is matched by date. For example, February 1
											// has DayOfYear 32, so offset 31 of the flag field is
											// passed.
											for (DateTime DateTime_Temp = _Start_Datum.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
											{
												Aktiv _sut_Aktiv = _sut_Kategorie.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
												if (_sut_Aktiv != null)
												{
													_sut_Aktiv.bAktiv = _func.Get_Boolean(_func.Get_DatenTeil(sAbreisetage_RoomType, 1, DateTime_Temp.DayOfYear - 1, 1));
												}
											}
										}
									}
								}
							}
						}
					}

					// Abreisetage updaten
					_func_Abreisetage.Update_Abreisetage(_sut, sHotelId, "Update");
				}

				// This is also returned when sAbreisetage is blank, and in that case nothing is
				// loaded or saved.
				return "Update_Abreisetage für das Jahr " + iJahr.ToString() + " erfolgreich";
			}
			catch (Exception _ex)
			{
				_func.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, _ex.Message, _ex.StackTrace);
				_func.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, _ex.Message, _ex.StackTrace);

				// The exception is not rethrown, so callers see only this message.
				return "Fehler bei Update_Abreisetage für das Jahr " + iJahr.ToString() + ", bitte Daten überprüfen!";
			}
		}

	}

}

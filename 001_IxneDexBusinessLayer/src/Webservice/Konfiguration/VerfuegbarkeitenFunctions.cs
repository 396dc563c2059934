/*
 * Writes daily availability counts for each room category of one year into the hotel's price list
 * and saves it. Input rows are separated by newlines, and row x belongs to Kategorie_Ids[x]. The
 * first comma-separated field of a row holds two digits per day. Only days from the start date to
 * 31 December that already exist in a category's availability list are changed. Errors are logged,
 * mailed and returned as text.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using IxneDex = global::IxneDex;
    public class VerfuegbarkeitenFunctions
    {
        public VerfuegbarkeitenFunctions() { }

        // ************************************************************
        //                          Update Verfuegbarkeiten
        // ************************************************************
        public string Update_Verfuegbarkeiten(Guid[] Kategorie_Ids, string sHotelId, string sVerfuegbarkeiten, int iJahr)
        {
            // Created before the try so the catch block can use it for logging.
            Functions cls_Functions = new Functions();

            try
            {
                // Empty input skips loading and saving but still returns the success text.
                if (!string.IsNullOrWhiteSpace(sVerfuegbarkeiten))
                {
                    // For the current year, days before today keep their stored counts.
                    DateTime dStart = new DateTime(iJahr, 1, 1);
                    if (iJahr == DateTime.Now.Year) { dStart = DateTime.Now; }

                    IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions cls_Preise = new IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions();

                    // Einzelnen Kategorienverfuegbarkeiten
                    string[] sVerfuegbarkeit_Kat = sVerfuegbarkeiten.Split(new string[] { "\n" }, StringSplitOptions.None);

                    // Preisliste der Kategorie holen
                    IxneDex.BusinessLayer.Admin.Preise.Preisliste cls_Preisliste = cls_Preise.Get_Preiseliste(sHotelId,"Update", iJahr);

                    // Preisliste zurückgeliefert ?
                    if (cls_Preisliste.L_P != null)
                    {
                        // alle Kategorien (Verfuegbarkeiten)
                        for (int x = 0; x < sVerfuegbarkeit_Kat.Length; x++)
                        {
                            if (cls_Functions.Get_Daten(sVerfuegbarkeit_Kat, x) != "")
                            {
                                // Only field 0 of the comma-separated row is read.
                                string[] sVerfuegbarkeit_Tage = cls_Functions.Get_Daten(sVerfuegbarkeit_Kat, x).Split(new string[] { "," }, StringSplitOptions.None);

                                // Verfuegbarkeiten für die Kategorie setzen
                                if (Kategorie_Ids.Length - 1 >= x && cls_Functions.Get_Daten(sVerfuegbarkeit_Tage, 0) != "" && Kategorie_Ids[x] != Guid.Empty)
                                {
                                    IxneDex.BusinessLayer.Admin.Preise.Preise cls_Preis = cls_Preisliste.L_P.FirstOrDefault(o => o.KId == Kategorie_Ids[x]);

                                    if (cls_Preis != null)
                                    {
                                        if (cls_Preis.L_V != null)
                                        {
                                            IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit cls_Datum;

                                            for (DateTime DateTime_Temp = dStart.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                            {
                                                cls_Datum = cls_Preis.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                // Example: 3 January is day 3, so the two digits at
                                                // offset (3 - 1) * 2 = 4 give that day's count.
                                                if (cls_Datum != null)
                                                { cls_Datum.iAnz = cls_Functions.Get_Integer(cls_Functions.Get_DatenTeil(sVerfuegbarkeit_Tage, 0, (DateTime_Temp.DayOfYear - 1) * 2, 2)); }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Preisliste speichern
                    cls_Preise.Update_Preise(cls_Preisliste, sHotelId, "Update");
                }

                // The list is saved and success is reported even when no category matched and
                // nothing changed.
                return "Update_Verfuegbarkeiten für das Jahr " + iJahr.ToString() + " erfolgreich";
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "Fehler bei Update_Verfuegbarkeiten für das Jahr " + iJahr.ToString() + ", bitte Daten überprüfen!";
            }
        }
    }
}

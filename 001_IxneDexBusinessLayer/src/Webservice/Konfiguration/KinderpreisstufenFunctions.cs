using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    public class KinderpreisstufenFunctions
    {
        public KinderpreisstufenFunctions() { }

        public string Update_Kinderpreisstufen(string sHotelId, string sPreise)
        {
            Functions oFunctions = new Functions();
            try
            {
                // A blank price text leaves existing levels untouched and still reports success.
                if (!string.IsNullOrWhiteSpace(sPreise))
                {
                    string[] sZeile = sPreise.Split(Convert.ToChar("\n"));
                    Admin.Konfiguration.KinderpreisstufenFunctions oFunctionsStufe = new Admin.Konfiguration.KinderpreisstufenFunctions();
                    var availableStufen = oFunctionsStufe.Get_Kinderpreisstufenliste(sHotelId);
                    foreach (Kinderpreisstufen oItem in availableStufen)
                    {
                        oFunctionsStufe.Delete_Kinderpreisstufe(oItem, "Update");
                    }
                    // For example, alter_kind1 = 2 and alter_kind2 = 6 give the ranges 0 to 2 and
                    // 3 to 6.
                    int nVon = 0;
                    for (int i = 1; i <= 5; i++)
                    {
                        int nBis = oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(oFunctions.Get_Daten(sZeile, 100).Split(Convert.ToChar("&")), "alter_kind" + i.ToString()));
                        // The lookup searches the list fetched before the deletions, and a
                        // matching entry means no new level is created for this bound.
                        var stufe = availableStufen.FirstOrDefault(o => o.iVon <= nBis && o.iBis >= nBis);
                        if (stufe == null)
                        {
                            stufe = new Kinderpreisstufen()
                            {
                                Id = Guid.NewGuid(),
                                sHotelId = sHotelId,
                                iVon = nVon,
                                iBis = nBis,
                                bZusZurMaxBelegung = false
                            };
                            oFunctionsStufe.InsertOrUpdateData(stufe, "Update", false);
                        }
                        // The next range starts after this bound even when no level was inserted.
                        nVon = nBis + 1;
                    }
                }
                return "Update_Kinderpreisstufen erfolgreich";
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "Fehler bei Update_Kinderpreisstufen, bitte Daten überprüfen!";
            }
        }
    }
}

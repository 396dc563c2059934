/*
 * Fills an IBE object with the hotel's logo, homepage and country from its general settings, then
 * passes it to the arrangement configuration code, which adds the available arrangements.
 */
using Allgemein = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using AllgemeinFunctions = IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions;
using ArrangementFunctions = IxneDex.BusinessLayer.IBE.V4.Konfiguration.ArrangementFunctions;

namespace IxneDex.BusinessLayer.IBE.V4
{
    public class VerfuegbareArrangementsFunctions
    {
        public VerfuegbareArrangementsFunctions()
        {
        }

        public IBE Get_Arrangements(IBE IBE_Temp, string sPfad, string sArrangementId)
        {
            var cls_ArrangementFunctions = new ArrangementFunctions();

            var cls_AllgemeinFunctions = new AllgemeinFunctions();
            Allgemein cls_Allgemein = cls_AllgemeinFunctions.Get_Allgemein(IBE_Temp.sHotelId);
            IBE_Temp.sLogo = cls_Allgemein.sLogoDateiname;
            IBE_Temp.sHomepage = cls_Allgemein.sHomepage;
            IBE_Temp.enumHotelLand = cls_Allgemein.enumLand;    
            // Callers should use the returned object, since Get_VerfuegbareArrangementListe may
            // return another instance than the one passed in; sPfad and sArrangementId are passed
            // through unchanged.
            IBE_Temp = cls_ArrangementFunctions.Get_VerfuegbareArrangementListe(IBE_Temp, sPfad, sArrangementId);
            return IBE_Temp;
        }

    }
}

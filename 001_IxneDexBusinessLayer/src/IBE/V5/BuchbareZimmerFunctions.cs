/*
 * Fills a hotel's booking calendar by handing a list of per-room guest requests to
 * Get_KalenderDaten and returning the IBE object it works on. Get_BelegungsKalender loads hotel
 * data through HomeFunctions.Get_Home and asks for the calendar with one placeholder request of
 * zero guests. Get_Kalender takes an IBE the caller already holds and builds one request per
 * active room in its List_BuchbareZimmer. Both methods store their IBE in the shared IBE_Temp
 * field before the calendar call, and both log any exception instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Newtonsoft.Json;
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.IBE;
using IxneDex.BusinessLayer.Portal;
using System.Diagnostics;

namespace IxneDex.BusinessLayer.IBE.V5
{   
    public partial class BuchbareZimmerFunctions
    {
        private int iTageAnreise;
        private int iTage;
        private int iAnzahlPersonenGesamt;
        private int iAnzahlErwachsene;
        private int iAnzahlKinder;
        private int iAnzahlKinderZusaetzlich;

        private Admin.Konfiguration.Allgemein.EnumBuchungsart enumBuchungsart;
        private Admin.Konfiguration.Allgemein.EnumBuchungsgarantie enumBuchungsgarantie;
        private bool bGarantieErforderlich;

        private List<ZimmerDatenbank> ListMoeglicheZimmer = new List<ZimmerDatenbank>();

        private List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen = new List<Admin.Konfiguration.Kinderpreisstufen>();

        private List<Admin.Zusatzoptionen.Stornofrist> ListStornofrist = new List<Admin.Zusatzoptionen.Stornofrist>();

        private List<Admin.Rabatte.Firmen> List_Firmen = new List<Admin.Rabatte.Firmen>();

        private List<Admin.Rabatte.HotDeal> List_HotDeal = new List<Admin.Rabatte.HotDeal>();

        /// <summary>
        /// Working object shared by both public methods: each call replaces it, it is what they
        /// return, and the error handlers read the hotel id from it.
        /// </summary>
        private IBE IBE_Temp = new IBE();
        Admin.Konfiguration.Allgemein Allgemein_Temp = new Admin.Konfiguration.Allgemein();
        private string sPfadBilder = "";

        /// <summary>
        /// The deposit type starts as Prozent.
        /// </summary>
        private Admin.Konfiguration.Allgemein.EnumAnzahlungArt enumAnzahlungArt = Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Prozent;

        private string sBuchungsgarantie = "";
        private string sVorauszahlung = "";

        public IBE Get_BelegungsKalender(string hotelId, string kategorieId, string arrangementId, string start, string end)
        {
            Functions fDb = new Functions();
            try
            {
                HomeFunctions hf = new HomeFunctions();

                // Null ids become empty strings, so the IBE and Get_Home both receive "" rather
                // than null.
                if (kategorieId == null) kategorieId = "";
                if (arrangementId == null) arrangementId = "";
                IBE_Temp = new IBE { sHotelId = hotelId, sKategorieId = kategorieId, sArrangementId = arrangementId };

                // The IBE returned by Get_Home replaces the one just built, and the ids are passed
                // to it again as arguments.
                IBE_Temp = hf.Get_Home(IBE_Temp, hotelId, start, end, kategorieId, arrangementId, false);

                // Runs after Get_Home, so the language checked is the one on the loaded IBE.
                fDb.Check_Sprache(IBE_Temp.sSprache);

                // A single request with zero adults, zero children and zero extra children, so the
                // calendar is asked for without any party size, with the flag set to true.
                List<Kalender.AnfrageZimmer> List_MoeglichesZimmerTmp = new List<Kalender.AnfrageZimmer>();
                List_MoeglichesZimmerTmp.Add(new Kalender.AnfrageZimmer { iAnzahlErwachsene = 0, iAnzahlKinder = 0, iAnzahlKinderZusaetzlich = 0 });
                Get_KalenderDaten(List_MoeglichesZimmerTmp, start, end, true);

                return IBE_Temp;

            }
            catch (Exception esql)
            {
                // The exception is logged and not rethrown, so the caller still gets IBE_Temp as
                // far as it got, for example the Get_Home result if Get_KalenderDaten failed.
                fDb.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, esql.Message, esql.StackTrace);
            }

            return IBE_Temp;
        }

        public IBE Get_Kalender(IBE IBE_Uebergabe, string start, string end)
        {
            Functions fDb = new Functions();
            try
            {
                IBE_Temp = IBE_Uebergabe;
                fDb.Check_Sprache(IBE_Temp.sSprache);

                List<Kalender.AnfrageZimmer> List_MoeglichesZimmerTmp = new List<Kalender.AnfrageZimmer>();

                // If the IBE or its room list is null, the request list stays empty and
                // Get_KalenderDaten is still called with it.
                if (IBE_Temp != null && IBE_Temp.List_BuchbareZimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                    {
                        // Inactive rooms are skipped, so three rooms with the second one inactive
                        // give two requests.
                        if (IBE_Temp.List_BuchbareZimmer[i].bAktiv == true)
                        {
                            // The initializer below reads the instance fields iAnzahlErwachsene,
                            // iAnzahlKinder and iAnzahlKinderZusaetzlich, so this call for room i
                            // must come first for those counts to belong to that room.
                            Get_AnzahlPersonen(i);
                            List_MoeglichesZimmerTmp.Add(new Kalender.AnfrageZimmer
                            {
                                iAnzahlErwachsene = iAnzahlErwachsene,
                                iAnzahlKinder = iAnzahlKinder,
                                iAnzahlKinderZusaetzlich = iAnzahlKinderZusaetzlich,
                                iAlterKind1 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind1,
                                iAlterKind2 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind2,
                                iAlterKind3 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind3,
                                iAlterKind4 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind4,
                                iAlterKind5 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind5,
                                iAlterKind6 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind6,
                                iAlterKind7 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind7,
                                iAlterKind8 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind8,
                                iAlterKind9 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind9,
                                iAlterKind10 = IBE_Temp.List_BuchbareZimmer[i].iAlterKind10
                            });
                        }
                    }
                }

                // The same calendar routine as Get_BelegungsKalender, but with the flag set to
                // false and the real per-room requests.
                Get_KalenderDaten(List_MoeglichesZimmerTmp, start, end, false);

            }
            catch (Exception esql)
            {
                fDb.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, esql.Message, esql.StackTrace);
            }
            
            // Returned on both success and error, so the caller cannot tell from the return value
            // alone whether the calendar was filled.
            return IBE_Temp;
        }
    }
}

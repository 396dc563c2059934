/*
 * Calls the server's /api/Home endpoints over the injected HttpClient and hands back what the
 * server returns, mostly the IBE object that carries the booking state between calls. GET methods
 * build a query string from their arguments and parse the reply with GetFromJsonAsync. POST
 * methods send the caller's IBE, Stornierung or Reservierung as JSON and parse the reply body with
 * Newtonsoft. The result is returned as a new object rather than updating the one passed in. Every
 * method logs a caught exception through Functions().Write_ProtokollFehler with the hotel id and
 * then rethrows it, so callers still see the failure. The only state is the HttpClient;
 * Get_BuchbareZimmer also edits the IBE it is given before posting it.
 */
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Services
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    public class HomeService : IHomeService
    {
        /// <summary>
        /// Held for the service's lifetime and used by every method; all paths are relative, so the
        /// client needs a BaseAddress pointing at the server.
        /// </summary>
        private readonly HttpClient httpClient;
        public HomeService(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }
        /// <summary>
        /// Asks the server for a bool for this hotel and source. GetFromJsonAsync throws on a
        /// non-success status, and that exception is logged and rethrown like any other. The bool
        /// converts implicitly to ActionResult&lt;bool&gt;.
        /// </summary>
        public async Task<ActionResult<bool>> Check_Account(string sHotelId, string sQuelle)
        {
            try
            {
                // Both values are joined into the URL as given; an empty sQuelle still sends
                // "?sQuelle=" with no value.
                var Result = await httpClient.GetFromJsonAsync<bool>("/api/Home/CheckAccount/" + sHotelId + "?sQuelle=" + sQuelle);
                return Result;
            }
            catch (Exception ex)
            {
                // Logging happens before the rethrow, so every failure is written once here and
                // the exception still reaches the caller unchanged.
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Loads an IBE for the quick check. Note the parameter order differs from Initialize_IBE:
        /// quelle comes second here, so positional calls cannot be swapped between the two methods.
        /// </summary>
        public async Task<ActionResult<IBE>> Initialize_QuickCheck(string sHotelId, string quelle = "", string sKategorieId = "", string sArrangementId = "", string sAnreise = "", string sAbreise = "")
        {
            try
            {
                // Every parameter is always sent, even when empty, e.g. sHotelId "H1" with only
                // sAnreise "x" gives
                // "/api/Home/QuickCheck/H1?quelle=&sKategorieId=&sArrangementId=&sAnreise=x&sAbreise=".
                var IBE_Result = await httpClient.GetFromJsonAsync<IBE>("/api/Home/QuickCheck/" + sHotelId + "?quelle=" + quelle + "&sKategorieId=" + sKategorieId + "&sArrangementId=" + sArrangementId + "&sAnreise=" + sAnreise + "&sAbreise=" + sAbreise);
                return IBE_Result;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Loads the starting IBE. Defaults mean a call with only sHotelId still sends every key,
        /// with sprache "de-DE" and noArrangements False.
        /// </summary>
        public async Task<ActionResult<IBE>> Initialize_IBE(string sHotelId, string sAnreise="", string sAbreise="", string sKategorieId = "", string sArrangementId = "", string quelle = "", bool noArrangements = false, string sprache = "de-DE")
        {
            try
            {
                // The bool is written with bool.ToString, so the query carries
                // "noArrangements=True" or "noArrangements=False", not lowercase.
                var IBE_Result = await httpClient.GetFromJsonAsync<IBE>($"/api/Home/Initialize/{sHotelId}?sAnreise={sAnreise}&sAbreise={sAbreise}&sKategorieId={sKategorieId}&sArrangementId={sArrangementId}&quelle={quelle}&noArrangements={noArrangements}&sprache={sprache}");
                return IBE_Result;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Sends arrival and departure split into day, month and year integers, plus adult and
        /// child counts and up to ten child ages. Zero is the default for each, so unused ages are
        /// still sent as "0".
        /// </summary>
        public async Task<ActionResult<IBE>> Initialize_IBEFromQuickCheck(string sHotelId, int iTagAnreise = 0, int iMonatAnreise = 0, int iJahrAnreise = 0, int iTagAbreise = 0, int iMonatAbreise = 0, int iJahrAbreise = 0, int iAnzahlErwachsene = 0, int iAnzahlKinder = 0, int iAlterKind1 = 0, int iAlterKind2 = 0, int iAlterKind3 = 0, int iAlterKind4 = 0, int iAlterKind5 = 0, int iAlterKind6 = 0, int iAlterKind7 = 0, int iAlterKind8 = 0, int iAlterKind9 = 0, int iAlterKind10 = 0, string sBuchungscode = "", string sKategorieId = "", string sArrangementId = "", bool header = false, bool noArrangement = false, string quelle = "")
        {
            try
            {
                // The four interpolated pieces are concatenated into one URL; each piece after the
                // first starts with "&". For example iTagAnreise=5, iMonatAnreise=3 yields
                // "...?iTagAnreise=5&iMonatAnreise=3&iJahrAnreise=0...". Booleans appear as True
                // or False.
                var IBE_Result = await httpClient.GetFromJsonAsync<IBE>($"/api/Home/InitializeFromQuickCheck/{sHotelId}?iTagAnreise={iTagAnreise}&iMonatAnreise={iMonatAnreise}" +
                                $"&iJahrAnreise={iJahrAnreise}&iTagAbreise={iTagAbreise}&iMonatAbreise={iMonatAbreise}&iJahrAbreise={iJahrAbreise}&iAnzahlErwachsene={iAnzahlErwachsene}&iAnzahlKinder={iAnzahlKinder}"+
                                $"&iAlterKind1={iAlterKind1}&iAlterKind2={iAlterKind2}&iAlterKind3={iAlterKind3}&iAlterKind4={iAlterKind4}&iAlterKind5={iAlterKind5}&iAlterKind6={iAlterKind6}&iAlterKind7={iAlterKind7}"+
                                $"&iAlterKind8={iAlterKind8}&iAlterKind9={iAlterKind9}&iAlterKind10={iAlterKind10}&sBuchungscode={sBuchungscode}&sKategorieId={sKategorieId}&sArrangementId={sArrangementId}&quelle={quelle}&noArrangement={noArrangement}");
                return IBE_Result;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Fetches an IBE for a date range given as path segments. The two filters are optional and
        /// added only when they hold non-whitespace text.
        /// </summary>
        public async Task<ActionResult<IBE>> Get_Belegungskalender(string hotelId, string start, string end,string kategorieId, string arrangementId)
        {
            try
            {
                // start and end are placed in the path unchanged, so their format must match what
                // the server's route expects.
                string url = "/api/Home/BelegungKalender/" + hotelId + "/" + start + "/" + end;
                // Whitespace-only or null counts as absent, same as empty.
                if (!String.IsNullOrWhiteSpace(kategorieId))
                {
                    url=url+ "?kategorieId=" + kategorieId;
                }
                // The separator depends on whether a query already exists. With kategorieId "K1"
                // and arrangementId "A2" the URL ends "?kategorieId=K1&arrangementId=A2". With
                // only "A2" it ends "?arrangementId=A2". With neither, no query string is added.
                if (!String.IsNullOrWhiteSpace(arrangementId))
                {
                    if (!String.IsNullOrWhiteSpace(kategorieId))
                    {
                        url = url+ "&arrangementId=" + arrangementId;
                    }
                    else
                    {
                        url = url  + "?arrangementId=" + arrangementId;
                    }
                }
                var IBE_Result = await httpClient.GetFromJsonAsync<IBE>(url);
                return IBE_Result;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(hotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Posts the current IBE with a date range in the path and returns the server's updated
        /// IBE. The object passed in is not changed, only the parameter is reassigned.
        /// </summary>
        public async Task<ActionResult<IBE>> Get_Kalender(IBE IBE_Temp, string start, string end, string sHotelId)
        {
            try
            {
                var response = await httpClient.PostAsJsonAsync<IBE>("/api/Home/Kalender/" + sHotelId + "/" + start + "/" + end, IBE_Temp);
                // The status code is not inspected here. Whatever body comes back is read as text
                // and parsed, so only transport errors or a parse exception reach the catch block.
                string jsonString = await response.Content.ReadAsStringAsync();
                // Parsed with Newtonsoft although the request was written with System.Text.Json,
                // so the IBE type has to round-trip under both serializers.
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(jsonString);
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Posts the IBE for this hotel and returns the IBE parsed from the reply, in the same way
        /// as Get_Kalender.
        /// </summary>
        public async Task<ActionResult<IBE>> Get_Belegung(IBE IBE_Temp, string sHotelId)
        {
            try
            {
                var response = await httpClient.PostAsJsonAsync<IBE>("/api/Home/Belegung/" + sHotelId, IBE_Temp);
                string jsonString = await response.Content.ReadAsStringAsync();
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(jsonString);
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Before posting, compares each room request in IBE_Temp with the same index in
        /// IBE_Archiv. Where the calculation inputs differ, it clears that room's List_Zimmer, then
        /// posts IBE_Temp with the filters in the query.
        /// </summary>
        public async Task<ActionResult<IBE>> Get_BuchbareZimmer(IBE IBE_Temp, IBE IBE_Archiv, string sHotelId, string sKategorieId = "", string sArrangementId = "", bool noArrangement = false)
        {
            try
            {
                // If either IBE or either room list is null, nothing is cleared and IBE_Temp is
                // posted as it is.
                if (IBE_Temp != null && IBE_Archiv != null && IBE_Temp.List_BuchbareZimmer != null && IBE_Archiv.List_BuchbareZimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                    {
                        // Starts false, so a room with no archived counterpart at the same index
                        // is treated as changed. With 3 current rooms and 2 archived, room index 2
                        // always loses its List_Zimmer.
                        bool Berechnungsdaten_stimmen = false;
                        if (IBE_Archiv.List_BuchbareZimmer.Count > i)
                        {
                            Berechnungsdaten_stimmen = true;
                            // Any single mismatch sets the flag false; later matches never set it
                            // back to true, so the checks can run in any order.
                            if (IBE_Temp.List_BuchbareZimmer[i].bAktiv != IBE_Archiv.List_BuchbareZimmer[i].bAktiv)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAnzahlErwachsene != IBE_Archiv.List_BuchbareZimmer[i].iAnzahlErwachsene)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAnzahlKinder != IBE_Archiv.List_BuchbareZimmer[i].iAnzahlKinder)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind1 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind1)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind2 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind2)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind3 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind3)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind4 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind4)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind5 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind5)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind6 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind6)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind7 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind7)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind8 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind8)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind9 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind9)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            if (IBE_Temp.List_BuchbareZimmer[i].iAlterKind10 != IBE_Archiv.List_BuchbareZimmer[i].iAlterKind10)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                            // This code belongs to the whole IBE, not the room. If it differs,
                            // every room that has an archived counterpart is marked changed, so
                            // together with the rule above all rooms are cleared.
                            if (IBE_Temp.sBuchungsCode != IBE_Archiv.sBuchungsCode)
                            {
                                Berechnungsdaten_stimmen = false;
                            }
                        }
                        if (Berechnungsdaten_stimmen == false)
                        {
                            // This edits the caller's IBE_Temp in place before the request, so the
                            // cleared lists stay cleared in the caller's object even if the post
                            // fails.
                            IBE_Temp.List_BuchbareZimmer[i].List_Zimmer = null;
                        }
                    }
                }
                // The bool is sent as "True" or "False". The filter strings are sent even when
                // empty.
                var response = await httpClient.PostAsJsonAsync<IBE>($"/api/Home/BuchbareZimmer/{sHotelId}?sKategorieId={sKategorieId}&sArrangementId={sArrangementId}&noArrangement={noArrangement}", IBE_Temp);
                string jsonString = await response.Content.ReadAsStringAsync();
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(jsonString);
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Posts the IBE and returns the parsed reply. The status is not checked, as in the other
        /// POST methods.
        /// </summary>
        public async Task<ActionResult<IBE>> Get_BuchbareExtraleistung(IBE IBE_Temp, string sHotelId)
        {
            try
            {
                var response = await httpClient.PostAsJsonAsync<IBE>("/api/Home/BuchbareExtraleistung/" + sHotelId, IBE_Temp);
                string jsonString = await response.Content.ReadAsStringAsync();
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(jsonString);
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Posts the IBE and returns the IBE parsed from the response body.
        /// </summary>
        public async Task<ActionResult<IBE>> Get_Gastdaten(IBE IBE_Temp, string sHotelId)
        {
            try
            {
                var response = await httpClient.PostAsJsonAsync<IBE>("/api/Home/Gastdaten/" + sHotelId, IBE_Temp);
                string jsonString = await response.Content.ReadAsStringAsync();
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(jsonString);
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Posts the IBE and returns the IBE parsed from the response body.
        /// </summary>
        public async Task<ActionResult<IBE>> Get_Zusammenfassung(IBE IBE_Temp, string sHotelId)
        {
            try
            {
                var response = await httpClient.PostAsJsonAsync<IBE>("/api/Home/Zusammenfassung/" + sHotelId, IBE_Temp);
                string jsonString = await response.Content.ReadAsStringAsync();
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(jsonString);
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Posts the IBE to the save endpoint. bVormerkungZahlung goes into the path as "True" or
        /// "False", e.g. "/api/Home/BuchungSpeichern/H1/True".
        /// </summary>
        public async Task<ActionResult<IBE>> Save_Reservierung(IBE IBE_Temp, string sHotelId, bool bVormerkungZahlung)
        {
            try
            {
                var response = await httpClient.PostAsJsonAsync<IBE>($"/api/Home/BuchungSpeichern/{sHotelId}/{bVormerkungZahlung}", IBE_Temp);
                string jsonString = await response.Content.ReadAsStringAsync();
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(jsonString);
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Posts the IBE to the confirmation endpoint and returns the parsed reply.
        /// </summary>
        public async Task<ActionResult<IBE>> Send_Bestaetigung(IBE IBE_Temp, string sHotelId)
        {
            try
            {
                var response = await httpClient.PostAsJsonAsync<IBE>("/api/Home/Bestaetigung/" + sHotelId, IBE_Temp);
                string jsonString = await response.Content.ReadAsStringAsync();
                IBE_Temp = JsonConvert.DeserializeObject<IBE>(jsonString);
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Looks up a reservation by number, hotel and language, all as path segments in that
        /// order, and returns the server's IBE. A non-success status throws inside GetFromJsonAsync
        /// and is logged and rethrown.
        /// </summary>
        public async Task<ActionResult<IBE>> Get_Reservierung(string sResNr, string sHotelId, string sSprache)
        {
            try
            {
                var Result = await httpClient.GetFromJsonAsync<IBE>("/api/Home/Zahlung/Reservierung/" + sResNr + "/" + sHotelId + "/" + sSprache);
                return Result;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Overload that posts a Stornierung and parses the reply as a Reservierung. The hotel id
        /// for logging is read from the posted object because there is no separate hotel parameter.
        /// </summary>
        public async Task<ActionResult<Reservierung>> Get_Reservierung(Stornierung Stornierung_Temp)
        {
            try
            {
                var response = await httpClient.PostAsJsonAsync<Stornierung>("/api/Home/Stornierung/Reservierung", Stornierung_Temp);
                string jsonString = await response.Content.ReadAsStringAsync();
                Reservierung Reservierung_Temp = JsonConvert.DeserializeObject<Reservierung>(jsonString);
                return Reservierung_Temp;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(Stornierung_Temp.sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Returns true only when the reply status is exactly 200. Any other status, including
        /// other 2xx codes, returns false. An exception is logged and rethrown rather than turned
        /// into false.
        /// </summary>
        public async Task<ActionResult<bool>> Delete_Reservierung(Reservierung Reservierung_Temp)
        {
            try
            {
                HttpResponseMessage Result = await httpClient.PostAsJsonAsync<Reservierung>("/api/Home/Stornierung/Storno", Reservierung_Temp);
                // On a status other than 200 control leaves the try block and reaches the return
                // false after it.
                if (Result.StatusCode == System.Net.HttpStatusCode.OK) return true;
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
            return false;
        }
        /// <summary>
        /// Overload taking a whole IBE and posting it to "/api/Home/Delete". It follows the same
        /// rule: true only for status 200, false for any other status, and rethrow on exception.
        /// </summary>
        public async Task<ActionResult<bool>> Delete_Reservierung(IBE IBE_Temp)
        {
            try
            {
                HttpResponseMessage Result = await httpClient.PostAsJsonAsync<IBE>("/api/Home/Delete", IBE_Temp);
                if (Result.StatusCode == System.Net.HttpStatusCode.OK) return true;
            }
            catch (Exception ex)
            {
                // The hotel id for the log entry comes from the posted IBE itself.
                new Functions().Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.IBE.Client.Services", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
            return false;
        }
    }
}

/*
 * Answers channel-manager XML requests for one property. Each request is deserialized into a
 * DatenChannelmanager and checked in a fixed order: hotel id, then password, then interface. It is
 * then either read back or written. If sTask is VERIFYDATA, Save_VerfuegbarkeitenUndPreise hands
 * the raw XML to Get_Daten. Get_Daten calls Get_DatenProTag once per calendar year of the
 * requested range and builds a VerifyDataResponse with one Daten per category entry. Otherwise
 * each entry adds availability, price, minimum stay, arrival/departure block and guarantee changes
 * to per-kind lists, and each list is persisted in one update call after all entries are read.
 * Error and success answers come from Create_Response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Has no fields. Every method creates its own Functions and helper objects, so nothing is
    /// shared between calls or requests on the same instance.
    /// </summary>
    public class CDChannelDataFunctions
    {
        /// <summary>
        /// Empty. Because the class holds no state, a caller can create one instance per request.
        /// </summary>
        public CDChannelDataFunctions()
        {

        }

        #region "Lese die Daten"
        /// <summary>
        /// Gibt Preise, Verfügbarkeiten und andere Einstellungen zum Gast zurück
        /// </summary>
        private string Get_Daten(ref string sHotelId, ref string sSystem, string sXml)
        {
            // Created before the try block so that the catch handler can use it to log and email
            // the exception before rethrowing.
            var oFunctions = new Functions();

            try
            {
                // Each value starts as an empty string so that a missing XML element counts as
                // absent. A missing password then reaches the "Password missing" branch instead of
                // a null check.
                var sPassword = "";
                var sSchnittstelle = "";
                var sLaenge = "";
                var sStart = "";


                // Filled only after every validation has passed. Per-category Daten objects are
                // added to its List_Daten in request order.
                var oVerifyData = new VerifyDataResponse();
                var oKategorieFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();

                var oSerializer = new XmlSerializer(typeof(CDChannelData.DatenChannelmanager));
                // Malformed XML makes Deserialize throw, which ends in the catch block and is
                // rethrown. If the result is null, the validation is skipped and an empty
                // VerifyDataResponse is serialized, with none of the fields below set.
                var oDatenChannelmanager = (CDChannelData.DatenChannelmanager)oSerializer.Deserialize(new StringReader(sXml));
                if (oDatenChannelmanager != null)
                {
                    // sHotelId is a ref parameter and is overwritten only when the element exists.
                    // Without it, the caller's incoming value is validated, and the value read
                    // here stays visible to the caller even after an error response or exception.
                    if (oDatenChannelmanager.sHotelId != null)
                        sHotelId = oDatenChannelmanager.sHotelId;
                    if (oDatenChannelmanager.sLaenge != null)
                        sLaenge = oDatenChannelmanager.sLaenge;
                    if (oDatenChannelmanager.sPasswort != null)
                        sPassword = oDatenChannelmanager.sPasswort;
                    if (oDatenChannelmanager.sStart != null)
                        sStart = oDatenChannelmanager.sStart;
                    if (oDatenChannelmanager.sSystem != null)
                    {
                        sSchnittstelle = oDatenChannelmanager.sSystem;
                        // The comparison trims and upper-cases, so " web-media " also matches.
                        // sSystem returns the mapped name "Viato" to the caller. When the System
                        // element is missing, sSchnittstelle stays empty and sSystem keeps the
                        // caller's value.
                        if (!string.IsNullOrWhiteSpace(sSchnittstelle) && sSchnittstelle.Trim().ToUpper() == "WEB-MEDIA")
                            sSchnittstelle = "Viato";
                        sSystem = sSchnittstelle;
                    }

                    // Checks run in a fixed order: hotel id exists, then a password is present and
                    // matches for this interface, then an interface is named and activated for the
                    // hotel. The first failure returns a status "1" response and nothing else is
                    // read.
                    if (!string.IsNullOrWhiteSpace(sHotelId))
                    {
                        //Prüfe ob die ID vorhanden ist
                        if (!oFunctions.Check_HotelId(sHotelId))
                            return Create_Response("hotel with user-ID " + sHotelId + "does not exist", "1", sHotelId, sSchnittstelle);
                        // An empty or whitespace password is rejected before Check_HotelIdKennwort
                        // is called.
                        if (!string.IsNullOrWhiteSpace(sPassword))
                        {
                            if (!oFunctions.Check_HotelIdKennwort(sHotelId, sPassword, sSchnittstelle))
                                return Create_Response("wrong password", "1", sHotelId, sSchnittstelle);
                        }
                        else
                            return Create_Response("Password missing", "1", sHotelId, sSchnittstelle);
                        // The interface check comes after the password check because
                        // Check_HotelIdKennwort also receives sSchnittstelle, which may still be
                        // empty at that point.
                        if (!string.IsNullOrWhiteSpace(sSchnittstelle))
                        {
                            if (!oFunctions.Check_Schnittstelle(sHotelId, sSchnittstelle, "", false))
                                return Create_Response("Channel management system (" + sSchnittstelle + ") not activated for user-ID " + sHotelId, "1", sHotelId, sSchnittstelle);
                        }
                        else
                            return Create_Response("Channel management system (" + sSchnittstelle + ") not known", "1", sHotelId, sSchnittstelle);
                    }
                    else
                        return Create_Response("wrong User-ID", "1", sHotelId, sSchnittstelle);
                    // The header repeats the request's start and length strings as received.
                    // Check_Datum below may normalize sStart, but this assignment copies the
                    // string before that happens.
                    oVerifyData.sHotelId = sHotelId;
                    oVerifyData.sTask = "VerifyDataResponse";
                    oVerifyData.sStart = sStart;
                    oVerifyData.sLaenge = sLaenge;

                    // This account id and the upper-cased interface name together scope the lookup
                    // that turns a channel's category code into the internal category Guid.
                    var gSchnittstelleAccountId = oFunctions.Get_SchnittstelleAccountId(sHotelId, false, sSchnittstelle);

                    if (oDatenChannelmanager.List_Daten != null)
                    {
                        // Each requested category becomes one Daten in the response. Entries whose
                        // dates fail a check are skipped with continue and leave no trace in the
                        // answer.
                        for (var i = 0; i < oDatenChannelmanager.List_Daten.Count; i++)
                        {
                            var sDateTimeStart = "";
                            var sDateTimeEnde = "";

                            var sKategorieAttribut = "";
                            // Stays Guid.Empty, with oKategorie null, when the entry has no
                            // category attribute. In that case Check_Kategorie below decides what
                            // happens.
                            var gKategorieId = Guid.Empty;

                            IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie oKategorie = null;

                            var oDaten = new Daten();

                            if (oDatenChannelmanager.List_Daten[i].sKategorieAttribut != null)
                            {
                                sKategorieAttribut = oDatenChannelmanager.List_Daten[i].sKategorieAttribut;
                                // sSchnittstelle cannot be empty here, because the validation
                                // above has already returned for an empty interface.
                                gKategorieId = oFunctions.Get_IdZumMappingIxneDex(sHotelId, sKategorieAttribut, sSchnittstelle.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", gSchnittstelleAccountId.ToString());

                                oKategorie = oKategorieFunctions.Get_Kategorie(gKategorieId, "", sHotelId);
                            }

                            // One unknown category aborts the whole request with an error
                            // response. Daten already built for earlier entries are thrown away.
                            if (!oFunctions.Check_Kategorie(sHotelId, gKategorieId))
                                return Create_Response("This room (" + sKategorieAttribut + ") does not exist at this property (" + sHotelId + ")", "1", sHotelId, sSchnittstelle);

                            //Bestimme den Start / Ende Zeitraum
                            if (!string.IsNullOrWhiteSpace(sStart) && !string.IsNullOrWhiteSpace(sLaenge))
                            {
                                // sStart is passed by ref and lives outside the loop, so any
                                // normalization done by Check_Datum carries over to later entries.
                                // If the header date is invalid, every entry is skipped.
                                if (!oFunctions.Check_Datum(ref sStart))
                                    continue;
                                sDateTimeStart = sStart;
                                // The length must pass Check_Integer before Convert.ToInt32 runs,
                                // which keeps the conversion from throwing on non-numeric input.
                                if (!oFunctions.Check_Integer(sLaenge))
                                    continue;
                                // Convert.ToDateTime parses with the current culture. The end is
                                // stored in dd.MM.yyyy form.
                                var dDateTime = Convert.ToDateTime(sDateTimeStart);
                                dDateTime = dDateTime.AddDays(Convert.ToInt32(sLaenge));
                                // End = start + length days. A start on the 10th with length 5
                                // gives an end on the 15th, and because Get_DatenProTag includes
                                // both ends, 6 days are returned. Check_DatumVergangenheit can
                                // then rewrite both strings by ref or skip the entry. If start or
                                // length is missing, both strings stay empty and are passed to
                                // Get_Datetime as they are.
                                sDateTimeEnde = dDateTime.ToString("dd.MM.yyyy");

                                //Prüfe ob der Start vor dem aktuellen Datum liegt
                                if (!oFunctions.Check_DatumVergangenheit(ref sDateTimeStart, ref sDateTimeEnde))
                                    continue;
                            }


                            // Only the years are compared. Get_DatenProTag loads its prices and
                            // restrictions for the start date's year alone, so a range that
                            // crosses a year boundary has to be split into per-year calls.
                            var iDatumStart = oFunctions.Get_Datetime(sDateTimeStart).Year;
                            var iDatumEnde = oFunctions.Get_Datetime(sDateTimeEnde).Year;

                            //Wenn die beiden daten in unterschiedlichen Jahren liegen muss man 2 Jahre abfragen
                            if (iDatumStart != iDatumEnde)
                            {
                                // Walks the year numbers from start to end. The first year runs
                                // from the start to Dec 31, the last year from Jan 1 to the end,
                                // and any year in between is taken whole. A range from year Y into
                                // Y+2 therefore makes three calls.
                                var iAnzJahre = oFunctions.Get_Datetime(sDateTimeStart).Year;
                                for (; iAnzJahre <= oFunctions.Get_Datetime(sDateTimeEnde).Year; iAnzJahre++)
                                {
                                    // Every call appends to the same oDaten, so the days stay in
                                    // chronological order across the year boundary.
                                    if ((iAnzJahre) == oFunctions.Get_Datetime(sDateTimeStart).Year)
                                        oDaten = Get_DatenProTag(oDaten, oFunctions.Get_Datetime(sDateTimeStart), new DateTime(oFunctions.Get_Datetime(sDateTimeStart).Year, 12, 31), oKategorie, sHotelId);
                                    else if (iAnzJahre == oFunctions.Get_Datetime(sDateTimeEnde).Year)
                                        oDaten = Get_DatenProTag(oDaten, new DateTime(oFunctions.Get_Datetime(sDateTimeEnde).Year, 1, 1), oFunctions.Get_Datetime(sDateTimeEnde), oKategorie, sHotelId);
                                    else
                                        oDaten = Get_DatenProTag(oDaten, new DateTime(iAnzJahre, 1, 1), new DateTime(iAnzJahre, 12, 31), oKategorie, sHotelId);

                                }
                            }
                            else
                            {
                                // Same-year case: one call covers the whole inclusive range.
                                oDaten = Get_DatenProTag(oDaten, oFunctions.Get_Datetime(sDateTimeStart), oFunctions.Get_Datetime(sDateTimeEnde), oKategorie, sHotelId);
                            }
                            // The response carries the channel's own category code, not the
                            // internal Guid.
                            oDaten.sKategorie = sKategorieAttribut;
                            // Added only after all days for this entry are filled. An entry
                            // skipped by continue adds nothing.
                            oVerifyData.List_Daten.Add(oDaten);
                        }
                    }
                }
                // Serialized with UTF-8 through the shared Get_ResponseXml helper. This is the
                // only success path and it carries no status field.
                var oSerializerEmpty = new XmlSerializer(typeof(VerifyDataResponse));
                //Ausgabe des Ergenisses
                return oFunctions.Get_ResponseXml(oSerializerEmpty, oVerifyData, null, "UTF-8");

            }
            catch (Exception ex)
            {
                // The exception is logged with its stack trace and emailed, then rethrown
                // unchanged, so the caller still sees the failure.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Schreibt alle Daten in die entsprechenden Listen. Falls dich ein Wert nicht verändert wird, wird er trotzdem in die Listen geschrieben => Alte Werte wieder mit rein schreiben
        /// </summary>
        private Daten Get_DatenProTag(Daten Daten_Temp, DateTime DateTime_Start, DateTime DateTime_Ende, IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie_Temp, string sHotelId)
        {
            // Kept outside the try block so that the catch handler can log with it.
            var oFunctions = new Functions();
            try
            {
                // These Admin helpers load stored data for reading. They are separate from the
                // helpers that Save_VerfuegbarkeitenUndPreise uses for writing.
                var oPreiseFunctions = new IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions();
                var oMindestaufenthaltFunctions = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions();
                var oAnreisetageFunctions = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageFunctions();
                var oAbreisetageFunctions = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.AbreisetageFunctions();
                var oBuchungsgarantieFunctions = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.BuchungsgarantieFunctions();

                //Preise werden für den Zeitraum abgefragt =>muss hier nicht noch einmal gemacht werden
                var oPreisliste = oPreiseFunctions.Get_Preiseliste(sHotelId, "Webservice", DateTime_Start.Year);
                // All five data sets are loaded for DateTime_Start.Year only. Days in the range
                // that belong to another year find no entries and keep their defaults, which is
                // why Get_Daten splits ranges per year. The caller must pass a non-null
                // Kategorie_Temp, because its Id and other members are read below.
                var oMindestaufenthalt = oMindestaufenthaltFunctions.Get_Mindestaufenthalt(sHotelId, "Webservice", DateTime_Start.Year);
                var oAbreisetage = oAbreisetageFunctions.Get_Abreisetage(DateTime_Start.Year, sHotelId, "Webservice");
                var oAnreisetage = oAnreisetageFunctions.Get_Anreisetage(DateTime_Start.Year, sHotelId, "Webservice");
                var oBuchungsgarantie = oBuchungsgarantieFunctions.Get_Buchungsgarantie(DateTime_Start.Year, sHotelId, "Webservice");

                // Stay null when the list is missing or has no entry for this category. In that
                // case every day keeps the defaults set in the loop.
                IxneDex.BusinessLayer.Admin.Preise.Preise oPreisKategorie = null;
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltKategorie oMindestaufenthaltKategorie = null;
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.AbreisetageKategorie oAbreisetageKategorie = null;
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageKategorie oAnreisetageKategorie = null;

                // FirstOrDefault takes the first entry whose KId matches. Later duplicates for the
                // same category are ignored.
                if (oPreisliste.L_P != null)
                    oPreisKategorie = oPreisliste.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                if (oMindestaufenthalt.L_MK != null)
                    oMindestaufenthaltKategorie = oMindestaufenthalt.L_MK.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                if (oAbreisetage.L_AbK != null)
                    oAbreisetageKategorie = oAbreisetage.L_AbK.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                if (oAnreisetage.L_AnK != null)
                    oAnreisetageKategorie = oAnreisetage.L_AnK.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                if (oBuchungsgarantie.L_BK != null)
                    oBuchungsgarantie.L_BK.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);



                // Both ends are inclusive. .Date strips any time part, so the loop moves in whole
                // days even if the inputs carry a time.
                for (var Datetime_Temp = DateTime_Start.Date; Datetime_Temp <= DateTime_Ende.Date; Datetime_Temp = Datetime_Temp.AddDays(1))
                {
                    // Defaults for each day: minimum stay 1, arrival and departure open,
                    // availability 0, no breakfast. sPreis is not set here and stays unset unless
                    // a price entry exists. Dates are written as ddMMyyyy, without the dots used
                    // for request dates.
                    var oDatum = new Datum()
                    {
                        sDatum = Datetime_Temp.Date.ToString("ddMMyyyy"),
                        sMindestaufenthalt = "1",
                        sAnreiseGesperrt = "n",
                        sAbreiseGesperrt = "n",
                        sVerfuegbarkeit = "0",
                        sFruehstueck = "n"
                    };

                    //Mindestaufenthalt
                    if (oMindestaufenthaltKategorie != null && oMindestaufenthaltKategorie.L_MD != null)
                    {
                        // Looks up the entry for this day only. A day with no entry keeps the
                        // default minimum stay of 1.
                        var oMindestaufenthaltDatum = oMindestaufenthaltKategorie.L_MD.FirstOrDefault(o => o.Datum.Date == Datetime_Temp.Date);
                        if (oMindestaufenthaltDatum != null)
                            oDatum.sMindestaufenthalt = oMindestaufenthaltDatum.iAnz.ToString();
                    }
                    //Anreise auf den Tag hin gesperrt
                    if (oAnreisetageKategorie != null && oAnreisetageKategorie.L_A != null)
                    {
                        // If an entry exists but bAktiv is false, the day stays "n". Only an
                        // active entry blocks the day.
                        var oAktiv = oAnreisetageKategorie.L_A.FirstOrDefault(o => o.Datum.Date == Datetime_Temp.Date);
                        if (oAktiv != null)
                        {
                            if (oAktiv.bAktiv) //Aktiv bedeutet in dem Fall die Anreise wird an dem Tag gesperrt
                                oDatum.sAnreiseGesperrt = "y";
                        }
                    }
                    //Abreise am Tag gesperrt
                    if (oAbreisetageKategorie != null && oAbreisetageKategorie.L_A != null)
                    {
                        // Uses the same rule as arrival: only an entry with bAktiv set marks the
                        // day "y".
                        var oAktiv = oAbreisetageKategorie.L_A.FirstOrDefault(o => o.Datum.Date == Datetime_Temp.Date);
                        if (oAktiv != null)
                        {
                            if (oAktiv.bAktiv) //Aktiv bedeutet in dem Fall die Abreise wird an dem Tag gesperrt
                                oDatum.sAbreiseGesperrt = "y";
                        }
                    }
                    if (oPreisKategorie != null)
                    {
                        //Verfügbarkeit
                        if (oPreisKategorie.L_V != null)
                        {
                            // A day with no availability entry reports 0, which is the default set
                            // above.
                            var oVerfuegbarkeit = oPreisKategorie.L_V.FirstOrDefault(o => o.Datum.Date == Datetime_Temp.Date);
                            if (oVerfuegbarkeit != null)
                                oDatum.sVerfuegbarkeit = oVerfuegbarkeit.iAnz.ToString();
                        }
                        //Durchschnittspreis
                        if (oPreisKategorie.L_P != null)
                        {
                            // The person-count entry with iAnz -1 is the one read for the day's
                            // single price, sPreis.
                            var oPerson = oPreisKategorie.L_P.FirstOrDefault(o => o.iAnz == -1);
                            if (oPerson != null && oPerson.L_PD != null)
                            {
                                var oPreisDatum = oPerson.L_PD.FirstOrDefault(o => o.Datum.Date == Datetime_Temp.Date);
                                if (oPreisDatum != null)
                                    oDatum.sPreis = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                            }
                        }
                        //Preis für die Belegung
                        if (oPreisKategorie.L_P != null)
                        {
                            // Loops over the category's own occupancy range, both ends included.
                            // Only occupancies 1 through 9 have a target field in the switch, so
                            // prices for other counts are looked up but never written.
                            for (var iBelegung = Kategorie_Temp.iMin; iBelegung <= Kategorie_Temp.iMax; iBelegung++)
                            {
                                var oPerson = oPreisKategorie.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                if (oPerson != null && oPerson.L_PD != null)
                                {
                                    var oPreisDatum = oPerson.L_PD.FirstOrDefault(o => o.Datum.Date == Datetime_Temp.Date);
                                    if (oPreisDatum != null)
                                    {
                                        // Each case writes the same dot-decimal price string, only
                                        // into a different per-occupancy field.
                                        switch (iBelegung)
                                        {
                                            case 1:
                                                oDatum.RoomRateByOccupancy.sPreis1Person = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                                                break;
                                            case 2:
                                                oDatum.RoomRateByOccupancy.sPreis2Personen = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                                                break;
                                            case 3:
                                                oDatum.RoomRateByOccupancy.sPreis3Personen = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                                                break;
                                            case 4:
                                                oDatum.RoomRateByOccupancy.sPreis4Personen = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                                                break;
                                            case 5:
                                                oDatum.RoomRateByOccupancy.sPreis5Personen = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                                                break;
                                            case 6:
                                                oDatum.RoomRateByOccupancy.sPreis6Personen = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                                                break;
                                            case 7:
                                                oDatum.RoomRateByOccupancy.sPreis7Personen = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                                                break;
                                            case 8:
                                                oDatum.RoomRateByOccupancy.sPreis8Personen = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                                                break;
                                            case 9:
                                                oDatum.RoomRateByOccupancy.sPreis9Personen = oPreisDatum.dPreis.ToString("F").Replace(",", ".");
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Zusatzoptionen
                    if (Kategorie_Temp.L_V != null && !Kategorie_Temp.bHotlineV4Aktiv)
                    {
                        //Frühstück
                        var oVerpflegung = Kategorie_Temp.L_V.FirstOrDefault(o => o.bAktiv);
                        // Breakfast counts as included when any meal option is active and has a
                        // non-empty Id. The block is skipped entirely when bHotlineV4Aktiv is set.
                        // The result is the same for every day of the range.
                        if (oVerpflegung != null && oVerpflegung.Id != Guid.Empty)
                            oDatum.sFruehstueck = "y";
                    }
                    // The day is appended to the Daten passed in, and that same object is
                    // returned. Repeated calls from Get_Daten therefore build up one list.
                    Daten_Temp.List_Datum.Add(oDatum);
                }
                // Returns the object that was passed in, not a copy.
                return Daten_Temp;
            }
            catch (Exception ex)
            {
                // Logs and emails the exception, then rethrows it to Get_Daten, whose own catch
                // logs it again.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region "Setzen der Daten"
        /// <summary>
        /// Setzt Verfügbarkeit, Preise etc im jeweiligen Zeitraum
        /// </summary>
        /// <returns>Fehlertext</returns>
        public string Save_VerfuegbarkeitenUndPreise(ref string sHotelId, ref string sSystem, string sXml)
        {
            // Created before the try block so that the catch handler can log with it.
            var oFunctions = new Functions();
            try
            {
                // Empty defaults mean missing header elements fall through to the validation
                // messages instead of causing null checks.
                var sPassword = "";
                var sSchnittstelle = "";
                var sLaenge = "";
                var sStart = "";

                // These helpers only collect changes into the lists below while the loop runs.
                // Nothing is written until the update calls after the loop, once per kind.
                var oVerfuegbarkeitFunctions = new VerfuegbarkeitFunctions();
                var oPreisFunctions = new PreisFunctions();
                var oMindestaufenthaltFunctions = new MindestaufenthaltFunctions();
                var oAnreisetageFunctions = new AnreisetageFunctions();
                var oAbreisetageFunctions = new AbreisetageFunctions();
                var oBuchungsgarantieFunctions = new BuchungsgarantieFunctions();

                // One list per kind, filled across all entries of the request. An empty list means
                // that kind is not updated at all.
                var oListVerfuegbarkeit = new List<Verfuegbarkeit>();
                var oListPreis = new List<Preis>();
                var oListMindestaufenthalt = new List<Mindestaufenthalt>();
                var oListAnreisetage = new List<Anreisetage>();
                var oListAbreisetage = new List<Abreisetage>();
                var oListBuchungsgarantie = new List<Buchungsgarantie>();

                var oSerializer = new XmlSerializer(typeof(CDChannelData.DatenChannelmanager));
                // If deserialization returns null, validation and the loop are skipped and the
                // method reaches the success response with nothing saved.
                var oDatenChannelmanager = (CDChannelData.DatenChannelmanager)oSerializer.Deserialize(new StringReader(sXml));

                if (oDatenChannelmanager != null)
                {
                    // Read requests are recognized before the header is read. Get_Daten
                    // deserializes the same XML again and does its own validation, and sHotelId
                    // and sSystem are passed on by ref.
                    if (oDatenChannelmanager.sTask != null && oDatenChannelmanager.sTask.Trim().ToUpper() == "VERIFYDATA")
                        return Get_Daten(ref sHotelId, ref sSystem, sXml);

                    if (oDatenChannelmanager.sHotelId != null)
                        sHotelId = oDatenChannelmanager.sHotelId;
                    if (oDatenChannelmanager.sLaenge != null)
                        sLaenge = oDatenChannelmanager.sLaenge;
                    if (oDatenChannelmanager.sPasswort != null)
                        sPassword = oDatenChannelmanager.sPasswort;
                    if (oDatenChannelmanager.sStart != null)
                        sStart = oDatenChannelmanager.sStart;
                    if (oDatenChannelmanager.sSystem != null)
                    {
                        sSchnittstelle = oDatenChannelmanager.sSystem;
                        // "WEB-MEDIA", in any case and with surrounding spaces, is stored as
                        // "Viato". The caller sees the mapped name in sSystem.
                        if (!string.IsNullOrWhiteSpace(sSchnittstelle) && sSchnittstelle.Trim().ToUpper() == "WEB-MEDIA")
                            sSchnittstelle = "Viato";
                        sSystem = sSchnittstelle;
                    }

                    // Same check order as in Get_Daten: hotel id exists, password present and
                    // correct, interface named and activated. The first failure returns status "1"
                    // and no data is changed.
                    if (!string.IsNullOrWhiteSpace(sHotelId))
                    {
                        //Prüfe ob die ID vorhanden ist
                        if (!oFunctions.Check_HotelId(sHotelId))
                            return Create_Response("hotel with user-ID " + sHotelId + "does not exist", "1", sHotelId, sSchnittstelle);
                        if (!string.IsNullOrWhiteSpace(sPassword))
                        {
                            if (!oFunctions.Check_HotelIdKennwort(sHotelId, sPassword, sSchnittstelle))
                                return Create_Response("wrong password", "1", sHotelId, sSchnittstelle);
                        }
                        else
                            return Create_Response("Password missing", "1", sHotelId, sSchnittstelle);
                        if (!string.IsNullOrWhiteSpace(sSchnittstelle))
                        {
                            if (!oFunctions.Check_Schnittstelle(sHotelId, sSchnittstelle, "", false))
                                return Create_Response("Channel management system (" + sSchnittstelle + ") not activated for user-ID " + sHotelId, "1", sHotelId, sSchnittstelle);
                        }
                        else
                            return Create_Response("Channel management system (" + sSchnittstelle + ") not known", "1", sHotelId, sSchnittstelle);
                    }
                    else
                        return Create_Response("wrong User-ID", "1", sHotelId, sSchnittstelle);

                    // This account id scopes the mapping from each entry's category code to an
                    // internal category Guid.
                    var gSchnittstelleAccountId = oFunctions.Get_SchnittstelleAccountId(sHotelId, false, sSchnittstelle);

                    if (oDatenChannelmanager.List_Daten != null)
                    {
                        // Each entry copies its optional fields into local strings. A missing XML
                        // element becomes "", and the checks below treat "" as "not sent".
                        for (var i = 0; i < oDatenChannelmanager.List_Daten.Count; i++)
                        {
                            var sZeitraumStart = "";
                            var sZeitraumEnde = "";
                            var sAktion_AbreiseGesperrt = "";
                            var sAktion_AnreiseGesperrt = "";
                            var sAktion_Datum = "";
                            var sAktion_Ende = "";
                            var sAktion_Fruehstueck = "";
                            var sAktion_Garantie = "";
                            var sAction_KategorieElement = "";
                            // Stays Guid.Empty when the entry names no category. Check_Kategorie
                            // below then decides whether the entry is rejected.
                            var gAktion_KategorieId = Guid.Empty;
                            var sAktion_Laenge = "";
                            var sAktion_Mindestaufenthalt = "";
                            var sAktion_Preis = "";
                            var sAktion_Start = "";
                            var sAktion_Verfuegbarkeit = "";

                            var sAktion_Preis1Person = "";
                            var sAktion_Preis2Person = "";
                            var sAktion_Preis3Person = "";
                            var sAktion_Preis4Person = "";
                            var sAktion_Preis5Person = "";
                            var sAktion_Preis6Person = "";
                            var sAktion_Preis7Person = "";
                            var sAktion_Preis8Person = "";
                            var sAktion_Preis9Person = "";

                            if (oDatenChannelmanager.List_Daten[i].sAbreiseGesperrt != null)
                                sAktion_AbreiseGesperrt = oDatenChannelmanager.List_Daten[i].sAbreiseGesperrt;
                            if (oDatenChannelmanager.List_Daten[i].sAnreiseGesperrt != null)
                                sAktion_AnreiseGesperrt = oDatenChannelmanager.List_Daten[i].sAnreiseGesperrt;
                            if (oDatenChannelmanager.List_Daten[i].sDatum != null)
                                sAktion_Datum = oDatenChannelmanager.List_Daten[i].sDatum;
                            if (oDatenChannelmanager.List_Daten[i].sEnde != null)
                                sAktion_Ende = oDatenChannelmanager.List_Daten[i].sEnde;
                            if (oDatenChannelmanager.List_Daten[i].sFruehstueck != null)
                                sAktion_Fruehstueck = oDatenChannelmanager.List_Daten[i].sFruehstueck;
                            if (oDatenChannelmanager.List_Daten[i].sGarantie != null)
                                sAktion_Garantie = oDatenChannelmanager.List_Daten[i].sGarantie;
                            if (oDatenChannelmanager.List_Daten[i].sKategorieElement != null)
                            {
                                sAction_KategorieElement = oDatenChannelmanager.List_Daten[i].sKategorieElement;
                                // sSchnittstelle is non-empty here, because validation returns
                                // earlier for an empty interface.
                                gAktion_KategorieId = oFunctions.Get_IdZumMappingIxneDex(sHotelId, sAction_KategorieElement, sSchnittstelle.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", gSchnittstelleAccountId.ToString());
                            }
                            if (oDatenChannelmanager.List_Daten[i].sLaenge != null)
                                sAktion_Laenge = oDatenChannelmanager.List_Daten[i].sLaenge;
                            if (oDatenChannelmanager.List_Daten[i].sMindestaufenthalt != null)
                                sAktion_Mindestaufenthalt = oDatenChannelmanager.List_Daten[i].sMindestaufenthalt;
                            if (oDatenChannelmanager.List_Daten[i].sPreis != null)
                                sAktion_Preis = oDatenChannelmanager.List_Daten[i].sPreis;
                            if (oDatenChannelmanager.List_Daten[i].sStart != null)
                                sAktion_Start = oDatenChannelmanager.List_Daten[i].sStart;
                            if (oDatenChannelmanager.List_Daten[i].sVerfuegbarkeit != null)
                                sAktion_Verfuegbarkeit = oDatenChannelmanager.List_Daten[i].sVerfuegbarkeit;

                            // Copied only when the RoomRateByOccupancy element exists. Whether the
                            // element exists, not whether its values are filled, later chooses
                            // between per-occupancy prices and the flat sPreis.
                            if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy != null)
                            {
                                if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis1Person != null)
                                    sAktion_Preis1Person = oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis1Person;
                                if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis2Personen != null)
                                    sAktion_Preis2Person = oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis2Personen;
                                if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis3Personen != null)
                                    sAktion_Preis3Person = oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis3Personen;
                                if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis4Personen != null)
                                    sAktion_Preis4Person = oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis4Personen;
                                if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis5Personen != null)
                                    sAktion_Preis5Person = oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis5Personen;
                                if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis6Personen != null)
                                    sAktion_Preis6Person = oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis6Personen;
                                if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis7Personen != null)
                                    sAktion_Preis7Person = oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis7Personen;
                                if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis8Personen != null)
                                    sAktion_Preis8Person = oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis8Personen;
                                if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis9Personen != null)
                                    sAktion_Preis9Person = oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy.sPreis9Personen;
                            }

                            // One unknown category returns an error at once. Changes collected for
                            // earlier entries are still only in the lists and are never saved.
                            if (!oFunctions.Check_Kategorie(sHotelId, gAktion_KategorieId))
                                return Create_Response("This room (" + sAction_KategorieElement + ") does not exist at this property (" + sHotelId + ")", "1", sHotelId, sSchnittstelle);

                            //Kategorie wurde bestimmt und kann angenommen werden

                            //Bestimme den Start / Ende Zeitraum
                            if (!string.IsNullOrWhiteSpace(sStart) && !string.IsNullOrWhiteSpace(sLaenge))
                            {
                                // sStart is shared across entries and passed by ref. An invalid
                                // header date skips every entry, even entries that carry their own
                                // dates. No error is reported for a skipped entry.
                                if (!oFunctions.Check_Datum(ref sStart))
                                    continue;
                                sZeitraumStart = sStart;
                                if (!oFunctions.Check_Integer(sLaenge))
                                    continue;
                                // Header range: end = start + length days. Start on the 10th with
                                // length 7 gives an end on the 17th.
                                var dDateTime = Convert.ToDateTime(sStart);
                                dDateTime = dDateTime.AddDays(Convert.ToInt32(sLaenge));
                                sZeitraumEnde = dDateTime.ToString("dd.MM.yyyy");
                            }

                            //Zuweisung aus aktionszeitraum
                            if (!string.IsNullOrWhiteSpace(sAktion_Start) && !string.IsNullOrWhiteSpace(sAktion_Ende))
                            {
                                // An entry's own start and end replace the header range. If either
                                // date fails Check_Datum, only this entry is skipped.
                                if (!oFunctions.Check_Datum(ref sAktion_Start))
                                    continue;
                                sZeitraumStart = sAktion_Start;
                                if (!oFunctions.Check_Datum(ref sAktion_Ende))
                                    continue;
                                sZeitraumEnde = sAktion_Ende;
                            }

                            //Zuweisung nach aktion_Datum
                            if (!string.IsNullOrWhiteSpace(sAktion_Datum))
                            {
                                // A single action date has the highest priority and replaces both
                                // ranges set above.
                                if (!oFunctions.Check_Datum(ref sAktion_Datum))
                                    continue;
                                sZeitraumStart = sAktion_Datum;

                                //Wird eine länge angegeben, muss man die Laufzeit berechnen
                                if (!string.IsNullOrWhiteSpace(sAktion_Laenge))
                                {
                                    // A non-numeric entry length skips the entry instead of
                                    // letting Convert.ToInt32 throw.
                                    if (!oFunctions.Check_Integer(sAktion_Laenge))
                                        continue;
                                    var dDateTime = Convert.ToDateTime(sAktion_Datum);
                                    // Unlike the header range, the entry length counts the start
                                    // day. Date on the 10th with length 3 gives an end on the
                                    // 12th, which covers 3 days.
                                    dDateTime = dDateTime.AddDays(Convert.ToInt32(sAktion_Laenge) - 1);
                                    sZeitraumEnde = dDateTime.ToString("dd.MM.yyyy");
                                }
                                else
                                {
                                    //Wenn keine länge mitgegeben wird, ist das Ende genauso lang wie der start
                                    sZeitraumEnde = sAktion_Datum;
                                }
                            }
                            // Both strings are passed by ref and may be changed. A false result
                            // skips the entry. If no header range, action range or action date was
                            // given, both strings are still empty when they reach this call.
                            if (!oFunctions.Check_DatumVergangenheit(ref sZeitraumStart, ref sZeitraumEnde))
                                continue;

                            //--- Nun wird die jeweilige Veränderung an Verfügbarkeit etc an die Datenbank übermittelt

                            if (oFunctions.Check_Integer(sAktion_Verfuegbarkeit) && !string.IsNullOrWhiteSpace(sAktion_Verfuegbarkeit))
                                oVerfuegbarkeitFunctions.Add_VerfuegbarkeitZurListe(ref oListVerfuegbarkeit, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Verfuegbarkeit, true, true, true, true, true, true, true);

                            // If the RoomRateByOccupancy element is present, sPreis is ignored,
                            // even when every per-occupancy value is empty. Each non-empty value
                            // adds one list entry, with the occupancy passed as the string "1" to
                            // "9".
                            if (oDatenChannelmanager.List_Daten[i].RoomRateByOccupancy != null)
                            {
                                if (!string.IsNullOrWhiteSpace(sAktion_Preis1Person))
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis1Person, "0", "0", "1", sHotelId, true, true, true, true, true, true, true);
                                if (!string.IsNullOrWhiteSpace(sAktion_Preis2Person))
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis2Person, "0", "0", "2", sHotelId, true, true, true, true, true, true, true);
                                if (!string.IsNullOrWhiteSpace(sAktion_Preis3Person))
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis3Person, "0", "0", "3", sHotelId, true, true, true, true, true, true, true);
                                if (!string.IsNullOrWhiteSpace(sAktion_Preis4Person))
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis4Person, "0", "0", "4", sHotelId, true, true, true, true, true, true, true);
                                if (!string.IsNullOrWhiteSpace(sAktion_Preis5Person))
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis5Person, "0", "0", "5", sHotelId, true, true, true, true, true, true, true);
                                if (!string.IsNullOrWhiteSpace(sAktion_Preis6Person))
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis6Person, "0", "0", "6", sHotelId, true, true, true, true, true, true, true);
                                if (!string.IsNullOrWhiteSpace(sAktion_Preis7Person))
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis7Person, "0", "0", "7", sHotelId, true, true, true, true, true, true, true);
                                if (!string.IsNullOrWhiteSpace(sAktion_Preis8Person))
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis8Person, "0", "0", "8", sHotelId, true, true, true, true, true, true, true);
                                if (!string.IsNullOrWhiteSpace(sAktion_Preis9Person))
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis9Person, "0", "0", "9", sHotelId, true, true, true, true, true, true, true);
                            }
                            else if (oDatenChannelmanager.List_Daten[i].sPreis != null && !string.IsNullOrWhiteSpace(sAktion_Preis))
                            {
                                // A flat price with no occupancy block is repeated for occupancies
                                // 1 through 9, which gives nine list entries for the same range.
                                for (var j = 1; j <= 9; j++)
                                    oPreisFunctions.Add_PreisZurListe(ref oListPreis, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Preis, "0", "0", j.ToString(), sHotelId, true, true, true, true, true, true, true);

                            }

                            // The minimum stay must pass Check_Integer. A non-numeric value is
                            // dropped without an error.
                            if (oDatenChannelmanager.List_Daten[i].sMindestaufenthalt != null && !string.IsNullOrWhiteSpace(sAktion_Mindestaufenthalt) && oFunctions.Check_Integer(sAktion_Mindestaufenthalt))
                                oMindestaufenthaltFunctions.Add_MindestaufenthaltZurListe(ref oListMindestaufenthalt, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Mindestaufenthalt, true, true, true, true, true, true, true);

                            // The departure-block value is passed on as sent. Unlike the numeric
                            // fields, it is not parsed here.
                            if (oDatenChannelmanager.List_Daten[i].sAbreiseGesperrt != null && !string.IsNullOrWhiteSpace(sAktion_AbreiseGesperrt))
                                oAbreisetageFunctions.Add_AbreisetageZurListe(ref oListAbreisetage, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_AbreiseGesperrt, true, true, true, true, true, true, true);

                            // The arrival-block value is passed on as sent, just like the
                            // departure block.
                            if (oDatenChannelmanager.List_Daten[i].sAnreiseGesperrt != null && !string.IsNullOrWhiteSpace(sAktion_AnreiseGesperrt))
                                oAnreisetageFunctions.Add_AnreisetageZurListe(ref oListAnreisetage, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_AnreiseGesperrt, true, true, true, true, true, true, true);

                            // The guarantee value is passed on as sent.
                            // Add_BuchungsgarantieZurListe receives the raw string.
                            if (oDatenChannelmanager.List_Daten[i].sGarantie != null && !string.IsNullOrWhiteSpace(sAktion_Garantie))
                                oBuchungsgarantieFunctions.Add_BuchungsgarantieZurListe(ref oListBuchungsgarantie, gAktion_KategorieId, sZeitraumStart, sZeitraumEnde, sAktion_Garantie, true, true, true, true, true, true, true);
                        }
                    }
                }
                // Collects one message per failed update. Each update runs even when an earlier
                // one failed, so a single save can be partly applied.
                var sFehler = "";
                // Updates run only for lists that are not empty, in a fixed order: availability,
                // prices, MinLOS, CTA, CTD, guarantee.
                if (oListVerfuegbarkeit.Count > 0 && !oVerfuegbarkeitFunctions.Update_Verfuegbarkeit(oListVerfuegbarkeit, sHotelId, sSchnittstelle))
                    sFehler = "Error when saving availabilities, ";
                if (oListPreis.Count > 0 && !oPreisFunctions.Update_Preise(oListPreis, sHotelId, sSchnittstelle))
                    sFehler += "Error when saving prices, ";
                if (oListMindestaufenthalt.Count > 0 && !oMindestaufenthaltFunctions.Update_Mindestaufenthalt(oListMindestaufenthalt, sHotelId, sSchnittstelle))
                    sFehler += "Error when saving MinLOS, ";
                if (oListAnreisetage.Count > 0 && !oAnreisetageFunctions.Update_Anreisetage(oListAnreisetage, sHotelId, sSchnittstelle))
                    sFehler += "Error when saving CTA, ";
                if (oListAbreisetage.Count > 0 && !oAbreisetageFunctions.Update_Abreisetage(oListAbreisetage, sHotelId, sSchnittstelle))
                    sFehler += "Error when saving CTD, ";
                if (oListBuchungsgarantie.Count > 0 && !oBuchungsgarantieFunctions.Update_Buchungsgarantie(oListBuchungsgarantie, sHotelId, sSchnittstelle))
                    sFehler += "Error when saving the booking guarantee, ";
                if (!string.IsNullOrWhiteSpace(sFehler))
                {
                    // Removes the trailing ", " of the last message. "Error when saving prices,
                    // Error when saving MinLOS, " becomes "Error when saving prices, Error when
                    // saving MinLOS".
                    sFehler = sFehler.Substring(0, sFehler.Length - 2);
                    // Even when only some updates failed, the answer is status "1" and names just
                    // the failed kinds.
                    return Create_Response(sFehler, "1", sHotelId, sSchnittstelle);
                }

                //Wenn kein Fehler auftritt folgende Ausgabe
                return Create_Response("Data setting succeeded", "0", sHotelId, sSchnittstelle);
            }
            catch (Exception ex)
            {
                // Logs and emails the exception with its stack trace, then rethrows it. sHotelId
                // may already hold the id read from the XML.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region "Fehlerausgabe"
        /// <summary>
        /// Builds the status answer used for every validation failure and for the final save
        /// result. Callers pass "1" for errors and "0" for success. The message is placed in the
        /// SuccessError's sError field even when it reports success.
        /// </summary>
        public string Create_Response(string sMeldung, string sErrorStatus, string sHotelId, string sSystem)
        {
            var oFunctions = new Functions();
            try
            {
                // Only the message, the hotel id and the status go into the response object.
                var oSuccessError = new CDChannelDataResponse.SuccessError()
                {
                    sError = sMeldung,
                    sHotelId = sHotelId,
                    sStatus = sErrorStatus
                };
                // Serialized through the same Get_ResponseXml helper, with UTF-8, as the read
                // response.
                var oSerializer = new XmlSerializer(typeof(CDChannelDataResponse.SuccessError));
                return oFunctions.Get_ResponseXml(oSerializer, oSuccessError, null, "UTF-8");
            }
            catch (Exception ex)
            {
                // Logs and emails any serialization failure, then rethrows it to the calling
                // method, whose own catch logs it again.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}

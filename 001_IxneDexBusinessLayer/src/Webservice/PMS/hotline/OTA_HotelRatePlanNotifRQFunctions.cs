/*
 * Handles an OTA_HotelRatePlanNotifRQ price push: the request XML is deserialized, the sending
 * system is authenticated against List_Systeme, and the hotel and its interface permission are
 * checked. Each rate plan is then turned into price and minimum-stay entries for one mapped
 * category. These entries are only collected in List_Preis and List_Mindestaufenthalt during the
 * walk, and are written in two batch calls at the end, prices first. Category meal flags are the
 * exception: in V3 mode they are written at once for each rate plan. Every returned reply, success
 * or error, is built by OTA_HotelRatePlanNotifRSFunctions, and sHotelId and sSystem are passed by
 * ref so the caller sees the values read from the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;

using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using System.IO;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using KategorieFunctions = global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions;
    /// <summary>
    /// Has no fields; each call to Save_Preise creates its own helper objects, so an instance keeps
    /// nothing between requests.
    /// </summary>
    public class OTA_HotelRatePlanNotifRQFunctions
    {
        public OTA_HotelRatePlanNotifRQFunctions()
        { 
        }

        /// <summary>
        /// Rejected requests are answered with an error XML string rather than an exception; only
        /// unexpected exceptions propagate, after being logged and mailed. sSystem receives the
        /// requestor id and sHotelId the request's hotel code when present, even if an error reply
        /// follows.
        /// </summary>
        public string Save_Preise(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
        {
            Functions clF = new Functions();

            try
            {
                // Only checked when the interface version is V4.
                string sHotelPasswort = "";
                // An empty system id or password fails the authentication test below.
                string sSystemId = "";
                string sSystemPasswort = "";

                PreisFunctions clPreisFunctions = new PreisFunctions();
                MindestaufenthaltFunctions clMindestaufenthaltFunctions = new MindestaufenthaltFunctions();
                KategorieFunctions clKategorieFunctions = new KategorieFunctions();
                HpVpZuschlagDatenFunctions clHpVpFunctions = new HpVpZuschlagDatenFunctions();

                // Collected across all rate plans and written in one batch each after the loop, so
                // no price or minimum stay is stored until every plan has been read.
                List<Preis> List_Preis = new List<Preis>();
                List<Mindestaufenthalt> List_Mindestaufenthalt = new List<Mindestaufenthalt>();

                OTA_HotelRatePlanNotifRSFunctions clResponse = new OTA_HotelRatePlanNotifRSFunctions();

                #region Deserialisieren
                XmlSerializer deserializer;
                // A malformed or non-matching document makes Deserialize throw, which ends in the
                // catch block below rather than in an error reply.
                deserializer = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRQ.AnfragePreiseHotel));
                TextReader textReader = new StringReader(sXml);
                OTA_HotelRatePlanNotifRQ.AnfragePreiseHotel clAnfrage = (OTA_HotelRatePlanNotifRQ.AnfragePreiseHotel)deserializer.Deserialize(textReader);
                #endregion

                // If the request or its RatenPlaene is missing, nothing is collected, and the
                // method falls through to the save step and returns a success reply.
                if (clAnfrage != null)
                {
                    #region Zugriffsrechte prüfen
                    if ((clAnfrage.Informationen != null) &&
                        (clAnfrage.Informationen.Quelle != null) &&
                        (clAnfrage.Informationen.Quelle.ID != null))
                    {
                        if (clAnfrage.Informationen.Quelle.ID.sID != null)
                        {
                            sSystemId = clAnfrage.Informationen.Quelle.ID.sID;
                            sSystem = sSystemId;
                        }
                        if (clAnfrage.Informationen.Quelle.ID.sPasswort != null)
                        {
                            sSystemPasswort = clAnfrage.Informationen.Quelle.ID.sPasswort;
                        }
                    }

                    // Id and password must both be non-blank and match one configured system after
                    // trimming and upper-casing, so the comparison ignores case and surrounding
                    // spaces; for example, the id " abc " matches a configured "ABC".
                    if (!((!string.IsNullOrWhiteSpace(sSystemId)) && (!string.IsNullOrWhiteSpace(sSystemPasswort)) &&
                        ((from o in List_Systeme where o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper() select o).FirstOrDefault() != null)))
                    {
                        return clResponse.Create_Error("4", "175", "username (" + sSystemId + ") or password (" + sSystemPasswort + ") are not authenticated", sHotelId, sSystemId);
                    }
                    #endregion

                    if (clAnfrage.RatenPlaene != null)
                    {
                        #region Pflichtfelder
                        if (clAnfrage.RatenPlaene.sHotelPasswort != null)
                        {
                            sHotelPasswort = clAnfrage.RatenPlaene.sHotelPasswort;
                        }
                        if (clAnfrage.RatenPlaene.sHotelId != null)
                        {
                            sHotelId = clAnfrage.RatenPlaene.sHotelId;
                        }
                        else
                        {
                            // The request supplied no hotel code, so the message shows the
                            // sHotelId value the caller passed in.
                            return clResponse.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, sSystemId);
                        }
                        #endregion

                        if (!clF.Check_HotelId(sHotelId))
                        {
                            //6:392|Cannot find hotelier with code [hotel code]
                            return clResponse.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, sSystemId);
                        }
                        if (!clF.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                        {
                            return clResponse.Create_Error("6", "180", "Hotelier with code " + sHotelId + " does not allow " + sSystemId + " to alter data", sHotelId, sSystemId);       
                        }

                        // The version is read from the hotel's SCHNITTSTELLE_ data for the
                        // upper-cased system id; for example, system "xyz" reads
                        // SCHNITTSTELLE_XYZ. Without a row the version stays V3.
                        DataTable clSchnittstelle = clF.Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_" + sSystemId.Trim().ToUpper(), "");
                        Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion iVersion = Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion.V3;
                        if ((clSchnittstelle != null) && (clSchnittstelle.Rows.Count > 0))
                        {
                            iVersion = (Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion)clF.Check_NullValues(clSchnittstelle.Rows[0]["VERSION"], "INT");
                        }

                        // Only V4 requires the hotel's own id and password; V3 requests pass
                        // without them.
                        if ((iVersion == Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion.V4) && (!clF.Check_HotelIdKennwort(sHotelId, sHotelPasswort, sSystemId)))
                        {
                            return clResponse.Create_Error("6", "180", "Hotel-ID and Password not valid", sHotelId, sSystemId);
                        }

                        // Loaded once per request and used below to tell the category's meal
                        // options from its non-meal ones.
                        List<HpVpZuschlagDaten> List_Zuschlag = clHpVpFunctions.Get_HpVpZuschlaege(sHotelId);
                        // The account id scopes the lookup that maps the request's category code
                        // to an internal category id.
                        Guid gAccountId = clF.Get_SchnittstelleAccountId(sHotelId, false, sSystemId);

                        if (clAnfrage.RatenPlaene.List_RatenPlan != null)
                        {
                            for (int ip = 0; ip < clAnfrage.RatenPlaene.List_RatenPlan.Count; ip++)
                            {
                                string sKategorie = "";
                                Guid gKategorieId = Guid.Empty;

                                // Only the first product's category code is used for the whole
                                // rate plan, and any further products are ignored. Without one,
                                // gKategorieId stays Guid.Empty.
                                if ((clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Produkt != null) &&
                                    (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Produkt.Count > 0) &&
                                    (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Produkt[0].sKategorie != null))
                                {
                                    sKategorie = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Produkt[0].sKategorie;
                                    gKategorieId = clF.Get_IdZumMappingIxneDex(sHotelId, sKategorie, "HOTLINE", "KATEGORIE_ID", "KATEGORIE", gAccountId.ToString());
                                }

                                // Check_Kategorie alone decides whether the plan is processed,
                                // including when gKategorieId is still Guid.Empty.
                                if (clF.Check_Kategorie(sHotelId, gKategorieId))
                                {
                                    // Meal flags are changed only in V3 and only when a rate plan
                                    // code is sent.
                                    if ((clAnfrage.RatenPlaene.List_RatenPlan[ip].sRatePlanCode != null) && (iVersion == Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion.V3))
                                    {
                                        // The category is loaded, changed in memory and written
                                        // back immediately. If several rate plans map to one
                                        // category, each one reloads the state the previous one
                                        // saved.
                                        Kategorie clKategorie_Temp = clKategorieFunctions.Get_Kategorie(gKategorieId, "", sHotelId);

                                        // Rate plan code "14" switches every meal option of the
                                        // category off. Any other code switches on those options
                                        // whose surcharge is a meal (any type but KeineVerpflegung); KeineVerpflegung
                                        // options keep their current state.
                                        if (clAnfrage.RatenPlaene.List_RatenPlan[ip].sRatePlanCode == "14")
                                        {
                                            if (clKategorie_Temp.L_V != null)
                                            {
                                                for (int iVerpflegung = 0; iVerpflegung < clKategorie_Temp.L_V.Count; iVerpflegung++)
                                                {
                                                    clKategorie_Temp.L_V[iVerpflegung].bAktiv = false;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            #region Verpflegungen
                                            // Both lists must exist. An option whose VId has no
                                            // matching surcharge keeps its current state.
                                            if ((clKategorie_Temp.L_V != null) && (List_Zuschlag != null))
                                            {
                                                for (int iVerpflegung = 0; iVerpflegung < clKategorie_Temp.L_V.Count; iVerpflegung++) 
                                                {
                                                    HpVpZuschlagDaten clVerpflegung = (from o in List_Zuschlag where o.Id == clKategorie_Temp.L_V[iVerpflegung].VId select o).FirstOrDefault();
                                                    if ((clVerpflegung != null) && (clVerpflegung.enumZuschlagTyp != Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.KeineVerpflegung))
                                                    {
                                                        clKategorie_Temp.L_V[iVerpflegung].bAktiv = true;
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                        // Saved at once, apart from the batch price save at the
                                        // end; a later failure in this method does not roll it
                                        // back.
                                        clKategorieFunctions.Update_Kategorie(clKategorie_Temp, "Webservice");
                                    }

                            

                                    if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate != null)
                                    {
                                        // Each rate covers one date range with its own minimum
                                        // stay and per-guest prices.
                                        for (int ir = 0; ir < clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate.Count; ir++)
                                        {
                                            string sStart = "";
                                            string sEnde = "";
                                            string sMindestaufenthalt = "";

                                            if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].sEnde != null)
                                            {
                                                sEnde = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].sEnde;
                                            }
                                            if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].sStart != null)
                                            {
                                                sStart = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].sStart;
                                            }
                                            if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].sStatus != null)
                                            {
                                                string sPublish = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].sStatus;
                                            }
                                            if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].sMindestaufenthalt != null)
                                            {
                                                sMindestaufenthalt = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].sMindestaufenthalt;
                                            }

                                            // Both dates are passed by ref, so these checks may
                                            // rewrite them before use. A rate that fails any check
                                            // is skipped entirely, its prices included.
                                            if ((clF.Check_Datum(ref sStart)) && (clF.Check_Datum(ref sEnde)) && (clF.Check_DatumVergangenheit(ref sStart, ref sEnde)))
                                            {
                                                // A blank minimum stay is allowed and adds no entry.
                                                // A non-integer value skips this whole rate, so its
                                                // prices are not saved either.
                                                if (!string.IsNullOrWhiteSpace(sMindestaufenthalt))
                                                { 
                                                    if(clF.Check_Integer(sMindestaufenthalt))
                                                    {
                                                        // The end date is made inclusive by subtracting one
                                                        // day: an end on day 10 is stored as day 9, so a
                                                        // rate starting on day 1 covers nights 1 to 9.
                                                        // Convert.ToDateTime parses and ToString formats in
                                                        // the current culture.
                                                        clMindestaufenthaltFunctions.Add_MindestaufenthaltZurListe(ref List_Mindestaufenthalt, gKategorieId, sStart, Convert.ToDateTime(sEnde).Subtract(new TimeSpan(1,0,0,0)).ToString(), sMindestaufenthalt, true, true, true, true, true, true, true);
                                                    }
                                                    else
                                                    {
                                                        // Moves on to the next rate without reading its
                                                        // price entries.
                                                        continue;
                                                    }
                                                }

                                                if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl != null)
                                                {
                                                    for (int ii = 0; ii < clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl.Count; ii++)
                                                    {
                                                        // Entries without an age code are skipped.
                                                        if(clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sAlterCode != null)
                                                        {
                                                            // Code 8 is a child price with an age range. Any
                                                            // other code is treated as an adult price keyed by
                                                            // guest count.
                                                            if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sAlterCode.Trim() == "8")
                                                            {
                                                                // Kind
                                                                string sAlterVon = "";
                                                                string sAlterBis = "";
                                                                string sPreis = "";

                                                                if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sAlterVon != null)
                                                                {
                                                                    sAlterVon = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sAlterVon;
                                                                }
                                                                if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sAlterBis != null)
                                                                {
                                                                    sAlterBis = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sAlterBis;
                                                                }
                                                                if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sBetrag != null)
                                                                {
                                                                    sPreis = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sBetrag;
                                                                }

                                                                // A child entry needs integer age bounds and a
                                                                // decimal amount, and its guest count is passed as
                                                                // "0". An invalid entry is dropped without an error
                                                                // reply.
                                                                if ((clF.Check_Integer(sAlterVon)) && (clF.Check_Integer(sAlterBis)) && (clF.Check_Decimal(sPreis)))
                                                                {
                                                                    // Uses the same one-day end adjustment as the
                                                                    // minimum stay, so prices and minimum stays cover
                                                                    // the same nights.
                                                                    clPreisFunctions.Add_PreisZurListe(ref List_Preis, gKategorieId, sStart, Convert.ToDateTime(sEnde).Subtract(new TimeSpan(1, 0, 0, 0)).ToString(), sPreis, sAlterVon, sAlterBis, "0", sHotelId, true, true, true, true, true, true, true);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Erwachsener
                                                                string sPax = "";
                                                                string sPreis = "";
                                                                if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sAnzahlGaeste != null)
                                                                {
                                                                    sPax = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sAnzahlGaeste;
                                                                }
                                                                if (clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sBetrag != null)
                                                                {
                                                                    sPreis = clAnfrage.RatenPlaene.List_RatenPlan[ip].List_Rate[ir].List_PreisProAnzahl[ii].sBetrag;
                                                                }

                                                                // An adult entry passes "0" for both age bounds and
                                                                // the guest count as sPax; for example, two guests
                                                                // at 120.00 become one entry with pax "2".
                                                                if ((clF.Check_Integer(sPax)) && (clF.Check_Decimal(sPreis)))
                                                                {
                                                                    clPreisFunctions.Add_PreisZurListe(ref List_Preis, gKategorieId, sStart, Convert.ToDateTime(sEnde).Subtract(new TimeSpan(1, 0, 0, 0)).ToString(), sPreis, "0", "0", sPax, sHotelId, true, true, true, true, true, true, true);
                                                                }
                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Both saves run even if the first one fails. Each failure appends its text
                // followed by ", ".
                string sFehlermeldung = "";
                if (List_Preis.Count > 0)
                {
                    if (!clPreisFunctions.Update_Preise(List_Preis, sHotelId, sSystemId))
                    {
                        sFehlermeldung += "Error when saving prices, ";
                    }
                }
                if (List_Mindestaufenthalt.Count > 0)
                {
                    if (!clMindestaufenthaltFunctions.Update_Mindestaufenthalt(List_Mindestaufenthalt, sHotelId, sSystemId))
                    {
                        sFehlermeldung += "Error when saving MinLOS, ";
                    }
                }

                if (!string.IsNullOrWhiteSpace(sFehlermeldung))
                {
                    // Drops the trailing ", "; for example, "Error when saving prices, " becomes
                    // "Error when saving prices".
                    sFehlermeldung = sFehlermeldung.Substring(0, sFehlermeldung.Length - 2);
                    return clResponse.Create_Error("13", "448", sFehlermeldung, sHotelId, sSystemId);
                }

                // Also reached when nothing was collected, for instance when every rate failed
                // validation.
                return clResponse.Create_Success(sHotelId, sSystemId);
            }
            catch (Exception ex)
            {
                // The exception is logged and mailed, then rethrown with throw, so the caller
                // receives the original exception and its stack trace.
                clF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clF.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}

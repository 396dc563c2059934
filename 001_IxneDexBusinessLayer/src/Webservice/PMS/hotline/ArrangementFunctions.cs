/*
 * Imports a hotel system's package upload. The XML is deserialized into the hotline Arrangement
 * classes, and the sender is checked by hotel id, by interface, and by a requestor id and password
 * pair from List_Systeme. Each item then becomes records of the Webservice ArrangementFunctions: a
 * mapped id is reused or a new Guid is created, the arrival bitmask is split into weekday flags,
 * periods become active ranges, and every price of a valid period becomes a price entry. Three
 * lists collect these entries and are written only after all items are read. A rejected request
 * returns an empty string; an accepted one returns the Success XML from Create_Response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneDex.BusinessLayer.Webservice;
using System.Xml.Serialization;
using System.Data;
using IxneDex.BusinessLayer.Webservice.PMS.hotline;
using System.IO;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Keeps no fields; each call creates its own helper instances.
    /// </summary>
    public class ArrangementFunctions
    {
        public ArrangementFunctions() { }

        /// <summary>
        /// sHotelId and sSystem are passed by ref so the caller learns the hotel id and requestor
        /// id read from the XML, also when the request is rejected; if the XML omits them, the
        /// caller's values stay. Returns an empty string on any rejection and the Success XML
        /// otherwise; exceptions are logged and rethrown.
        /// </summary>
        public string Save_Arrangements(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
        {
            Functions clsFunktionen = new Functions();
            try
            {
                // Never filled; returning it is how every rejection below is signalled.
                string sErgebnis = "";
                string sPasswort = "";
                string sSystemId = "";
                // Fully qualified because, inside this namespace, the plain name
                // ArrangementFunctions means this class; the alias above keeps the IxneDex prefix
                // pointing at the root namespace. The Webservice class of the same name supplies
                // the Add_ and Update_ methods that build and store the records.
                IxneDex.BusinessLayer.Webservice.ArrangementFunctions clsArrangementFunktionen = new IxneDex.BusinessLayer.Webservice.ArrangementFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.KinderpreisstufenFunctions clsKinderpreisstufenFunktionen = new IxneDex.BusinessLayer.Admin.Konfiguration.KinderpreisstufenFunctions();
                // These Webservice Arrangement types are the stored records, distinct from the
                // hotline Arrangement classes that hold the parsed XML.
                List<IxneDex.BusinessLayer.Webservice.Arrangement.ArrangementDaten> List_ArrangementDaten = new List<IxneDex.BusinessLayer.Webservice.Arrangement.ArrangementDaten>();
                List<IxneDex.BusinessLayer.Webservice.Arrangement.ArrangementAktiv> List_ArrangementAktiv = new List<IxneDex.BusinessLayer.Webservice.Arrangement.ArrangementAktiv>();
                List<IxneDex.BusinessLayer.Webservice.Arrangement.ArrangementPreise> List_ArrangementPreis = new List<IxneDex.BusinessLayer.Webservice.Arrangement.ArrangementPreise>();

                //Xml in Objekt umwandeln
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(IxneDex.BusinessLayer.Webservice.PMS.hotline.Arrangement.UebergabeArrangement));
                StringReader stringReader = new StringReader(sXml);
                // Malformed XML, or a root element other than IxneDex, makes Deserialize throw,
                // and the exception reaches the catch block below.
                Arrangement.UebergabeArrangement clsArrangement = (Arrangement.UebergabeArrangement)serializer.Deserialize(stringReader);

                // If the result is null, every check is skipped and the saving step below runs
                // with empty lists.
                if (clsArrangement != null)
                {
                    //Hotel Id und System
                    if (clsArrangement.ID != null)
                    {
                        if (clsArrangement.ID.sHotelId != null)
                        {
                            sHotelId = clsArrangement.ID.sHotelId;
                        }
                        if (clsArrangement.ID.sID != null)
                        {
                            sSystemId = clsArrangement.ID.sID;
                            // sSystem is overwritten only when the XML carries an ID attribute; it
                            // is the system argument of every Update_ call below.
                            sSystem = sSystemId;
                        }
                        if (clsArrangement.ID.sPasswort != null)
                        {
                            sPasswort = clsArrangement.ID.sPasswort;
                        }
                    }

                    // Gates run in this order: the hotel id must be present and pass
                    // Check_HotelId, then a requestor id must be present and pass
                    // Check_Schnittstelle for that hotel. A missing value is also a rejection.
                    if (!String.IsNullOrWhiteSpace(sHotelId))
                    {
                        if (!clsFunktionen.Check_HotelId(sHotelId))
                        {
                            return sErgebnis;
                        }
                        if (!String.IsNullOrWhiteSpace(sSystemId))
                        {
                            if (!clsFunktionen.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                            {
                                return sErgebnis;
                            }
                        }
                        else
                        {                            
                            return sErgebnis;
                        }
                    }
                    else
                    {
                        return sErgebnis;
                    }

                    //Prüfen, ob es sich bei der Id und dem Passwort um einen gültigen Schnittstellenzugang handelt
                    if (String.IsNullOrWhiteSpace(sSystemId) || List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sPasswort.Trim().ToUpper()) == null)
                    {
                        return sErgebnis;
                    }

                    //Webservice Account Id
                    Guid gWebserviceAccountId = clsFunktionen.Get_SchnittstelleAccountId(sHotelId, false, sSystemId);
                    // Loaded once and handed to every Add_ArrangementPreisZurListe call.
                    List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen = clsKinderpreisstufenFunktionen.Get_Kinderpreisstufenliste(sHotelId);

                    //Arrangement Daten
                    if (clsArrangement.List_ArrangementDaten != null)
                    {
                        // The hotel's stored package data is read once here and shared by every
                        // Add_Arrangement call in the loop.
                        DataTable dtArrangementDaten = clsFunktionen.Get_DatenAusDatenbank(sHotelId, "ARRANGEMENT_DATEN", "");

                        for (int i = 0; i < clsArrangement.List_ArrangementDaten.Count;i++ )
                        {
                            // Per-item state; the weekday flags stay false unless the arrival
                            // value sets them.
                            bool bIstNeu = false;
                            bool bMontag = false;
                            bool bDienstag = false;
                            bool bMittwoch = false;
                            bool bDonnerstag = false;
                            bool bFreitag = false;
                            bool bSamstag = false;
                            bool bSonntag = false;

                            string sArrangementIdHotline = "";
                            Guid gArrangementIdIxneDex = Guid.Empty;
                            string sBezeichnungExtern = "";
                            string sBezeichnungExternEnglisch = "";
                            string sBeschreibungExtern = "";
                            string sBeschreibungExternEnglisch = "";
                            // Declared per item but overwritten by every price that has a min
                            // attribute. The value from the last such price of the last valid
                            // period is the one passed to Add_Arrangement. Example: min 2 and then
                            // min 3 leave "3"; a later non-integer min leaves "".
                            string sMindestUebernachtungen = "";
                            
                            //Id des Arrangements
                            if (clsArrangement.List_ArrangementDaten[i].sArrangementId != null)
                            {
                                // Drops the first seven characters before mapping. An id shorter
                                // than seven characters makes Substring throw; an id of exactly
                                // seven gives an empty id.
                                sArrangementIdHotline = clsArrangement.List_ArrangementDaten[i].sArrangementId.Substring(7);
                                // Guid.Empty from the mapping means this hotel system's id is not
                                // yet known for this account.
                                gArrangementIdIxneDex = clsFunktionen.Get_IdZumMappingIxneDex(sHotelId, sArrangementIdHotline, "HOTLINE", "ARRANGEMENT_ID", "ARRANGEMENT_DATEN", gWebserviceAccountId.ToString());
                                //neu
                                if (gArrangementIdIxneDex == Guid.Empty)
                                {
                                    // A fresh id together with bIstNeu lets Add_Arrangement treat
                                    // the item as new. Without a unique attribute, the id stays
                                    // Guid.Empty and bIstNeu stays false.
                                    gArrangementIdIxneDex = Guid.NewGuid();
                                    bIstNeu = true;
                                }
                            }
                            if (clsArrangement.List_ArrangementDaten[i].sBezeichnungDE != null)
                            {
                                // Each text passes through Check_UmlauteWebservice; absent
                                // attributes stay empty strings.
                                sBezeichnungExtern = clsFunktionen.Check_UmlauteWebservice(clsArrangement.List_ArrangementDaten[i].sBezeichnungDE);
                            }
                            if (clsArrangement.List_ArrangementDaten[i].sBezeichnungEN != null)
                            {
                                sBezeichnungExternEnglisch = clsFunktionen.Check_UmlauteWebservice(clsArrangement.List_ArrangementDaten[i].sBezeichnungEN);
                            }
                            if (clsArrangement.List_ArrangementDaten[i].sBeschreibungDE != null)
                            {
                                sBeschreibungExtern = clsFunktionen.Check_UmlauteWebservice(clsArrangement.List_ArrangementDaten[i].sBeschreibungDE);
                            }
                            if (clsArrangement.List_ArrangementDaten[i].sBeschreibungEN != null)
                            {
                                sBeschreibungExternEnglisch = clsFunktionen.Check_UmlauteWebservice(clsArrangement.List_ArrangementDaten[i].sBeschreibungEN);
                            }

                            if (clsArrangement.List_ArrangementDaten[i].Saisonzeit != null)
                            {
                                //Anreisetage (1 = Montag, 2 = Dienstag,...)
                                if (clsArrangement.List_ArrangementDaten[i].Saisonzeit.sAnreisetage != null)
                                {
                                    // Convert.ToInt32 throws on an empty or non-numeric value,
                                    // which ends the whole request in the catch block.
                                    int iAnreisetage = Convert.ToInt32(clsArrangement.List_ArrangementDaten[i].Saisonzeit.sAnreisetage);
                                    // Bit values indexed by weekday: index 1 is Monday with 1, up
                                    // to index 7, Sunday, with 64; index 0 is not read by the
                                    // loop.
                                    int[] aryZahlen = new int[8] { 0, 1, 2, 4, 8, 16, 32, 64 };

                                    // Decomposes the sum greedily from Sunday down: each bit value
                                    // not greater than the remainder sets its day and is
                                    // subtracted. Example: 5 fails 64 through 8, takes 4
                                    // (Wednesday, remainder 1), skips 2 and takes 1 (Monday). Zero
                                    // or a negative value sets no day, and any value from 127 up
                                    // sets all seven days.
                                    for (int ii = 7; ii >= 1; ii--)
                                    {
                                        if (iAnreisetage >= aryZahlen[ii])
                                        {
                                            switch (ii)
                                            {
                                                case 1:
                                                    bMontag = true; break;
                                                case 2:
                                                    bDienstag = true; break;
                                                case 3:
                                                    bMittwoch = true; break;
                                                case 4:
                                                    bDonnerstag = true; break;
                                                case 5:
                                                    bFreitag = true; break;
                                                case 6:
                                                    bSamstag = true; break;
                                                case 7:
                                                    bSonntag = true; break;
                                            }
                                            iAnreisetage = iAnreisetage - aryZahlen[ii];
                                        }
                                    }
                                }

                                if (clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Zeitraum != null)
                                {
                                    //Am Anfang den gesamten Zeitraum als inaktiv anlegen
                                    clsArrangementFunktionen.Add_ArrangementAktivZurListe(ref List_ArrangementAktiv, gArrangementIdIxneDex, DateTime.Now.ToString("dd.MM.yyyy"), new DateTime(DateTime.Now.AddYears(2).Year, 12, 31).ToString("dd.MM.yyyy"), sHotelId, false);

                                    for (int ii = 0; ii < clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Zeitraum.Count; ii++)
                                    {
                                        string sZeitraumVon = "";
                                        string sZeitraumBis = "";

                                        if (clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Zeitraum[ii].sVon != null)
                                        {
                                            sZeitraumVon = clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Zeitraum[ii].sVon;
                                        }
                                        if (clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Zeitraum[ii].sBis != null)
                                        {
                                            sZeitraumBis = clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Zeitraum[ii].sBis;
                                        }

                                        //Wenn ein Datum leer ist, ist der Zeitraum auch gültig
                                        if (String.IsNullOrWhiteSpace(sZeitraumVon) || String.IsNullOrWhiteSpace(sZeitraumBis) || clsFunktionen.Check_Datum(ref sZeitraumVon) && clsFunktionen.Check_Datum(ref sZeitraumBis) && clsFunktionen.Check_DatumVergangenheit(ref sZeitraumVon, ref sZeitraumBis))
                                        {
                                            //Alle Zeiträume und Preise zur übergebenen Liste hinzufügen
                                            clsArrangementFunktionen.Add_ArrangementAktivZurListe(ref List_ArrangementAktiv, gArrangementIdIxneDex, sZeitraumVon, sZeitraumBis, sHotelId, true);

                                            // Prices are attached per valid period, so two valid
                                            // periods and three prices yield six price entries,
                                            // each carrying its own period's dates.
                                            if (clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis != null)
                                            {
                                                for (int iii = 0; iii < clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis.Count; iii++)
                                                {
                                                    string sKategorieIdKaesar = "";
                                                    Guid gKategorieIdIxneDex = Guid.Empty;
                                                    string sPreis = "";
                                                    string sAnzahlPersonen = "";

                                                    if (clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis[iii].sKategorie != null)
                                                    {
                                                        sKategorieIdKaesar = clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis[iii].sKategorie;
                                                        // A missing or unmapped class leaves Guid.Empty, and
                                                        // Check_Kategorie then decides on that value.
                                                        gKategorieIdIxneDex = clsFunktionen.Get_IdZumMappingIxneDex(sHotelId, sKategorieIdKaesar, "HOTLINE", "KATEGORIE_ID", "KATEGORIE", gWebserviceAccountId.ToString());
                                                    }
                                                    if (clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis[iii].sPreis != null)
                                                    {
                                                        sPreis = clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis[iii].sPreis;
                                                    }
                                                    if (clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis[iii].sUebernachtungen != null)
                                                    {
                                                        sMindestUebernachtungen = clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis[iii].sUebernachtungen;
                                                        //Wenn der Wert vom Interface nicht als Integer gespeichert werden kann, 
                                                        //wird der Wert auf "Leer" gesetzt.
                                                        if (!clsFunktionen.Check_Integer(sMindestUebernachtungen))
                                                        {
                                                            sMindestUebernachtungen = "";
                                                        }
                                                    }
                                                    if (clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis[iii].sPersonenanzahl != null)
                                                    {
                                                        sAnzahlPersonen = clsArrangement.List_ArrangementDaten[i].Saisonzeit.List_Preis[iii].sPersonenanzahl;
                                                    }

                                                    //Preis wird nur zur Liste hinzugefügt, wenn die Kategorie im Datenbankbereich IxneDex gefunden wird
                                                    if (clsFunktionen.Check_Kategorie(sHotelId, gKategorieIdIxneDex))
                                                    {
                                                        // sPreis and sAnzahlPersonen are passed on as the
                                                        // raw strings from the XML.
                                                        clsArrangementFunktionen.Add_ArrangementPreisZurListe(ref List_ArrangementPreis, gArrangementIdIxneDex, gKategorieIdIxneDex, sZeitraumVon, sZeitraumBis, sPreis, sAnzahlPersonen, "", "", sHotelId, List_Kinderpreisstufen);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            //Daten zur Liste hinzufügen
                            clsArrangementFunktionen.Add_Arrangement(ref List_ArrangementDaten, dtArrangementDaten, gArrangementIdIxneDex, sBezeichnungExtern, sBezeichnungExternEnglisch, "", "", "", "", "", "", sBeschreibungExtern, sBeschreibungExternEnglisch, "", "", "", "", "", "", true, bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag, "", "", "", sMindestUebernachtungen, "", "", bIstNeu, sArrangementIdHotline, sHotelId, gWebserviceAccountId.ToString());
                        }                        
                    }
                }

                //Speichern
                if(List_ArrangementPreis.Count > 0)
                {
                    // Saving starts only after every item has been read, so an exception while
                    // reading any item means none of these Update_ calls runs. Prices are saved
                    // first, then activity ranges, and each step is skipped when its list is
                    // empty.
                    clsArrangementFunktionen.Update_ArrangementPreise(List_ArrangementPreis, sHotelId, sSystem);
                }
                if (List_ArrangementAktiv.Count > 0)
                {
                    clsArrangementFunktionen.Update_ArrangementAktiv(List_ArrangementAktiv, sHotelId, sSystem);
                }
                // Called even when the list is empty, for example when the XML holds no items.
                clsArrangementFunktionen.Update_Arrangement(List_ArrangementDaten, sHotelId, sSystem);
                
                //Erfolgsmeldung
                return Create_Response(sHotelId);
            }
            catch (Exception ex)
            {
                // Both log calls receive the method name and stack trace; throw; then rethrows the
                // original exception with its stack trace intact.
                clsFunktionen.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunktionen.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the fixed acceptance reply; sHotelId is used only for error logging.
        /// </summary>
        public string Create_Response(string sHotelId)
        {
            Functions clsFunktionen = new Functions();
            try
            {
                // sStatus is an empty string rather than null, because XmlSerializer leaves out a
                // null element and the reply would then lack Success.
                ArrangementResponse.Success clsDatenXml = new ArrangementResponse.Success
                {
                    sStatus = ""
                };
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ArrangementResponse.Success));
                // Serialization is delegated to Get_ResponseXml, which receives null and the
                // encoding name UTF-8.
                return clsFunktionen.Get_ResponseXml(xmlSerializer, clsDatenXml, null, "UTF-8");
            }
            catch (Exception ex)
            {
                clsFunktionen.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunktionen.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}

/*
 * Reads and saves the texts of the booking engine per hotel and per text type, in table
 * ANGEBOTMANAGER_TEXTE_IBE: a title and a description for each language. Reading selects the row
 * matching the hotel and the upper-cased type. If no row exists, built-in defaults are used, with
 * a separate set for type STARTSEITE; every result then passes through Get_AktiveSprachen. Saving
 * checks for an existing row for the same hotel and type, issues either an update or an insert,
 * and then writes a change-log entry. Reading logs an error and rethrows it; the other methods
 * only log it.
 */
namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    #region NameSpace
    using IxneDex.Database;

    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data;
    using System.Web.Mvc;
    using System.Xml.Serialization;
    #endregion

    /// <summary>
    /// Holds no fields; every method creates its own Functions and SqlFunctions instances per call.
    /// </summary>
    public class AngebotmanagerTexteIbeFunctions
    {
        public AngebotmanagerTexteIbeFunctions()
        { }

        /// <summary>
        /// Registers a quick-access entry for the Edit action of the controller named by
        /// sController, with a German and an English caption that both end in sArt in brackets. For
        /// example, sArt "Startseite" gives "Offer manager - text (Startseite)". Failures are only
        /// logged, so the caller never sees an exception.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, string sArt, string sController)
        {
            Functions objFunctions = new Functions();

            try
            {
                objFunctions.Set_Schnellzugriff(sHotelId, sController, "Edit", "", "", sUser, "Angebotmanager - Texte (" + sArt + ")", "Offer manager - text (" + sArt + ")");
            }
            catch (Exception Err)
            {
                // The error log records the hotel, the layer name, the runtime class name and the
                // method name, together with the message and stack trace; every catch below
                // follows this pattern.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
            }
        }

        /// <summary>
        /// Returns the texts of one hotel and one text type for editing. A stored row takes
        /// precedence; without one, built-in defaults are filled in.
        /// </summary>
        public AngebotmanagerTexteIbe Get_AngebotmanagerTexteIbe(string sHotelId, string sTyp)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                AngebotmanagerTexteIbe objAngebotmanagerTexteIbe = new AngebotmanagerTexteIbe();
                // With a null hotel id, no query runs and the empty object goes straight to
                // Get_AktiveSprachen. When the hotel id is set, sTyp must not be null, because it
                // is trimmed before the query.
                if (sHotelId != null)
                {
                    // ART is compared trimmed and in upper case, so "startseite " and "STARTSEITE"
                    // select the same row. Both values pass through Check_Eingaben before they are
                    // put into the SQL text.
                    DataTable dtTemp = objSqlFunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_TEXTE_IBE where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "' and ART='" + objFunctions.Check_Eingaben(sTyp.Trim().ToUpper(), true, -1) + "'");
                    // If several rows match, each one overwrites the same object, so the last row
                    // returned wins.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        objAngebotmanagerTexteIbe.Id = (Guid)objFunctions.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID");
                        objAngebotmanagerTexteIbe.sHotelId = objFunctions.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        // Both helpers fill the per-language title and description fields from row
                        // i and return the object, which is why the result is assigned back.
                        objAngebotmanagerTexteIbe = objFunctions.Get_BezeichnungFuerEdit(objAngebotmanagerTexteIbe, dtTemp, i);
                        objAngebotmanagerTexteIbe = objFunctions.Get_BeschreibungFuerEdit(objAngebotmanagerTexteIbe, dtTemp, i);
                    }

                    // With no stored row, Id stays Guid.Empty and the hotel id comes from the
                    // argument. Only German gets a German text; Dk, Es, Fr, It, Nl and Pl all get
                    // the English text. The {=...} placeholders are kept as literal text, and
                    // nothing in this method replaces them.
                    if (dtTemp.Rows.Count == 0)

                    {
                        objAngebotmanagerTexteIbe.Id = Guid.Empty;
                        objAngebotmanagerTexteIbe.sHotelId = sHotelId;
                        objAngebotmanagerTexteIbe.sBezDe = "Persönliches Angebot für {=Name}";
                        objAngebotmanagerTexteIbe.sBezEn = "Personal offer for {=Name}";
                        objAngebotmanagerTexteIbe.sBezDk = "Personal offer for {=Name}";
                        objAngebotmanagerTexteIbe.sBezEs = "Personal offer for {=Name}";
                        objAngebotmanagerTexteIbe.sBezFr = "Personal offer for {=Name}";
                        objAngebotmanagerTexteIbe.sBezIt = "Personal offer for {=Name}";
                        objAngebotmanagerTexteIbe.sBezNl = "Personal offer for {=Name}";
                        objAngebotmanagerTexteIbe.sBezPl = "Personal offer for {=Name}";

                        // The descriptions are HTML fragments made of label and br elements,
                        // stored as plain strings.
                        objAngebotmanagerTexteIbe.sBesDe = "<label>{=Briefanrede}</label><br /><br /><label>vielen Dank für Ihre nette Anfrage! Es freut uns sehr, dass Sie einen Urlaub bei uns planen. Unten haben wir individuelle Angebote für Sie vorbereitet. Sie können hier auch gleich Ihren Traumurlaub verbindlich buchen.</label><label>Bei Fragen zögern Sie bitte nicht uns zu kontaktieren.</label><br /><br /><label>Liebe Grüße,</label><label>Ihr Team vom {=Hotelname}</label>";
                        objAngebotmanagerTexteIbe.sBesEn = "<label>{=Briefanrede}</label><br /><br /><label>thank you very much for your nice request! We are very pleased that you are planning a vacation with us. Below we have prepared individual offers for you. You can also book your dream vacation bindingly right here.</label><label>If you have any questions, please do not hesitate to contact us.</label><br /><br /><label>Kind regards,</label><label>Your team from {=Hotelname}</label>";
                        objAngebotmanagerTexteIbe.sBesDk = "<label>{=Briefanrede}</label><br /><br /><label>thank you very much for your nice request! We are very pleased that you are planning a vacation with us. Below we have prepared individual offers for you. You can also book your dream vacation bindingly right here.</label><label>If you have any questions, please do not hesitate to contact us.</label><br /><br /><label>Kind regards,</label><label>Your team from {=Hotelname}</label>";
                        objAngebotmanagerTexteIbe.sBesEs = "<label>{=Briefanrede}</label><br /><br /><label>thank you very much for your nice request! We are very pleased that you are planning a vacation with us. Below we have prepared individual offers for you. You can also book your dream vacation bindingly right here.</label><label>If you have any questions, please do not hesitate to contact us.</label><br /><br /><label>Kind regards,</label><label>Your team from {=Hotelname}</label>";
                        objAngebotmanagerTexteIbe.sBesFr = "<label>{=Briefanrede}</label><br /><br /><label>thank you very much for your nice request! We are very pleased that you are planning a vacation with us. Below we have prepared individual offers for you. You can also book your dream vacation bindingly right here.</label><label>If you have any questions, please do not hesitate to contact us.</label><br /><br /><label>Kind regards,</label><label>Your team from {=Hotelname}</label>";
                        objAngebotmanagerTexteIbe.sBesIt = "<label>{=Briefanrede}</label><br /><br /><label>thank you very much for your nice request! We are very pleased that you are planning a vacation with us. Below we have prepared individual offers for you. You can also book your dream vacation bindingly right here.</label><label>If you have any questions, please do not hesitate to contact us.</label><br /><br /><label>Kind regards,</label><label>Your team from {=Hotelname}</label>";
                        objAngebotmanagerTexteIbe.sBesNl = "<label>{=Briefanrede}</label><br /><br /><label>thank you very much for your nice request! We are very pleased that you are planning a vacation with us. Below we have prepared individual offers for you. You can also book your dream vacation bindingly right here.</label><label>If you have any questions, please do not hesitate to contact us.</label><br /><br /><label>Kind regards,</label><label>Your team from {=Hotelname}</label>";
                        objAngebotmanagerTexteIbe.sBesPl = "<label>{=Briefanrede}</label><br /><br /><label>thank you very much for your nice request! We are very pleased that you are planning a vacation with us. Below we have prepared individual offers for you. You can also book your dream vacation bindingly right here.</label><label>If you have any questions, please do not hesitate to contact us.</label><br /><br /><label>Kind regards,</label><label>Your team from {=Hotelname}</label>";

                        // For type STARTSEITE, in any letter case, the offer defaults just set are
                        // overwritten by request-form texts; every other type keeps the
                        // personal-offer defaults.
                        if (sTyp.ToUpper() == "STARTSEITE")
                        {
                            objAngebotmanagerTexteIbe.sBezDe = "Anfrage {=Hotelname}";
                            objAngebotmanagerTexteIbe.sBezEn = "Request {=Hotelname}";
                            objAngebotmanagerTexteIbe.sBezDk = "Request {=Hotelname}";
                            objAngebotmanagerTexteIbe.sBezEs = "Request {=Hotelname}";
                            objAngebotmanagerTexteIbe.sBezFr = "Request {=Hotelname}";
                            objAngebotmanagerTexteIbe.sBezIt = "Request {=Hotelname}";
                            objAngebotmanagerTexteIbe.sBezNl = "Request {=Hotelname}";
                            objAngebotmanagerTexteIbe.sBezPl = "Request {=Hotelname}";

                            objAngebotmanagerTexteIbe.sBesDe = "<label>Jetzt unverbindlich anfragen & Angebot sichern</label><br /><br /><label>Wir freuen uns, dass Sie sich für einen Aufenthalt in unserem Haus interessieren und unterbreiten Ihnen gerne ein unverbindliches Angebot.</label><br /><label>Füllen Sie dazu einfach folgendes Formular aus und schicken Sie uns Ihre Anfrage.</label>";
                            objAngebotmanagerTexteIbe.sBesEn = "<label>Request now without obligation & secure offer</label><br /><br /><label>We are pleased that you are interested in a stay in our house and would be happy to make you a non-binding offer.</label><br /><label>Simply fill out the following form and send us your request.</label>";
                            objAngebotmanagerTexteIbe.sBesDk = "<label>Request now without obligation & secure offer</label><br /><br /><label>We are pleased that you are interested in a stay in our house and would be happy to make you a non-binding offer.</label><br /><label>Simply fill out the following form and send us your request.</label>";
                            objAngebotmanagerTexteIbe.sBesEs = "<label>Request now without obligation & secure offer</label><br /><br /><label>We are pleased that you are interested in a stay in our house and would be happy to make you a non-binding offer.</label><br /><label>Simply fill out the following form and send us your request.</label>";
                            objAngebotmanagerTexteIbe.sBesFr = "<label>Request now without obligation & secure offer</label><br /><br /><label>We are pleased that you are interested in a stay in our house and would be happy to make you a non-binding offer.</label><br /><label>Simply fill out the following form and send us your request.</label>";
                            objAngebotmanagerTexteIbe.sBesIt = "<label>Request now without obligation & secure offer</label><br /><br /><label>We are pleased that you are interested in a stay in our house and would be happy to make you a non-binding offer.</label><br /><label>Simply fill out the following form and send us your request.</label>";
                            objAngebotmanagerTexteIbe.sBesNl = "<label>Request now without obligation & secure offer</label><br /><br /><label>We are pleased that you are interested in a stay in our house and would be happy to make you a non-binding offer.</label><br /><label>Simply fill out the following form and send us your request.</label>";
                            objAngebotmanagerTexteIbe.sBesPl = "<label>Request now without obligation & secure offer</label><br /><br /><label>We are pleased that you are interested in a stay in our house and would be happy to make you a non-binding offer.</label><br /><label>Simply fill out the following form and send us your request.</label>";
                        }
                    }
                }
                // Applied alike to stored, default and null-hotel results, after all text fields
                // are set.
                objAngebotmanagerTexteIbe = objFunctions.Get_AktiveSprachen(objAngebotmanagerTexteIbe, sHotelId);
                return objAngebotmanagerTexteIbe;
            }
            catch (Exception Err)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
                // Unlike the save methods, reading rethrows after logging, so the caller sees the
                // original exception.
                throw;
            }
        }

        /// <summary>
        /// Saves the texts of one hotel and type. It checks whether a row exists for that hotel and
        /// the trimmed, upper-cased type, updates that row if so and inserts a new one otherwise.
        /// Returns true after either branch, and false for null input or any caught exception.
        /// </summary>
        public bool InsertOrUpdateData(AngebotmanagerTexteIbe AngebotmanagerTexteIbe_Temp, string sUser, string sTyp)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                if (AngebotmanagerTexteIbe_Temp != null)
                {
                    DataTable dtTemp = objSqlFunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_TEXTE_IBE where HOTEL_ID='" + objFunctions.Check_Eingaben(AngebotmanagerTexteIbe_Temp.sHotelId, true, -1) + "' and ART='" + objFunctions.Check_Eingaben(sTyp.Trim().ToUpper(), true, -1) + "'");

                    // A null table is handled like an empty one and leads to an insert.
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        // The update finds the row by the object's Id together with sTyp as
                        // passed, so the object needs the Id loaded by Get_AngebotmanagerTexteIbe.
                        // The title and description assignments come from the two update helpers,
                        // and GEAENDERT_DATUM is DateTime.Now formatted in the current culture.
                        string sSql = "update ANGEBOTMANAGER_TEXTE_IBE set " + objFunctions.Get_BezeichnungSqlUpdate(AngebotmanagerTexteIbe_Temp) + ", " + objFunctions.Get_BeschreibungSqlUpdate(AngebotmanagerTexteIbe_Temp) + ", " +
                                      "GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + AngebotmanagerTexteIbe_Temp.Id.ToString() + "' and ART='" + objFunctions.Check_Eingaben(sTyp, true, -1) + "'";
                        objSqlFunctions.Save_DataToDatabase(sSql, false);
                        // The saved object is serialized to XML and written to the change log with
                        // action BEARBEITEN.
                        objFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(AngebotmanagerTexteIbe)), AngebotmanagerTexteIbe_Temp, "BEARBEITEN", "Angebotmanager-Bestätigung", sUser, AngebotmanagerTexteIbe_Temp.sHotelId, AngebotmanagerTexteIbe_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new row always gets a fresh Guid rather than the object's Id, and
                        // the created and changed columns both get the same user and current time.
                        // The column-list helpers and the value helpers must produce their fields
                        // in the same order for the insert to line up.
                        string sSql = "insert ANGEBOTMANAGER_TEXTE_IBE (ID, HOTEL_ID, ART, " + objFunctions.Get_BezeichnungSqlInsert(true) + ", " + objFunctions.Get_BeschreibungSqlInsert(true) +
                                      ", ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" +
                            Guid.NewGuid().ToString() + "', '" + objFunctions.Check_Eingaben(AngebotmanagerTexteIbe_Temp.sHotelId, true, -1) + "', '" + objFunctions.Check_Eingaben(sTyp, true, -1) + "', " + objFunctions.Get_SqlBezeichnung(AngebotmanagerTexteIbe_Temp) + ", " + objFunctions.Get_SqlBeschreibung(AngebotmanagerTexteIbe_Temp) + ", '" + objFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() +
                            "', '" + objFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                        objSqlFunctions.Save_DataToDatabase(sSql, false);
                        // This log entry uses action ERSTELLEN and the object's Id as passed in.
                        objFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(AngebotmanagerTexteIbe)), AngebotmanagerTexteIbe_Temp, "ERSTELLEN", "Angebotmanager-Bestätigung", sUser, AngebotmanagerTexteIbe_Temp.sHotelId, AngebotmanagerTexteIbe_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception Err)
            {
                // Only logs the error; the method then falls through to return false.
                objFunctions.Write_ProtokollFehler(AngebotmanagerTexteIbe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
            }

            return false;
        }
    }
}

/*
 * Defines a text template (key, hotel, a name of up to 100 characters, and HTML text) and the
 * functions that list, load, insert, update and delete templates in table ANGEBOTMANAGER_TEXTE.
 * Get_AngebotmanagerTexte with Guid.Empty creates a template with a fresh Guid, which
 * Insert_AngebotmanagerTexte then stores as the row key. Update and delete find the row by ID
 * alone and write a change-log entry; insert writes none. Reads log and rethrow errors, while
 * writes log them and return false.
 */
namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    #region NameSpace
    using IxneDex.Database;

    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data;
    using System.Web.Mvc;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using IxneDex.Translation.Admin;
    #endregion

    /// <summary>
    /// One stored text template; each Display name resolves its label from the Beschriftung
    /// resources.
    /// </summary>
    public class AngebotmanagerTextvorlage
    {
        #region Properties
        [Display(AutoGenerateField = false), Key]
        public Guid Id { get; set; }

        [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
        public string sHotelId { get; set; }

        /// <summary>
        /// The annotation limits the name to 100 characters for validation; the save methods below
        /// do not check the length themselves.
        /// </summary>
        [Display(Name = "Bezeichnung", ResourceType = typeof(Beschriftung))]
        [MaxLength(100)]
        public string sBezeichnung { get; set; }

        /// <summary>
        /// AllowHtml lets MVC model binding accept markup in this field without request validation
        /// rejecting it, since templates hold HTML.
        /// </summary>
        [AllowHtmlAttribute]
        [Display(Name = "Textvorlage", ResourceType = typeof(Beschriftung))]
        public string sText { get; set; }
        #endregion
    }

    public class AngebotmanagerTextvorlageFunctions
    {
        public AngebotmanagerTextvorlageFunctions()
        { }

        /// <summary>
        /// Registers a quick-access entry for the Edit action of controller AMTextvorlage, with the
        /// template id as its parameter; errors are logged, not thrown.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid TextId)
        {
            Functions objFunctions = new Functions();

            try
            {
                objFunctions.Set_Schnellzugriff(sHotelId, "AMTextvorlage", "Edit", TextId.ToString(), "", sUser, "Angebotmanager Textvorlage", "Offer manager text template");
            }
            catch (Exception Err)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
            }
        }

        /// <summary>
        /// Lists all templates of a hotel, sorted by BEZEICHNUNG. A null hotel id returns an empty
        /// list without querying.
        /// </summary>
        public List<AngebotmanagerTextvorlage> Get_AngebotmanagerTexteListe(string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                List<AngebotmanagerTextvorlage> AngebotmanagerTexteliste = new List<AngebotmanagerTextvorlage>();

                if (sHotelId != null)
                {
                    DataTable dtTemp = objSqlFunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_TEXTE where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by BEZEICHNUNG");
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // Check_NullValues maps database nulls according to the type tag before
                        // the cast or ToString.
                        AngebotmanagerTextvorlage AngebotmanagerTexte_Temp = new AngebotmanagerTextvorlage()
                        {
                            Id = (Guid)objFunctions.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID"),
                            sHotelId = objFunctions.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            sBezeichnung = objFunctions.Check_NullValues(dtTemp.Rows[i]["BEZEICHNUNG"], "STRING").ToString(),
                            sText = objFunctions.Check_NullValues(dtTemp.Rows[i]["TEXT"], "STRING").ToString()
                        };

                        AngebotmanagerTexteliste.Add(AngebotmanagerTexte_Temp);
                    }
                }

                return AngebotmanagerTexteliste;
            }
            catch (Exception Err)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Loads one template by Id alone. The hotel id argument only seeds sHotelId and is
        /// replaced by the stored HOTEL_ID when a row is found. If no row matches, the object keeps
        /// Guid.Empty as its Id and the passed hotel id.
        /// </summary>
        public AngebotmanagerTextvorlage Get_AngebotmanagerTexte(Guid TextId, string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                AngebotmanagerTextvorlage AngebotmanagerTexte_Temp = new AngebotmanagerTextvorlage() { sHotelId = sHotelId };

                if (TextId != Guid.Empty)
                {
                    DataTable dtTemp = objSqlFunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_TEXTE where ID='" + TextId.ToString() + "'");
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        AngebotmanagerTexte_Temp.Id = (Guid)objFunctions.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID");
                        AngebotmanagerTexte_Temp.sHotelId = objFunctions.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        AngebotmanagerTexte_Temp.sBezeichnung = objFunctions.Check_NullValues(dtTemp.Rows[i]["BEZEICHNUNG"], "STRING").ToString();
                        AngebotmanagerTexte_Temp.sText = objFunctions.Check_NullValues(dtTemp.Rows[i]["TEXT"], "STRING").ToString();
                    }
                }
                else
                {
                    // An empty Id means a new template, so it gets a fresh Guid here;
                    // Insert_AngebotmanagerTexte later writes that Guid as the row key.
                    AngebotmanagerTexte_Temp.Id = Guid.NewGuid();
                }

                return AngebotmanagerTexte_Temp;
            }
            catch (Exception Err)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Inserts the template with its own Id as the key, so the caller must supply it, for
        /// example from Get_AngebotmanagerTexte with Guid.Empty. Unlike update and delete, it
        /// writes no change-log entry. Returns false after logging any exception.
        /// </summary>
        public bool Insert_AngebotmanagerTexte(AngebotmanagerTextvorlage AngebotmanagerTexte_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                string sSql = "insert ANGEBOTMANAGER_TEXTE (ID, HOTEL_ID, BEZEICHNUNG, TEXT, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" +
                    AngebotmanagerTexte_Temp.Id.ToString() + "', '" + objFunctions.Check_Eingaben(AngebotmanagerTexte_Temp.sHotelId, true, -1) + "', '" + objFunctions.Check_Eingaben(AngebotmanagerTexte_Temp.sBezeichnung, true, -1) + "', '" + objFunctions.Check_Eingaben(AngebotmanagerTexte_Temp.sText, true, -1) + "', '" + objFunctions.Check_Eingaben(sUser, true, -1) +
                    "', '" + DateTime.Now.ToString() + "', '" + objFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                objSqlFunctions.Save_DataToDatabase(sSql, false);

                return true;
            }
            catch (Exception Err)
            {
                objFunctions.Write_ProtokollFehler(AngebotmanagerTexte_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
            }

            return false;
        }

        public bool Update_AngebotmanagerTexte(AngebotmanagerTextvorlage AngebotmanagerTexte_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                if (AngebotmanagerTexte_Temp != null)
                {
                    // Changes only the name and the text, finding the row by ID; HOTEL_ID and the
                    // created columns stay as stored.
                    string sSql = "update ANGEBOTMANAGER_TEXTE set BEZEICHNUNG='" + objFunctions.Check_Eingaben(AngebotmanagerTexte_Temp.sBezeichnung, true, -1) + "', TEXT='" + objFunctions.Check_Eingaben(AngebotmanagerTexte_Temp.sText, true, -1) + "', GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" +
                        DateTime.Now.ToString() + "' where ID='" + AngebotmanagerTexte_Temp.Id.ToString() + "'";
                    objSqlFunctions.Save_DataToDatabase(sSql, false);

                    // This entry is written only after the update statement ran without throwing.
                    objFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(AngebotmanagerTextvorlage)), AngebotmanagerTexte_Temp, "BEARBEITEN", "AngebotmanagerTexte", sUser, AngebotmanagerTexte_Temp.sHotelId, AngebotmanagerTexte_Temp.Id.ToString(), "");

                    return true;
                }
            }
            catch (Exception Err)
            {
                objFunctions.Write_ProtokollFehler(AngebotmanagerTexte_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Deletes by ID and logs action LOESCHEN. A null argument skips both steps and still
        /// returns true.
        /// </summary>
        public bool Delete_AngebotmanagerTexte(AngebotmanagerTextvorlage AngebotmanagerTexte_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                if (AngebotmanagerTexte_Temp != null)
                {
                    objSqlFunctions.Save_DataToDatabase("delete from ANGEBOTMANAGER_TEXTE where ID='" + AngebotmanagerTexte_Temp.Id.ToString() + "'", false);

                    objFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(AngebotmanagerTextvorlage)), AngebotmanagerTexte_Temp, "LOESCHEN", "AngebotmanagerTexte", sUser, AngebotmanagerTexte_Temp.sHotelId, AngebotmanagerTexte_Temp.Id.ToString(), "");
                }
                return true;
            }
            catch (Exception Err)
            {
                objFunctions.Write_ProtokollFehler(AngebotmanagerTexte_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
                return false;
            }
        }
    }
}

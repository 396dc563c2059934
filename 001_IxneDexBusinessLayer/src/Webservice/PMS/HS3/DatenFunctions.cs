/*
 * Reads a channel-manager XML request carrying a hotel id, password, system name and a list of
 * availability entries. It authenticates the hotel, maps each entry's category to an internal id,
 * and checks the entry's dates and count. Valid entries are collected and then written in one
 * batch update. The ref parameters for hotel id and system are overwritten from the request, so
 * the caller sees them whether or not the call succeeds. Every normal exit returns an empty
 * string; an exception is logged, emailed and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

//IxneDex
using IxneDex.BusinessLayer.Webservice;
using IxneDex.BusinessLayer.Webservice.PMS.HS3;


namespace IxneDex.BusinessLayer.Webservice.PMS.HS3
{
  /// <summary>
  /// Holds no fields, so one instance can serve any number of calls.
  /// </summary>
  public class DatenFunctions
  {
    // ***************************************************************
    // CONSTRUCTOR *****************************************************
    public DatenFunctions()
    {
    }

    // ***************************************************************
    // FRAGEN *****************************************************
    /// <summary>
    /// Daten zu Kontingent
    /// </summary>
    public string Get_Verfuegbarkeiten(ref string sHotelId, ref string sSystem, string sXml)
    {
      // FUNCTION ********************************
      Functions cFunctions = new Functions();
      try
      {
        // Never assigned after this line, so failed checks and a successful update both return the
        // same empty string; the return value does not show the outcome.
        string sAntwortXml = "";
        string sPasswort = "";
        // The second variable keeps the system value as sent, before the DELTRA alias below
        // replaces the first.
        string sWebserviceRechte = "", sWebserviceRechteOriginal = "";

        VerfuegbarkeitFunctions cFunctions_Verfuegbarkeit = new VerfuegbarkeitFunctions();
        // Valid entries are gathered here and written together after the loop, so an unknown
        // category later in the request ends the call before anything is written.
        List<Verfuegbarkeit> list_Verfuegbarkeit = new List<Verfuegbarkeit>();

        // ********************************************************
        // XML: Request aufbauen *************************************
        XmlSerializer serializer = new XmlSerializer(typeof(Daten.DatenChannelmanager));
        StringReader sr = new StringReader(sXml);
        // Malformed XML makes Deserialize throw, which reaches the catch block below.
        Daten.DatenChannelmanager request = (Daten.DatenChannelmanager)serializer.Deserialize(sr);

        // A null request skips everything; the empty list means no update, and the empty response
        // is returned.
        if (request != null)
        {
          if (request.sHotelId != null)
          {
            sHotelId = request.sHotelId;
          }
          if (request.sPasswort != null)
          {
            sPasswort = request.sPasswort;
          }
          if (request.sSystem != null)
          {
            sWebserviceRechte = request.sSystem;
            sWebserviceRechteOriginal = request.sSystem;
            // Trimming and upper-casing make " deltra " map to HS3 as well; any other value is
            // kept untrimmed.
            if (sWebserviceRechte.Trim().ToUpper() == "DELTRA")
              sWebserviceRechte = "HS3";
            // sSystem changes only when the request names a system; otherwise the caller's value
            // remains.
            sSystem = sWebserviceRechte;
          }

          // Authentifizierung
          if (!String.IsNullOrWhiteSpace(sHotelId))
          {
            // The hotel must exist, then a non-blank password must match for the system, then the
            // interface must be allowed; a blank hotel id, password or system returns at once.
            // sHotelId may still hold the caller's value if the request had none.
            if(cFunctions.Check_HotelId(sHotelId) == false)
              return sAntwortXml;
            if (!String.IsNullOrWhiteSpace(sPasswort))
            {
              if(cFunctions.Check_HotelIdKennwort(sHotelId, sPasswort, sWebserviceRechte) == false)
                return sAntwortXml;
            }
            else
              return sAntwortXml;
            if (!String.IsNullOrWhiteSpace(sWebserviceRechte))
            {
              if(cFunctions.Check_Schnittstelle(sHotelId, sWebserviceRechte, "", false) == false)
                return sAntwortXml;
            }
            else
              return sAntwortXml;
          }
          else
            return sAntwortXml;

          // Looked up once and passed as a string into every category mapping in the loop.
          var tSchnittstelleAccount_Id = cFunctions.Get_SchnittstelleAccountId(sHotelId, false, sWebserviceRechte);
          // *********************************************************

          if (request.List_Kontingent != null)
          {
            for (int i = 0; i < request.List_Kontingent.Count; i++ )
            {
              string sVon = "";
              string sBis = "";
              string sKategorieMapping = "";
              Guid tKategorie_Id = Guid.Empty;
              string sKontingent = "";

              #region Daten
              // *******************************************
              // Kontingent
              // *******************************************
              if (request.List_Kontingent[i].sKategorie != null)
              {
                sKategorieMapping = request.List_Kontingent[i].sKategorie;
                // Mapping uses the trimmed, upper-cased system, while authentication above used
                // the untrimmed value. Without a category, tKategorie_Id stays Guid.Empty and
                // still goes to Check_Kategorie.
                tKategorie_Id = cFunctions.Get_IdZumMappingIxneDex(sHotelId, sKategorieMapping, sWebserviceRechte.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", tSchnittstelleAccount_Id.ToString());
              }
              if (request.List_Kontingent[i].sVerfuegbarkeit != null)
                sKontingent = request.List_Kontingent[i].sVerfuegbarkeit;

              if (request.List_Kontingent[i].sStart != null)
                sVon = request.List_Kontingent[i].sStart;
              if (request.List_Kontingent[i].sEnde != null)
                sBis = request.List_Kontingent[i].sEnde;
              #endregion

              // ********************************************************
              // Prüfe ********
              #region Prüfungen
              if (cFunctions.Check_Kategorie(sHotelId, tKategorie_Id) == false)
                return sAntwortXml;

              // A failed category check just above ends the whole request, but a bad date, a past
              // period or a non-integer count only skips this entry. The date checks take ref, so
              // sVon and sBis may be rewritten before they are stored.
              if (cFunctions.Check_Datum(ref sVon) &&
                cFunctions.Check_Datum(ref sBis) &&
                cFunctions.Check_DatumVergangenheit(ref sVon, ref sBis) &&
                cFunctions.Check_Integer(sKontingent))
              {
                // ************************************************
                // Update Kontingent **************
                cFunctions_Verfuegbarkeit.Add_VerfuegbarkeitZurListe(ref list_Verfuegbarkeit, tKategorie_Id, sVon, sBis, sKontingent, true, true, true, true, true, true, true);
              }
              #endregion
            }
          }
        }

        // ****************************************
        // Update Verfuegbarkeit **************
        if (list_Verfuegbarkeit.Count > 0)
          cFunctions_Verfuegbarkeit.Update_Verfuegbarkeit(list_Verfuegbarkeit, sHotelId, sWebserviceRechte);

        return sAntwortXml;
      }
      catch (Exception ex)
      {
        // The hotel id logged is whatever has been set so far; throw; then rethrows with the
        // original stack trace.
        cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        cFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        throw;
      }
    }
  }
}

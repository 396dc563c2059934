/*
 * Loads and saves one hotel's ImWeb channel-manager settings in the SCHNITTSTELLE_IMWEB table,
 * together with the category mappings and withheld availabilities stored under the "IMWEB" key.
 * Get_ImWeb builds an ImWeb object from the table, or from defaults when no row exists. It then
 * fills in mappings and withheld availabilities keyed by that object's Id. InsertOrUpdateData
 * writes the object back, either updating or inserting, and then saves those two dependent lists
 * for the same Id. Add_Vollmeldung queues a VOLLMELDUNG job for the hotel in the JOBS table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
  public class ImWebFunctions
  {
    public ImWebFunctions()
    {
    }

    /// <summary>
    /// Records a quick-access entry for the ImWeb edit page; any failure is logged and swallowed,
    /// so the caller is never interrupted.
    /// </summary>
    public void Save_Schnellzugriff(string sHotelId, string sUser)
    {
      Functions z = new Functions();

      try
      {
        z.Set_Schnellzugriff(sHotelId, "ImWebE", "Edit", "", "", sUser, "ImWeb", "ImWeb");
      }
      catch (Exception ex)
      {
        z.Write_ProtokollFehler(sHotelId, Constants.sBusinessLayer_Admin, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
      }
    }

    public ImWeb Get_ImWeb(string sHotelId, string sUser)
    {
      Functions z = new Functions();
      Database.SqlFunctions c_F = new Database.SqlFunctions();

      try
      {
        ImWeb ImWeb_Temp = new ImWeb();
        ImWeb_Temp.L_K = new List<Mapping>();

        ImWeb_Temp.List_Verfuegbarkeiten = new List<Verfuegbarkeit>();

        // Rows are selected by type marker and hotel id, so each hotel is expected to have one
        // matching row.
        string sSQL = "select * from SCHNITTSTELLE_IMWEB";
        sSQL += " where TYP='" + Constants.sE + "'";
        sSQL += " and HOTEL_ID='" + z.Check_Eingaben(sHotelId, true) + "'";

        DataTable dt = c_F.Get_DataFromDatabase(sSQL);

        if (dt.Rows.Count > 0)
        {
          // Every row overwrites the same object, so if several rows match, the values of the last
          // row win.
          for (int i = 0; i < dt.Rows.Count; i++)
          {
            ImWeb_Temp.Id = (Guid)z.Check_NullValues(dt.Rows[i]["ID"], Constants.sGUID);
            ImWeb_Temp.sHotelId = z.Check_NullValues(dt.Rows[i]["HOTEL_ID"], Constants.sSTRING).ToString();
            // Flag columns go through Check_NullValues, then through their string form, before
            // Convert.ToBoolean parses the text.
            ImWeb_Temp.bAktiv = Convert.ToBoolean(z.Check_NullValues(dt.Rows[i]["AKTIV"], Constants.sBOOL).ToString());
            ImWeb_Temp.sHotelIdImWeb = z.Check_NullValues(dt.Rows[i]["HOTELID_IMWEB"], Constants.sSTRING).ToString();
            ImWeb_Temp.sBenutzer = z.Check_NullValues(dt.Rows[i]["BENUTZER"], Constants.sSTRING).ToString();
            ImWeb_Temp.sPasswort = z.Check_NullValues(dt.Rows[i]["PASSWORT"], Constants.sSTRING).ToString();
            ImWeb_Temp.bPreise = Convert.ToBoolean(z.Check_NullValues(dt.Rows[i]["PREISE"], Constants.sBOOL).ToString());
            ImWeb_Temp.bVerfuegbarkeiten = Convert.ToBoolean(z.Check_NullValues(dt.Rows[i]["VERFUEGBARKEITEN"], Constants.sBOOL).ToString());
            ImWeb_Temp.bMindestaufenthalt = Convert.ToBoolean(z.Check_NullValues(dt.Rows[i]["MINDESTAUFENTHALT"], Constants.sBOOL).ToString());
            ImWeb_Temp.bAbreise = Convert.ToBoolean(z.Check_NullValues(dt.Rows[i]["ABREISE"], Constants.sBOOL).ToString());
            ImWeb_Temp.bAnreise = Convert.ToBoolean(z.Check_NullValues(dt.Rows[i]["ANREISE"], Constants.sBOOL).ToString());
            ImWeb_Temp.bReservierungen = Convert.ToBoolean(z.Check_NullValues(dt.Rows[i]["RESERVIERUNGEN"], Constants.sBOOL).ToString());
            // The stored integer is cast directly to EnumPreisart, the same int that
            // InsertOrUpdateData writes with (int)enumPreisart.
            ImWeb_Temp.enumPreisart = (EnumPreisart)z.Check_NullValues(dt.Rows[i]["PREISART_AUFPREIS"], Constants.sINT);
            ImWeb_Temp.dAufpreis = Convert.ToDouble(z.Check_NullValues(dt.Rows[i]["AUFPREIS"], Constants.sDOUBLE).ToString());
          }
        }
        else
        {
          // No row exists yet, so a fresh Guid becomes the Id and every send flag defaults to true
          // while the interface stays inactive. Mappings and withheld availabilities are then
          // looked up under this new Id, so they come back empty unless saved earlier under it.
          ImWeb_Temp.Id = Guid.NewGuid();
          ImWeb_Temp.sHotelId = sHotelId;
          ImWeb_Temp.bAktiv = false;
          ImWeb_Temp.sHotelIdImWeb = Constants.sLEERTEXT;
          ImWeb_Temp.sBenutzer = Constants.sLEERTEXT;
          ImWeb_Temp.sPasswort = Constants.sLEERTEXT;
          ImWeb_Temp.bPreise = true;
          ImWeb_Temp.bVerfuegbarkeiten = true;
          ImWeb_Temp.bMindestaufenthalt = true;
          ImWeb_Temp.bAbreise = true;
          ImWeb_Temp.bAnreise = true;
          ImWeb_Temp.bReservierungen = true;
          ImWeb_Temp.enumPreisart = EnumPreisart.Betrag;
          ImWeb_Temp.dAufpreis = 0.0;
        }

        MappingFunctions c_Mapf = new MappingFunctions();
        // Mappings are keyed by hotel, the "IMWEB" system name and the record Id as a string.
        // InsertOrUpdateData must therefore save with the same Id for them to be found again.
        List<Mapping> L_Mapping = c_Mapf.Get_MappingListe(sHotelId, "IMWEB", ImWeb_Temp.Id.ToString());

        // Both helpers take and return the object as a general type, so each result is cast back
        // to ImWeb before the next step uses it.
        ImWeb_Temp = (ImWeb)z.Get_MappingKategorie(ImWeb_Temp, L_Mapping, c_Mapf, sHotelId, sUser, "IMWEB");
        ImWeb_Temp = (ImWeb)z.Get_ZurueckgehalteneVerfuegbarkeiten(ImWeb_Temp, sHotelId, "IMWEB", ImWeb_Temp.Id.ToString());

        return ImWeb_Temp;
      }
      catch (Exception ex)
      {
        // The error is logged and then rethrown, so callers of Get_ImWeb still see the exception.
        z.Write_ProtokollFehler(sHotelId, Constants.sBusinessLayer_Admin, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        throw;
      }
    }

    /// <summary>
    /// speichert die Daten
    /// </summary>
    /// <param name="ImWeb_Temp">Datensatz</param>
    /// <param name="sUser">User</param>
    /// <returns>Status ob die Daten gespeichert wurden</returns>
    public bool InsertOrUpdateData(ImWeb ImWeb_Temp, string sUser)
    {
      Functions z = new Functions();
      Database.SqlFunctions c_F = new Database.SqlFunctions();

      try
      {
        // Collects failures from the main write and the two dependent saves. A failure in one step
        // does not stop the later steps.
        bool bFehler = false;

        if (ImWeb_Temp != null)
        {
          MappingFunctions c_Mapf = new MappingFunctions();

          #region Datenbankeintrag
          // Existence is checked by type and hotel id, which decides between update and insert.
          DataTable dtVerbrauch = c_F.Get_DataFromDatabase("select * from SCHNITTSTELLE_IMWEB where TYP='" + Constants.sE + "' and HOTEL_ID='" + z.Check_Eingaben(ImWeb_Temp.sHotelId, true) + "'");

          if (dtVerbrauch != null && dtVerbrauch.Rows.Count > 0)
          {
            #region update

            try
            {
              // A bool concatenated into the string becomes "True" or "False", and that text is
              // written into the flag columns.
              string sSQL = "update SCHNITTSTELLE_IMWEB set AKTIV='" + ImWeb_Temp.bAktiv + "'";
              sSQL += ", HOTELID_IMWEB='" + z.Check_Eingaben(ImWeb_Temp.sHotelIdImWeb, true).Trim() + "'";
              sSQL += ", BENUTZER='" + z.Check_Eingaben(ImWeb_Temp.sBenutzer, true).Trim() + "'";
              sSQL += ", PASSWORT='" + z.Check_Eingaben(ImWeb_Temp.sPasswort, true).Trim() + "'";
              sSQL += ", PREISE='" + ImWeb_Temp.bPreise + "'";
              sSQL += ", VERFUEGBARKEITEN='" + ImWeb_Temp.bVerfuegbarkeiten + "'";
              sSQL += ", MINDESTAUFENTHALT='" + ImWeb_Temp.bMindestaufenthalt + "'";
              sSQL += ", ANREISE='" + ImWeb_Temp.bAnreise + "'";
              sSQL += ", ABREISE='" + ImWeb_Temp.bAbreise + "'";
              sSQL += ", RESERVIERUNGEN='" + ImWeb_Temp.bReservierungen + "'";
              sSQL += ", PREISART_AUFPREIS='" + (int)ImWeb_Temp.enumPreisart + "'";
              // ToString uses the current culture, so a value of 2.5 may render as "2,5". The
              // Replace turns it into "2.5" before it goes into the statement.
              sSQL += ", AUFPREIS='" + ImWeb_Temp.dAufpreis.ToString().Replace(",", ".") + "'";
              sSQL += ", GEAENDERT_VON='" + z.Check_Eingaben(sUser, true) + "'";
              // The current local time is written in the string form that DateTime.ToString gives.
              sSQL += ", GEAENDERT_DATUM='" + System.DateTime.Now + "'";

              // The update matches the row by the object's Id, not by the hotel id used in the
              // existence check above.
              sSQL += " where ID='" + ImWeb_Temp.Id + "'";
              c_F.Save_DataToDatabase(sSQL);
            }
            catch (Exception ex)
            {
              z.Write_ProtokollFehler(ImWeb_Temp.sHotelId, Constants.sBusinessLayer_Admin, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
              // The exception is not rethrown, so the change log entry, the mapping save and the
              // availability save below still run.
              bFehler = true;
            }

            // A change log entry ("BEARBEITEN") is written with the serialized object, even when
            // the update above failed.
            z.Write_ProtokollDaten(new XmlSerializer(typeof(ImWeb)), ImWeb_Temp, "BEARBEITEN",
             "Schnittstelle_ImWeb", sUser, ImWeb_Temp.sHotelId, ImWeb_Temp.Id.ToString());
            #endregion
          }
          else
          {
            #region insert
            try
            {
              string sSQL = "insert SCHNITTSTELLE_IMWEB (ID, HOTEL_ID, AKTIV, HOTELID_IMWEB, BENUTZER, PASSWORT, TYP, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM)";
              sSQL += " values ('" + ImWeb_Temp.Id.ToString() + "', '" + z.Check_Eingaben(ImWeb_Temp.sHotelId, true) + "'";
              sSQL += ", '" + ImWeb_Temp.bAktiv + "'";
              sSQL += ", '" + z.Check_Eingaben(ImWeb_Temp.sHotelIdImWeb, true).Trim() + "'";
              sSQL += ", '" + z.Check_Eingaben(ImWeb_Temp.sBenutzer, true).Trim() + "'";
              sSQL += ", '" + z.Check_Eingaben(ImWeb_Temp.sPasswort, true).Trim() + "'";
              // TYP is filled with the same marker that the selects filter on, so Get_ImWeb finds
              // this row later.
              sSQL += ", '" + Constants.sE + "'";
              sSQL += ", '" + ImWeb_Temp.bPreise + "'";
              sSQL += ", '" + ImWeb_Temp.bVerfuegbarkeiten + "'";
              sSQL += ", '" + ImWeb_Temp.bMindestaufenthalt + "'";
              sSQL += ", '" + ImWeb_Temp.bAnreise + "'";
              sSQL += ", '" + ImWeb_Temp.bAbreise + "'";
              sSQL += ", '" + ImWeb_Temp.bReservierungen + "'";
              sSQL += ", '" + (int)ImWeb_Temp.enumPreisart + "'";
              sSQL += ", '" + ImWeb_Temp.dAufpreis.ToString().Replace(",", ".") + "'";
              sSQL += ", '" + z.Check_Eingaben(sUser, true) + "'";
              sSQL += ", '" + System.DateTime.Now + "')";

              c_F.Save_DataToDatabase(sSQL);
            }
            catch (Exception ex)
            {
              z.Write_ProtokollFehler(ImWeb_Temp.sHotelId, Constants.sBusinessLayer_Admin, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
              bFehler = true;
            }

            // A change log entry ("ERSTELLEN") is written even when the insert failed.
            z.Write_ProtokollDaten(new XmlSerializer(typeof(ImWeb)), ImWeb_Temp, "ERSTELLEN",
             "Schnittstelle_ImWeb", sUser, ImWeb_Temp.sHotelId, ImWeb_Temp.Id.ToString());
            #endregion
          }

          // Mappings are saved through the object's Id, which links them to this record for
          // Get_MappingListe.
          if (!c_Mapf.Update_Mapping(ImWeb_Temp, "IMWEB", sUser))
          {
            bFehler = true;
          }
          // Withheld availabilities are stored under the same hotel, "IMWEB" key and Id that
          // Get_ZurueckgehalteneVerfuegbarkeiten reads.
          if (!z.Save_ZurueckgehalteneVerfuegbarkeiten(ImWeb_Temp, ImWeb_Temp.sHotelId, "IMWEB", sUser, ImWeb_Temp.Id.ToString()))
          {
            bFehler = true;
          }
          #endregion
        }

        // Returns true only when no step set bFehler. A null ImWeb_Temp skips every step and
        // therefore also returns true.
        if (bFehler)
          return false;
        else
          return true;
      }
      catch (Exception ex)
      {
        // Exceptions outside the inner try blocks are logged here. The method then returns false
        // instead of rethrowing.
        z.Write_ProtokollFehler(ImWeb_Temp.sHotelId, Constants.sBusinessLayer_Admin, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
      }

      return false;
    }

    #region Vollmeldung

    /// <summary>
    /// soll eine Vollmeldung starten
    /// </summary>
    /// <param name="sHotelId">HotelId</param>
    public void Add_Vollmeldung(string sHotelId)
    {
      Functions z = new Functions();
      Database.SqlFunctions c_F = new Database.SqlFunctions();

      try
      {
        // A null hotel id leaves the JOBS table untouched.
        if (sHotelId != null)
        {
          DataTable dtVerbrauch = c_F.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='IMWEB' and HOTEL_ID='" + z.Check_Eingaben(sHotelId, true) + "'");
          // A job is inserted only when no VOLLMELDUNG row for IMWEB and this hotel is found, so
          // repeated calls do not add a second one while the first still exists.
          if (dtVerbrauch == null || dtVerbrauch.Rows.Count == 0)
          {
            string sSQL = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'IMWEB', '" + z.Check_Eingaben(sHotelId, true) + "')";
            c_F.Save_DataToDatabase(sSQL);
          }
        }
      }
      catch (Exception ex)
      {
        z.Write_ProtokollFehler(sHotelId, Constants.sBusinessLayer_Admin, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        // Unlike InsertOrUpdateData, this method rethrows after logging.
        throw;
      }
    }
    #endregion
  }
}

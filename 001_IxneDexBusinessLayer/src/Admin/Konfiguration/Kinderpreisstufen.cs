/*
 * Child price tiers are stored per hotel as inclusive lower and upper bounds in the
 * KINDERPREISSTUFEN table. KinderpreisstufenFunctions reads rows into the model, inserts or
 * updates a tier after an overlap check and an ordering check, deletes tiers, suggests the next
 * tier after the last one, and records a quick-access entry. Each method creates its own Functions
 * and SqlFunctions helpers and logs exceptions with Write_ProtokollFehler. Most methods rethrow
 * after logging, but Delete_Kinderpreisstufe returns false and Save_Schnellzugriff swallows the
 * error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using IxneDex.Translation.Admin;
using System.Data;
using IxneDex.Database;
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
  public class Kinderpreisstufen
  {
    [Key]
    public Guid Id { get; set; }

    public string sHotelId { get; set; }

    /// <summary>
    /// These Range limits apply only where DataAnnotations validation runs; InsertOrUpdateData
    /// itself checks only overlap and iVon &lt; iBis.
    /// </summary>
    [Required]
    [Range(0, 17)]
    [Display(Name = "Von", ResourceType = typeof(Beschriftung))]
    public int iVon { get; set; }

    [Required]
    [Range(1, 18)]
    [Display(Name = "Bis", ResourceType = typeof(Beschriftung))]
    public int iBis { get; set; }

    [Display(Name = "KinderZusaetzlichZurMaxBelegung", ResourceType = typeof(Beschriftung))]
    public bool bZusZurMaxBelegung { get; set; }
  }

  public class KinderpreisstufenFunctions
  {
    /// <summary>
    /// Builds German and English labels such as "Kinderpreisstufe (3 - 6)" from the stored row. If
    /// no row matches, the label reads (0 - 0). Exceptions are logged and not rethrown, so the
    /// caller gets no failure signal.
    /// </summary>
    public void Save_Schnellzugriff(string sHotelId, string sUser, Guid KinderpreisstufeId)
    {
      Functions cFunctions = new Functions();
      try
      {
        int iVon = 0;
        int iBis = 0;

        // The third argument is an extra filter appended to the hotel query; only the first
        // returned row is used.
        DataTable dt = cFunctions.Get_DatenAusDatenbank(sHotelId, "KINDERPREISSTUFEN", "and ID='" + KinderpreisstufeId + "'");
        if (dt != null && dt.Rows.Count > 0)
        {
          iVon  = Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[0]["KINDERPREISSTUFE_VON"], "INT"));
          iBis  = Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[0]["KINDERPREISSTUFE_BIS"], "INT"));
        }

        cFunctions.Set_Schnellzugriff(sHotelId, "Kinderpreisstufen", "Edit", KinderpreisstufeId.ToString(), "", sUser, "Kinderpreisstufe (" + iVon + " - " + iBis + ")", "Children's Price Level (" + iVon + " - " + iBis + ")");
      }
      catch (Exception ex)
      {
        cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
      }
    }

    public List<Kinderpreisstufen> Get_Kinderpreisstufenliste(string sHotelId)
    {
      Functions cFunctions = new Functions();
      SqlFunctions cSqlFunction = new SqlFunctions();

      try
      {
        List<Kinderpreisstufen> List_Kinderpreisstufen = new List<Kinderpreisstufen>();

        // Each column passes through Check_NullValues with a type hint before conversion. An empty
        // result gives an empty list.
        var dt = cSqlFunction.Get_DataFromDatabase("select * from KINDERPREISSTUFEN where HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId, true, -1) + "'");
        for (int i = 0; i < dt.Rows.Count; i++)
        {
          Kinderpreisstufen tempKinderpreisstufen = new Kinderpreisstufen
          {
            Id = (Guid)cFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
            sHotelId = cFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString(),
            iVon = Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[i]["KINDERPREISSTUFE_VON"], "INT")),
            iBis = Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[i]["KINDERPREISSTUFE_BIS"], "INT")),
            bZusZurMaxBelegung = Convert.ToBoolean(cFunctions.Check_NullValues(dt.Rows[i]["ZURMAXBELEGUNG"], "BOOL"))
          };

          List_Kinderpreisstufen.Add(tempKinderpreisstufen);
        }

        if (List_Kinderpreisstufen != null)
        {
          // Sorts ascending by lower bound so callers receive tiers in range order, whatever order
          // the database returned.
          List_Kinderpreisstufen = List_Kinderpreisstufen.OrderBy(o => o.iVon).ToList();
        }

        return List_Kinderpreisstufen;
      }
      catch (Exception ex)
      {
        cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        throw;
      }
    }

    /// <summary>
    /// Returns a new default object rather than null: for Guid.Empty no query runs, and when no row
    /// matches Id stays Empty. sHotelId is used only for error logging, not in the query.
    /// </summary>
    public Kinderpreisstufen Get_Kinderpreisstufe(Guid Id, string sHotelId)
    {
      Functions cFunctions = new Functions();
      SqlFunctions cSqlFunction = new SqlFunctions();

      try
      {
        Kinderpreisstufen tempKinderpreisstufen = new Kinderpreisstufen();

        if (Id != Guid.Empty)
        {
          DataTable dt = cSqlFunction.Get_DataFromDatabase("select * from KINDERPREISSTUFEN where ID='" + Id + "'");
          for (int i = 0; i < dt.Rows.Count; i++)
          {
            tempKinderpreisstufen.Id = (Guid)cFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
            tempKinderpreisstufen.sHotelId = cFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
            tempKinderpreisstufen.iVon = Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[i]["KINDERPREISSTUFE_VON"], "INT"));
            tempKinderpreisstufen.iBis = Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[i]["KINDERPREISSTUFE_BIS"], "INT"));
            tempKinderpreisstufen.bZusZurMaxBelegung = Convert.ToBoolean(cFunctions.Check_NullValues(dt.Rows[i]["ZURMAXBELEGUNG"], "BOOL"));
          }
        }

        return tempKinderpreisstufen;
      }
      catch (Exception ex)
      {
        cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        throw;
      }
    }

    /// <summary>
    /// Returns "" on success or when the argument is null; otherwise it returns a localized
    /// message. The overlap check runs before the ordering check, so an overlapping range with iVon
    /// &gt;= iBis reports Kinderpreisstufe_Differenz.
    /// </summary>
    public string InsertOrUpdateData(Kinderpreisstufen Kinderpreisstufen_Temp, string sUser, bool bProtokoll = true)
    {
      Functions cFunctions = new Functions();
      SqlFunctions cSqlFunction = new SqlFunctions();

      try
      {
        if (Kinderpreisstufen_Temp != null)
        {
          // Another tier of the same hotel, with this Id excluded, conflicts when its VON <= new
          // Bis and its BIS >= new Von. Bounds are inclusive. Example: an existing 0-5 against a
          // new 5-10 gives 0<=10 and 5>=5, so it is rejected; a new 6-10 fails 5>=6 and is
          // accepted.
          if (cSqlFunction.Get_DataFromDatabase("select top 1 * from KINDERPREISSTUFEN where HOTEL_ID='" + cFunctions.Check_Eingaben(Kinderpreisstufen_Temp.sHotelId, true, -1) + "' and ID <> '" + Kinderpreisstufen_Temp.Id + "' and (KINDERPREISSTUFE_VON <= '" + Kinderpreisstufen_Temp.iBis + "' and KINDERPREISSTUFE_BIS >= '" + Kinderpreisstufen_Temp.iVon + "')").Rows.Count == 0)
          {
            // Equal bounds such as 4-4 are rejected, as is any reversed range.
            if (Kinderpreisstufen_Temp.iVon < Kinderpreisstufen_Temp.iBis)
            {
              DataTable dt = null;
              // An update happens only when Id is non-empty and that row exists. A non-empty Id
              // with no row falls through to insert and is replaced by a new Guid.
              if (Kinderpreisstufen_Temp.Id != Guid.Empty)
              {
                dt = cSqlFunction.Get_DataFromDatabase("select * from KINDERPREISSTUFEN where ID='" + Kinderpreisstufen_Temp.Id + "'");
              }

              string sSqlCommando;
              if (dt != null && dt.Rows.Count > 0)
              {
                sSqlCommando = "update KINDERPREISSTUFEN set KINDERPREISSTUFE_VON='" + Kinderpreisstufen_Temp.iVon + "', KINDERPREISSTUFE_BIS='" + Kinderpreisstufen_Temp.iBis + "', ZURMAXBELEGUNG='" + Kinderpreisstufen_Temp.bZusZurMaxBelegung + "', GEAENDERT_VON='" + cFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Kinderpreisstufen_Temp.Id + "'";
                cSqlFunction.Save_DataToDatabase(sSqlCommando, false);

                // The edit log entry is written regardless of bProtokoll; that flag gates only the
                // creation entry below.
                cFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(BusinessLayer.Admin.Konfiguration.Kinderpreisstufen)), Kinderpreisstufen_Temp, "BEARBEITEN", "Kinderpreisstufe", sUser, Kinderpreisstufen_Temp.sHotelId, Kinderpreisstufen_Temp.Id.ToString(), "");

                return "";
              }
              else
              {
                // The new Guid is written onto the passed object, so the caller can read the
                // stored Id after the call returns.
                Kinderpreisstufen_Temp.Id = Guid.NewGuid();
                sSqlCommando = "insert KINDERPREISSTUFEN (ID, HOTEL_ID, KINDERPREISSTUFE_VON, KINDERPREISSTUFE_BIS, ZURMAXBELEGUNG, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Kinderpreisstufen_Temp.Id + "', '" + cFunctions.Check_Eingaben(Kinderpreisstufen_Temp.sHotelId, true, -1) + "', '" + Kinderpreisstufen_Temp.iVon + "', '" + Kinderpreisstufen_Temp.iBis + "', '" + Kinderpreisstufen_Temp.bZusZurMaxBelegung + "', '" + cFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + cFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";
                cSqlFunction.Save_DataToDatabase(sSqlCommando, false);

                if(bProtokoll)
                {
                  cFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(BusinessLayer.Admin.Konfiguration.Kinderpreisstufen)), Kinderpreisstufen_Temp, "ERSTELLEN", "Kinderpreisstufe", sUser, Kinderpreisstufen_Temp.sHotelId, Kinderpreisstufen_Temp.Id.ToString(), "");
                }

                return "";
              }
            }
            else
            {
              return Beschriftung.Kinderpreisstufe_StartEndeUngleich;
            }
          }
          else
          {
            return Beschriftung.Kinderpreisstufe_Differenz;
          }
        }

        return "";
      }
      catch (Exception ex)
      {
        // Errors are logged under the tier's hotel and then rethrown to the caller.
        cFunctions.Write_ProtokollFehler(Kinderpreisstufen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        throw;
      }
    }

    /// <summary>
    /// Deletes by Id and then logs the removed object. Returns true also for a null argument and
    /// when no row matched; returns false only when an exception was caught and logged.
    /// </summary>
    public bool Delete_Kinderpreisstufe(Kinderpreisstufen Kinderpreisstufen_Temp, string sUser)
    {
      Functions cFunctions = new Functions();
      SqlFunctions cSqlFunction = new SqlFunctions();

      try
      {
        if (Kinderpreisstufen_Temp != null)
        {
          cSqlFunction.Save_DataToDatabase("delete from KINDERPREISSTUFEN where ID='" + Kinderpreisstufen_Temp.Id + "'", false);

          cFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(BusinessLayer.Admin.Konfiguration.Kinderpreisstufen)), Kinderpreisstufen_Temp, "LOESCHEN", "Kinderpreisstufe", sUser, Kinderpreisstufen_Temp.sHotelId, Kinderpreisstufen_Temp.Id.ToString(), "");
        }

        return true;
      }
      catch (Exception ex)
      {
        cFunctions.Write_ProtokollFehler(Kinderpreisstufen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        return false;
      }
    }

    /// <summary>
    /// Suggests the tier that follows the one with the highest lower bound: iVon = that tier's BIS
    /// + 1 and iBis = iVon + 1. Example: a last tier of 6-11 gives 12-13. With no tiers it returns
    /// 0-0, which InsertOrUpdateData would reject until changed. Id stays Empty, so saving the
    /// suggestion inserts a new row.
    /// </summary>
    public Kinderpreisstufen Get_LetzteKinderpreisstufe(string sHotelId)
    {
      Functions cFunctions = new Functions();
      SqlFunctions cSqlFunction = new SqlFunctions();

      try
      {
        Kinderpreisstufen Kinderpreisstufe_temp = new Kinderpreisstufen
        {
          bZusZurMaxBelegung = false,
          iBis = 0,
          iVon = 0,
          sHotelId = sHotelId,
          Id = Guid.Empty
        };

        // "top 1 ... order by KINDERPREISSTUFE_VON desc" selects the tier that starts last, and
        // its BIS is taken as the current end of the ranges.
        var dt = cSqlFunction.Get_DataFromDatabase("select top 1 * from KINDERPREISSTUFEN where HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by KINDERPREISSTUFE_VON desc");
        for (int i = 0; i < dt.Rows.Count; i++)
        {
          Kinderpreisstufe_temp.sHotelId = cFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
          Kinderpreisstufe_temp.iVon = Convert.ToInt32(cFunctions.Check_NullValues(dt.Rows[i]["KINDERPREISSTUFE_BIS"], "INT")) + 1;
          Kinderpreisstufe_temp.iBis = Kinderpreisstufe_temp.iVon + 1;
          Kinderpreisstufe_temp.bZusZurMaxBelegung = false;
        }

        return Kinderpreisstufe_temp;
      }
      catch (Exception ex)
      {
        cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        throw;
      }
    }
  }
}

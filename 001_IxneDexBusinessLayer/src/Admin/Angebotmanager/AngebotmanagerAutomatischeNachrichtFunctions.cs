/*
 * Reads one hotel's automatic offer-manager messages from ANGEBOTMANAGER_AUTOMATISCHENACHRICHT,
 * sorted by BEZEICHNUNG, and maps each row to an AngebotmanagerAutomatischeNachricht. The hotel's
 * text templates are loaded once per call, and that one list is attached to every message so a
 * template can be picked by TextvorlageId. Any error is logged with the hotel id and then
 * rethrown.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    /// <summary>
    /// Liest die automatischen Nachrichten des Angebotmanagers eines Hotels (Tabelle
    /// ANGEBOTMANAGER_AUTOMATISCHENACHRICHT); versendete Nachrichten stehen in
    /// ANGEBOTE_AUTOMATISCHENACHRICHT.
    /// </summary>
    public class AngebotmanagerAutomatischeNachrichtFunctions
    {
        /// <summary>
        /// Holds no state; each call creates its own Functions and SqlFunctions helpers.
        /// </summary>
        public AngebotmanagerAutomatischeNachrichtFunctions()
        { }

        /// <summary>
        /// Gibt die automatischen Nachrichten des Hotels zurück, jede mit den Textvorlagen des
        /// Hotels (List_Textvorlagen), aus denen TextvorlageId gewählt ist
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public List<AngebotmanagerAutomatischeNachricht> Get_AngebotmanagerAutomatischeNachrichtListe(string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                List<AngebotmanagerAutomatischeNachricht> AngebotmanagerAutomatischeNachrichtListe = new List<AngebotmanagerAutomatischeNachricht>();

                // A null hotel id skips both queries and returns the empty list. An empty string
                // is not caught here and still queries.
                if (sHotelId != null)
                {
                    // This list is loaded before the loop and the same instance is assigned to
                    // every message. Changing it through one message changes it for all of them.
                    List<AngebotmanagerTextvorlage> List_Textvorlagen = new AngebotmanagerTextvorlageFunctions().Get_AngebotmanagerTexteListe(sHotelId);

                    // BEZEICHNUNG sets the order of the returned list.
                    DataTable dtTemp = objSqlFunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_AUTOMATISCHENACHRICHT where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by BEZEICHNUNG");
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // The integer columns VERSANDART, ZEITSPANNE and ZEITPUNKT map to the
                        // message's enum types. ZEIT stays a plain number that goes with the
                        // ZEITSPANNE unit.
                        AngebotmanagerAutomatischeNachricht AngebotmanagerAutomatischeNachricht_Temp = new AngebotmanagerAutomatischeNachricht()
                        {
                            Id = (Guid)objFunctions.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID"),
                            sHotelId = objFunctions.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            sBezeichnung = objFunctions.Check_NullValues(dtTemp.Rows[i]["BEZEICHNUNG"], "STRING").ToString(),
                            TextvorlageId = (Guid)objFunctions.Check_NullValues(dtTemp.Rows[i]["TEXTVORLAGE_ID"], "GUID"),
                            enumVersandart = (AngebotmanagerAutomatischeNachricht.EnumVersandart)objFunctions.Check_NullValues(dtTemp.Rows[i]["VERSANDART"], "INT"),
                            iZeit = Convert.ToInt32(objFunctions.Check_NullValues(dtTemp.Rows[i]["ZEIT"], "INT")),
                            enumZeit = (AngebotmanagerAutomatischeNachricht.EnumZeit)objFunctions.Check_NullValues(dtTemp.Rows[i]["ZEITSPANNE"], "INT"),
                            enumZeitpunkt = (AngebotmanagerAutomatischeNachricht.EnumZeitpunkt)objFunctions.Check_NullValues(dtTemp.Rows[i]["ZEITPUNKT"], "INT"),
                            List_Textvorlagen = List_Textvorlagen
                        };

                        AngebotmanagerAutomatischeNachrichtListe.Add(AngebotmanagerAutomatischeNachricht_Temp);
                    }
                }

                // With no matching rows the list is empty, not null.
                return AngebotmanagerAutomatischeNachrichtListe;
            }
            catch (Exception Err)
            {
                // The error is logged under the hotel id that was passed in, which can be null.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Err.Message, Err.StackTrace);
                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
        }
    }
}

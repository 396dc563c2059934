/*
 * Runs SQL text against the database named by the DefaultConnection connection string. It can read
 * query results into a DataTable with DBNull cells replaced, run one statement or an ordered batch
 * of statements, and reserve a number through an identity insert. Each call opens and disposes its
 * own connection, and the instance holds no state between calls. Failures are passed to
 * Write_ProtokollFehler, which appends to a daily text file and falls back to e-mail. The query
 * method, and the single-statement method when asked, retry up to five times when the error text
 * contains "FÜHREN SIE DIE TRANSAKTION ERNEUT AUS" ("run the transaction again"), which the code
 * treats as a deadlock.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using System.Text;
using System.Reflection;
using System.Transactions;

namespace IxneDex.Database
{
    /// <summary>
    /// Has no fields, so one instance can be reused for any number of calls, as SqlSchema does.
    /// </summary>
    public class SqlFunctions
    {
        /// <summary>
        /// Daten aus der Datenbank abrufen
        /// </summary>
        /// <param name="sSql"></param>
        /// <returns></returns>
        public DataTable Get_DataFromDatabase(string sSql)
        {
            // Stays empty when sSql is null or whitespace; the loop then runs five empty passes
            // and this empty table is returned.
            DataTable DataTable_Data = new DataTable();

            // Allows up to five attempts. A successful pass sets i to 99 to leave the loop, and
            // only the deadlock message lets a failed pass continue.
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    // Starts each attempt with a fresh table so no rows from a failed attempt
                    // survive. If all five attempts hit the deadlock message, the method returns
                    // an empty table instead of throwing.
                    DataTable_Data = new DataTable();

                    if (!string.IsNullOrWhiteSpace(sSql))
                    {
                        string sConnectionstring = ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString;

                        using (SqlConnection sqlconn_SqlConnectionCentral = new SqlConnection(sConnectionstring))
                        {
                            sqlconn_SqlConnectionCentral.Open();

                            SqlCommand sqlcomm_Command = new SqlCommand(sSql, sqlconn_SqlConnectionCentral);
                            using (SqlDataReader datareader_Data = sqlcomm_Command.ExecuteReader())
                            {
                                DataTable_Data.Load(datareader_Data);

                                if (DataTable_Data == null)
                                {
                                    DataTable_Data = new DataTable();
                                }
                                else
                                {
                                    // Replaces DBNull row by row so callers can read typed values
                                    // without null checks; see Convert_NullValuesInDataset for
                                    // which column types are affected.
                                    for (int iIndex = 0; iIndex < DataTable_Data.Rows.Count; iIndex++)
                                    {
                                        Convert_NullValuesInDataset(ref DataTable_Data, iIndex);
                                    }
                                }

                                // Ends the for loop after the current pass, because 99 fails the i
                                // < 5 test.
                                i = 99;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Appends the SQL text to the stack trace, so the log shows which statement
                    // failed.
                    Write_ProtokollFehler("", "IxneDex.Database", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace + "\r\n" + sSql);

                    // Any error other than the deadlock message is rethrown after logging. A
                    // deadlock goes straight to the next attempt, with no wait.
                    if (!e.Message.ToUpper().Contains("FÜHREN SIE DIE TRANSAKTION ERNEUT AUS"))
                    {
                        throw;
                    }
                }
            }

            return DataTable_Data;
        }

        /// <summary>
        /// Runs the statements in list order on one connection, reusing one command and swapping
        /// only its text. No transaction is opened here, so when a statement fails, the ones before
        /// it are not rolled back by this method, and the rest of the list is skipped.
        /// </summary>
        public void Save_DataListToDatabase(List<string> List_Sql)
        {
            try
            {
                // A null or empty list opens no connection and does nothing.
                if (List_Sql != null && List_Sql.Count > 0)
                {
                    // Uses the configured DefaultConnection, as the other methods do.
                    string sConnectionstring = @"" + ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString + "";

                    using (SqlConnection sqlconn_SqlConnectionCentral = new SqlConnection(sConnectionstring))
                    {
                        sqlconn_SqlConnectionCentral.Open();

                        using (SqlCommand sqlcomm_Command = new SqlCommand("", sqlconn_SqlConnectionCentral))
                        {
                            for (int iIndex = 0; iIndex < List_Sql.Count; iIndex++)
                            {
                                sqlcomm_Command.CommandText = List_Sql[iIndex];

                                sqlcomm_Command.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.Database", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Daten in der Datenbank speichern
        /// </summary>
        /// <param name="sSql"></param>
        public void Save_DataToDatabase(string sSql, bool bBeiFehlerWiederholen = false)
        {
            // Without bBeiFehlerWiederholen there is exactly one attempt, and every error is
            // rethrown.
            int iAnalysenAnzahl = 1;

            if (bBeiFehlerWiederholen)
            {
                iAnalysenAnzahl = 5;
            }

            // Example with the flag set: attempts 0 and 1 hit the deadlock message, are logged and
            // each wait one second; attempt 2 succeeds and sets i to 99, which ends the loop.
            for (int i = 0; i < iAnalysenAnzahl; i++)
            {
                try
                {
                    // Null or whitespace SQL runs nothing and returns without error.
                    if (!string.IsNullOrWhiteSpace(sSql))
                    {
                        string sConnectionstring = ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString;

                        using (SqlConnection sqlconn_SqlConnectionCentral = new SqlConnection(sConnectionstring))
                        {
                            sqlconn_SqlConnectionCentral.Open();

                            using (SqlCommand sqlcomm_Command = new SqlCommand(sSql, sqlconn_SqlConnectionCentral))
                            {
                                sqlcomm_Command.ExecuteNonQuery();

                                i = 99;
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    Write_ProtokollFehler("", "IxneDex.Database", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace + "\r\n" + sSql);

                    // Retries only when the message matches and the caller asked for retries.
                    // After five failed deadlock attempts the loop ends and the method returns
                    // without throwing.
                    if (e.Message.ToUpper().Contains("FÜHREN SIE DIE TRANSAKTION ERNEUT AUS") & bBeiFehlerWiederholen)
                    {
                        Write_ProtokollFehler("", "IxneDex.Database", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, "Deadlock-Problem (Versuch " + (i + 1).ToString() + " von 5) - es wird 2 Sekunden gewartet und danach das Speichern erneut ausgeführt.", "");

                        // Waits 1000 ms before the next attempt.
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the given GUID, as a string, into RESERVIERUNGSNUMMER and returns the identity
        /// value this insert created on the same connection.
        /// </summary>
        public int Get_NeueReservierungsnnummer(Guid Guid_Temp)
        {
            try
            {
                int iReservierungsnummer = 0;

                // The scope commits when it is disposed at the end of this using block, which is
                // after the identity value has been read.
                using (TransactionScope transscope_Temp = new TransactionScope())
                {
                    string sConnectionstring = ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString;

                    using (SqlConnection sqlconn_SqlConnectionCentral = new SqlConnection(sConnectionstring))
                    {
                        sqlconn_SqlConnectionCentral.Open();

                        using (SqlCommand sqlcomm_RESERVIERUNG = new SqlCommand("insert RESERVIERUNGSNUMMER (RESERVIERUNG_ID) values (@RESERVIERUNG_ID)", sqlconn_SqlConnectionCentral))
                        {
                            sqlcomm_RESERVIERUNG.Parameters.AddWithValue("@RESERVIERUNG_ID", Guid_Temp.ToString());

                            // A timeout of 0 lets the insert wait without limit, for example on a
                            // locked table.
                            sqlcomm_RESERVIERUNG.CommandTimeout = 0;

                            sqlcomm_RESERVIERUNG.ExecuteNonQuery();

                            // Marks the transaction for commit. The actual commit happens on
                            // dispose, so the following select still runs inside it.
                            transscope_Temp.Complete();
                        }

                        // @@IDENTITY returns the last identity value created in this connection's
                        // session. It must therefore run on the same open connection as the
                        // insert.
                        using (SqlCommand sqlcomm_RESERVIERUNG_ID = new SqlCommand("select @@IDENTITY", sqlconn_SqlConnectionCentral))
                        {
                            // Convert.ToInt32 turns the numeric result of the select into an int.
                            iReservierungsnummer = Convert.ToInt32(sqlcomm_RESERVIERUNG_ID.ExecuteScalar());
                        }
                    }
                }

                return iReservierungsnummer;
            }
            catch (Exception e)
            {
                Write_ProtokollFehler("", "IxneDex.Database", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Nullwerte in der Ergebnistabelle anpassen (z.B. Int, String, Datetime)
        /// </summary>
        /// <param name="DataTable_Data"></param>
        /// <param name="iIndexRow"></param>
        public void Convert_NullValuesInDataset(ref DataTable DataTable_Data, int iIndexRow)
        {
            try
            {
                // Works on the single row at iIndexRow. Get_DataFromDatabase calls this once per
                // row.
                int iAnzahlColumns = DataTable_Data.Columns.Count;
                for (int iIndexSpalte = 0; iIndexSpalte <= iAnzahlColumns - 1; iIndexSpalte++)
                {
                    // Clears ReadOnly before assigning, because a Load can mark columns, such as
                    // identity columns, as read-only, and a write to such a column would throw.
                    DataTable_Data.Columns[iIndexSpalte].ReadOnly = false;

                    if (DBNull.Value.Equals(DataTable_Data.Rows[iIndexRow][iIndexSpalte]) == true)
                    {
                        // Compares the upper-cased CLR type name of the column. Types not listed
                        // keep their DBNull.
                        switch (DataTable_Data.Columns[iIndexSpalte].DataType.Name.ToString().ToUpper())
                        {
                            // Boolean
                            case "BIT":
                            case "BOOLEAN":
                                {
                                    DataTable_Data.Rows[iIndexRow][iIndexSpalte] = 0;
                                    break;
                                }
                            // DateTime
                            case "DATETIME":
                                {
                                    // new DateTime() is DateTime.MinValue.
                                    DataTable_Data.Rows[iIndexRow][iIndexSpalte] = new DateTime();
                                    break;
                                }
                            // Decimal
                            case "DECIMAL":
                                {
                                    DataTable_Data.Rows[iIndexRow][iIndexSpalte] = 0m;
                                    break;
                                }
                            // Int32
                            case "INT":
                                {
                                    DataTable_Data.Rows[iIndexRow][iIndexSpalte] = 0;
                                    break;
                                }
                            // String
                            case "NVARCHAR":
                                {
                                    DataTable_Data.Rows[iIndexRow][iIndexSpalte] = "";
                                    break;
                                }
                            // GUID
                            case "UNIQUEIDENTIFIER":
                                {
                                    // Each null GUID cell gets its own new random Guid, so the
                                    // same row loaded twice yields different values.
                                    DataTable_Data.Rows[iIndexRow][iIndexSpalte] = Guid.NewGuid();
                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged but not rethrown, so the caller goes on with this row only
                // partly converted.
                Write_ProtokollFehler("", "IxneDex.Database", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Protokolleintrag schreiben
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sProjekt"></param>
        /// <param name="sKlasse"></param>
        /// <param name="sFunktion"></param>
        /// <param name="sFehler"></param>
        /// <param name="sStacktrace"></param>
        private void Write_ProtokollFehler(string sHotelId, string sProjekt, string sKlasse, string sFunktion, string sFehler, string sStacktrace)
        {
            // Writes to <LogOrdner>\Logs\Fehler\yyyy-MM-dd.txt, for example 2024-03-07.txt, one file per
            // day. Any failure switches to e-mail.
            try
            {
                // A missing LogOrdner setting makes Path.Combine throw, which sends the entry by
                // e-mail instead.
                string sPath = ConfigurationManager.AppSettings["LogOrdner"];

                // Ordner "Logs" prüfen/erstellen
                if (System.IO.Directory.Exists(System.IO.Path.Combine(sPath, "Logs")) == false)
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(sPath, "Logs"));
                    // Grants the running Windows user full control of the new folder.
                    Set_OrdnerSicherheit(System.IO.Path.Combine(sPath, "Logs"));
                }

                // Ordner "Fehler" prüfen/erstellen
                if (!System.IO.Directory.Exists(System.IO.Path.Combine(sPath, "Logs", "Fehler")))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(sPath, "Logs", "Fehler"));
                    Set_OrdnerSicherheit(System.IO.Path.Combine(sPath, "Logs"));
                }

                // Logdatei im Ordner "Fehler" mit dem Tagesdatum als Namen. Sie enthält 
                // alle Fehler eines Tages.
                string sDatei = DateTime.Now.ToString("yyyy-MM-dd") + ".txt";

                // Writes the header line only when the day's file does not yet exist, so each
                // daily file begins with one header.
                if (!System.IO.File.Exists(System.IO.Path.Combine(sPath, "Logs", "Fehler", sDatei)))
                {
                    using (System.IO.StreamWriter sw = System.IO.File.AppendText(System.IO.Path.Combine(sPath, "Logs", "Fehler", sDatei)))
                    {
                        // Negative widths left-align and pad each field, for example "Projekt" to
                        // 30 characters. Longer values are not cut, so columns can shift.
                        sw.WriteLine(string.Format("{0,-10} {1,-11} {2,-30} {3, -30} {4, -30} {5, -30} {6}", "Datum", "Hotel-ID", "Projekt", "Klasse", "Funktion", "Fehler", "Stacktrace"));
                    }
                }

                // Eintrag schreiben
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(System.IO.Path.Combine(sPath, "Logs", "Fehler", sDatei)))
                {
                    sw.WriteLine(string.Format("{0,-10} {1,-11} {2,-30} {3, -30} {4, -30} {5, -30} {6}", DateTime.Now.ToString(), sHotelId, sProjekt, sKlasse, sFunktion, sFehler, sStacktrace));
                }
            }
            catch (Exception)
            {
                // Any logging failure, such as a missing folder setting or no write access, sends
                // the same details by e-mail instead.
                Write_EmailFehler(sKlasse, sFunktion, sFehler, sStacktrace);
            }
        }

        /// <summary>
        /// Zugriff auf einen Order sichern
        /// </summary>
        /// <param name="sPfad"></param>
        /// <returns></returns>
        private void Set_OrdnerSicherheit(string sPfad)
        {
            try
            {
                // The rule is inherited by the folder's direct subfolders and files only, because
                // NoPropagateInherit stops it from passing further down. Errors are swallowed, so
                // the folder may stay without the rule.
                System.IO.DirectoryInfo dirInfo_Directory = new System.IO.DirectoryInfo(sPfad);
                System.Security.AccessControl.DirectorySecurity dirsecurity_Directory = dirInfo_Directory.GetAccessControl();
                System.Security.AccessControl.FileSystemAccessRule accessrule_Directory = new System.Security.AccessControl.FileSystemAccessRule(System.Security.Principal.WindowsIdentity.GetCurrent().User, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.NoPropagateInherit, System.Security.AccessControl.AccessControlType.Allow);
                dirsecurity_Directory.AddAccessRule(accessrule_Directory);
                dirInfo_Directory.SetAccessControl(dirsecurity_Directory);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the error by SMTP through the MailServer app setting on port 25. All exceptions
        /// are swallowed, so an error that can neither be logged nor mailed is lost without notice.
        /// </summary>
        public void Write_EmailFehler(string sKlasse, string sFunktion, string sFehler, string sStacktrace)
        {
            try
            {
                System.Net.Mail.SmtpClient smtpclient_IxneDex = new System.Net.Mail.SmtpClient(ConfigurationManager.AppSettings["MailServer"]);
                smtpclient_IxneDex.Port = 25;

                System.Net.Mail.MailMessage mailmsg_IxneDex;

                mailmsg_IxneDex = new System.Net.Mail.MailMessage()
                {
                    From = new System.Net.Mail.MailAddress("noreply@booking-mailer.example"),
                    Sender = new System.Net.Mail.MailAddress("noreply@booking-mailer.example"),
                    Subject = "Fehler Datenbank",
                    Body = "Klasse: " + sKlasse + "\r\n" +
                            "Funktion: " + sFunktion + "\r\n" +
                            "Fehler: " + sFehler + "\r\n" +
                            "Stacktrace: " + sStacktrace,
                    SubjectEncoding = System.Text.Encoding.UTF8,
                    BodyEncoding = System.Text.Encoding.UTF8
                };

                // Builds the Message-ID from the current time down to tenths of a millisecond, so
                // two mails sent within the same tick get the same ID.
                mailmsg_IxneDex.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-mailer.example"));
                mailmsg_IxneDex.To.Add(new System.Net.Mail.MailAddress("errors@support-desk.example"));

                smtpclient_IxneDex.Send(mailmsg_IxneDex);

            }
            catch (Exception)
            {
            }
        }

    }
}

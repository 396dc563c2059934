using System;
using System.IO;
using System.Data.SqlClient;
using System.Configuration;
using System.Reflection;

namespace IxneDex.Database
{
    /// <summary>
    /// Brings the database schema up to date using embedded scripts V1.sql, V2.sql and so on, one
    /// version after another.
    /// </summary>
    public class SqlSchema
    {
        public void CheckDbVersion()
        {
            try
            {
                // Datenbank Functions-Klasse
                SqlFunctions dbFunctions = new SqlFunctions();

                // Each pass reads the current version again, so every script builds on the version
                // recorded by the one before.
                while (true)
                {
                    // Aktuelle Datenbankversion abrufen
                    int iDbVersion = Get_DbVersion();

                    // Versionsnummer erhöhen um zu prüfen, ob für die nächste Version ein Skript in der assembly enthalten ist
                    iDbVersion = iDbVersion + 1;

                    string sSql = "";
                    // Finds the resource for the next version. For example, stored version 4 looks
                    // for "IxneDex.Database.Skripte.SqlSkript.V5.sql". The first missing number
                    // ends the loop, so version numbers must have no gaps.
                    Stream stmSqlSchema = Assembly.GetExecutingAssembly().GetManifestResourceStream("IxneDex.Database.Skripte.SqlSkript.V" + iDbVersion.ToString() + ".sql");
                    if (stmSqlSchema == null)
                    {
                        break;
                    }

                    // Skript einlesen
                    using (StreamReader reader = new StreamReader(stmSqlSchema))
                    {
                        sSql = reader.ReadToEnd();
                    }

                    // An empty script does not record its version. Get_DbVersion then returns the
                    // same value again and the loop never ends.
                    if (!string.IsNullOrEmpty(sSql))
                    {
                        // Skript ausführen
                        dbFunctions.Save_DataToDatabase(sSql);

                        // Datenbankversion in der Version-Tabelle hinzufügen
                        dbFunctions.Save_DataToDatabase("INSERT DBVERSION(VERSION_NO) values(" + iDbVersion.ToString() + ")");
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns the highest VERSION_NO. On an empty table, a missing table or any other error it
        /// returns 0, so the upgrade starts with V1.
        /// </summary>
        private int Get_DbVersion()
        {
            int iCurrentVersion = 0;

            try
            {
                string sConnectionstring = @"" + ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString + "";

                using (SqlConnection sqlconn_SqlConnectionCentral = new SqlConnection(sConnectionstring))
                {
                    sqlconn_SqlConnectionCentral.Open();

                    using (SqlCommand sqlcomm_Command = new SqlCommand("SELECT TOP 1 VERSION_NO FROM DBVERSION ORDER BY VERSION_NO DESC", sqlconn_SqlConnectionCentral))
                    {
                        // With no rows, ExecuteScalar returns null. The cast then throws and the
                        // catch gives 0.
                        iCurrentVersion = (int)sqlcomm_Command.ExecuteScalar();
                    }
                }
            }
            catch (Exception)
            {
            }

            return iCurrentVersion;
        }
    }
}

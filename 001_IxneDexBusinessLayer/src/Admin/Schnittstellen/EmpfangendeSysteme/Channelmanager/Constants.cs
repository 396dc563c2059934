namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Feste Texte der Schnittstellen-Funktionen: die Datentypen für Functions.Check_NullValues,
    /// der Typ empfangender Systeme (TYP='E') und der Bereich im Fehlerprotokoll
    /// </summary>
    public static class Constants
    {
        public const string sBOOL = "BOOL";
        public const string sSTRING = "STRING";
        public const string sINT = "INT";
        public const string sDOUBLE = "DOUBLE";
        public const string sGUID = "GUID";

        /// <summary>
        /// TYP der empfangenden Systeme in den SCHNITTSTELLE_*-Tabellen
        /// </summary>
        public const string sE = "E";

        public const string sLEERTEXT = "";

        public const string sBusinessLayer_Admin = "IxneDex.BusinessLayer/Admin";
    }
}

using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    /// <summary>
    /// Business Datenbankklasse für AngebotmanagerAutomatischeNachricht.
    /// </summary>
    public class AngebotmanagerAutomatischeNachricht : Bezeichnung
    {
        #region Attribs

        /// <summary>
        /// Enum zur Definition der Versandart
        /// </summary>
        public enum EnumVersandart
        {
            /// <summary>
            /// TextvorlageImChat
            /// </summary>
            [Display(Name = "TextvorlageImChat", ResourceType = typeof(Beschriftung))]
            TextvorlageImChat = 0,

            /// <summary>
            /// EditorPerMail
            /// </summary>
            [Display(Name = "EditorPerMail", ResourceType = typeof(Beschriftung))]
            EditorPerMail = 1,

            /// <summary>
            /// HTML Editor
            /// </summary>
            [Display(Name = "EditorPerMailHtml", ResourceType = typeof(Beschriftung))]
            HtmlEditor = 2,

            /// <summary>
            /// Anderer Name für TextvorlageImChat: die Textvorlage wird als Kommunikation (Chat) zum Angebot gespeichert
            /// </summary>
            Kommunikation = TextvorlageImChat
        };

        /// <summary>
        /// Enum zur Definition der Zeitspanne
        /// </summary>
        public enum EnumZeit
        {
            /// <summary>
            /// Stunden
            /// </summary>
            [Display(Name = "Stunden", ResourceType = typeof(Beschriftung))]
            Stunden = 0,

            /// <summary>
            /// Tage
            /// </summary>
            [Display(Name = "Tage", ResourceType = typeof(Beschriftung))]
            Tage = 1

        };

        /// <summary>
        /// Enum zur Defintion des Zeitpunkts
        /// </summary>
        public enum EnumZeitpunkt
        {
            /// <summary>
            /// VorAnreise
            /// </summary>
            [Display(Name = "VorAnreise", ResourceType = typeof(Beschriftung))]
            VorAnreise = 0,

            /// <summary>
            /// NachAnreise
            /// </summary>
            [Display(Name = "NachAnreise", ResourceType = typeof(Beschriftung))]
            NachAnreise = 1,

            /// <summary>
            /// VorAbreise
            /// </summary>
            [Display(Name = "VorAbreise", ResourceType = typeof(Beschriftung))]
            VorAbreise = 2,

            /// <summary>
            /// NachAbreise
            /// </summary>
            [Display(Name = "NachAbreise", ResourceType = typeof(Beschriftung))]
            NachAbreise = 3,

            /// <summary>
            /// NachBuchung
            /// </summary>
            [Display(Name = "NachBuchung", ResourceType = typeof(Beschriftung))]
            NachBuchung = 4,

            /// <summary>
            /// NachAnfrage
            /// </summary>
            [Display(Name = "NachAnfrage", ResourceType = typeof(Beschriftung))]
            NachAnfrage = 5,

            /// <summary>
            /// NachFreihalten
            /// </summary>
            [Display(Name = "NachFreihalten", ResourceType = typeof(Beschriftung))]
            NachFreihalten = 6
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Der Konstruktor
        /// </summary>
        public AngebotmanagerAutomatischeNachricht()
        {
            // Every new instance starts with an empty, non-null template list, so callers can add
            // to or enumerate List_Textvorlagen right away without checking for null. The setter
            // is public, so a caller can still replace the list or set it to null; this guarantee
            // only holds until that happens. The list is separate from TextvorlageId, which stays
            // at its default value here until it is assigned.
            List_Textvorlagen = new List<AngebotmanagerTextvorlage>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Automatische Nachricht-GUID uniqueidentifier nicht null.
        /// </summary>
        [Key]
        [Display(AutoGenerateField = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// HotelId.
        /// </summary>
        [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
        public string sHotelId { get; set; }

        /// <summary>
        /// Bezeichnung.
        /// </summary>
        [Display(Name = "Bezeichnung", ResourceType = typeof(Beschriftung))]
        [MaxLength(100)]
        public string sBezeichnung { get; set; }

        /// <summary>
        /// Textvorlage = Nachricht bei der Ausspielung des Zeitpunktes.
        /// </summary>
        [Display(Name = "Textvorlage", ResourceType = typeof(Beschriftung))]
        public Guid TextvorlageId { get; set; }

        /// <summary>
        /// Versandart = Ob Nachricht per Mail versandt wird oder im Anfragedoktor per Textvorlage eingesetzt wird.
        /// </summary>
        [Display(Name = "Versandart", ResourceType = typeof(Beschriftung))]
        public EnumVersandart enumVersandart { get; set; }

        /// <summary>
        /// Zeit = Ein Fester Wert.
        /// </summary>
        public int iZeit { get; set; }

        /// <summary>
        /// Zeitspanne gegeben durch eine Aufzählung.
        /// </summary>
        public EnumZeit enumZeit { get; set; }

        /// <summary>
        /// Zeitpunkt = In Relation zum Zeitpunkt der Buchungsanreise, da Vergangenheit betreffend, wird dieser per Service angtestoßen.
        /// </summary>
        public EnumZeitpunkt enumZeitpunkt { get; set; }

        /// <summary>
        /// Eine Liste von AngebotmanagerTextvorlagen.
        /// </summary>
        public List<AngebotmanagerTextvorlage> List_Textvorlagen { get; set; }

        /// <summary>
        /// Beinhaltet den entsprechend html-codierten Text. Wird nur verwendet, wenn als Versandart "HtmlEditor" angegeben ist.
        /// </summary>
        [AllowHtml]
        public string sTextHtml { get; set; }

        #region Texte

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextBulgarisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextDaenisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextDeutsch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextEnglisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextFinnisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextFranzoesisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextGriechisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextIrisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextItalienisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextKroatisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextLettisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextLitauisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextNiederlaendisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextPolnisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextPortugiesisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextRumaenisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextSchwedisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextSlowenisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextSlowakisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextSpanisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextTschechisch { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sTextUngarisch { get; set; }

        /// <summary>
        /// Sprache
        /// </summary>
        public string sSprache { get; set; }

        /// <summary>
        /// Text ohne HTML
        /// </summary>
        public string sText { get; set; }
        #endregion
        #endregion
    }
}

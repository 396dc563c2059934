using System;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    /// <summary>
    /// Kachel des Angebotmanagers (Tabelle ANGEBOTMANAGER_KACHELN): Bild, Link, Bezeichnung und
    /// Beschreibung je Sprache
    /// </summary>
    public class AngebotmanagerKacheln : Beschreibung
    {
        [Key]
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        /// <summary>
        /// Bild als Data-URL (";base64,"), beim Speichern als Datei sDateinameBild abgelegt
        /// </summary>
        public string sBild { get; set; }

        public string sDateinameBild { get; set; }

        public string sLink { get; set; }
    }
}

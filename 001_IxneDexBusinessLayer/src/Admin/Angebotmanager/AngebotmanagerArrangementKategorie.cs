/*
 * Links one category to one arrangement of a hotel through their Guid keys, with an active flag
 * and the category's caption text.
 */
using System;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    public class AngebotmanagerArrangementKategorie
    {
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        public Guid ArrangementId { get; set; }
        public Guid KategorieId { get; set; }
        public bool bAktiv { get; set; }

        public string sKategorieBezeichnung { get; set; }

        public AngebotmanagerArrangementKategorie()
        {

        }
    }
}

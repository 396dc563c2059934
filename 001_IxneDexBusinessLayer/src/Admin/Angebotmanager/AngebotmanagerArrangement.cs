/*
 * Describes one arrangement in the offer manager with its sort position, active flag and the
 * categories linked to it.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    public class AngebotmanagerArrangement
    {
        /// <summary>
        /// Starts with an empty category list so items can be added directly.
        /// </summary>
        public AngebotmanagerArrangement()
        {
            List_Kategorien = new List<AngebotmanagerArrangementKategorie>();
        }

        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        public Guid ArrangementId { get; set; }
        public string sArrangementBezeichnung { get; set; }

        public int iSortierung { get; set; }
        public bool bAktiv { get; set; }
        public List<AngebotmanagerArrangementKategorie> List_Kategorien { get; set; }
    }
}

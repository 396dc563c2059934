/*
 * Describes one category in the offer manager: sort position, active flag and an iVerfuegbarkeit
 * count. Its Verpflegung choice is held three ways: a single VerpflegungId string, a list of id
 * strings and a list of selected HpVpZuschlagDaten items.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    public class AngebotmanagerKategorie
    {
        /// <summary>
        /// Creates both lists empty. VerpflegungId stays null, and nothing here keeps the three
        /// Verpflegung fields in step.
        /// </summary>
        public AngebotmanagerKategorie()
        {
            ListVerpflegungId = new List<string>();
            VerpflegungSelected = new List<HpVpZuschlagDaten>();
        }

        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        public Guid KategorieId { get; set; }
        public string sKategorieBezeichnung { get; set; }

        public int iSortierung { get; set; }
        public bool bAktiv { get; set; }
        public string VerpflegungId { get; set; }
        public List<string> ListVerpflegungId { get; set; }
        public int iVerfuegbarkeit { get; set; }
        public List<HpVpZuschlagDaten> VerpflegungSelected { get; set; }
    }
}

/*
 * Holds the data for one arrangement as a plain model. It carries an id, a hotel reference, active
 * and public flags, occupancy limits, a pricing mode, a lead time, weekday flags, night and
 * extension settings, and three lists of related records. Display attributes take their labels
 * from the Beschriftung resource type, and Range attributes set the bounds that DataAnnotations
 * validation checks. It inherits from Beschreibung and has no logic of its own.
 */
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
 
namespace IxneDex.BusinessLayer.Admin.Arrangements
{
    public class ArrangementDaten: Beschreibung
    {

        /// <summary>
        /// Key marks Id as the primary key. Name is looked up as a resource key on Beschriftung and
        /// is not shown as literal text. AutoGenerateField = false keeps Id out of automatically
        /// generated fields.
        /// </summary>
        [Display(Name = "AngebotId", ResourceType = typeof(Beschriftung), AutoGenerateField = false)]
        [Key]
        public Guid Id { get; set; }

        [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
        public string sHotelId { get; set; }

        public string sIds { get; set; }

        [Display(Name = "ArrangementAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "ArrangementOeffentlich", ResourceType = typeof(Beschriftung))]
        public bool bOffen { get; set; }

        /// <summary>
        /// Has no Display attribute, so it gets no label from Beschriftung.
        /// </summary>
        public int iSortierung { get; set; }

        [Display(Name = "Mappingcode", ResourceType = typeof(Beschriftung))]
        public string sMapping { get; set; }

        /// <summary>
        /// Each of the three occupancy values is checked on its own against 1 to 100 inclusive, so
        /// 0 or 101 fails. An int starts at 0, so a new instance fails validation until all three
        /// are set.
        /// </summary>
        [Range(1, 100)]
        [Display(Name = "BelegungMinArrangement", ResourceType = typeof(Beschriftung))]
        public int iMin { get; set; }

        [Range(1, 100)]
        [Display(Name = "BelegungStdArrangement", ResourceType = typeof(Beschriftung))]
        public int iStd { get; set; }

        [Range(1, 100)]
        [Display(Name = "BelegungMaxArrangement", ResourceType = typeof(Beschriftung))]
        public int iMax { get; set; }

        [Display(Name = "Preisgestaltung", ResourceType = typeof(Beschriftung))]
        public EnumPreisArt enumPreisArt { get; set; }

        [Display(Name = "AngebotVorausbuchungsfrist", ResourceType = typeof(Beschriftung))]
        public int iVorausbuchungsfrist { get; set; }

        /// <summary>
        /// Seven separate flags follow, each labelled by a weekday resource key. Nothing in this
        /// class ties them together.
        /// </summary>
        [Display(Name = "Montag", ResourceType = typeof(Beschriftung))]
        public bool bAnMo { get; set; }

        [Display(Name = "Dienstag", ResourceType = typeof(Beschriftung))]
        public bool bAnDi { get; set; }

        [Display(Name = "Mittwoch", ResourceType = typeof(Beschriftung))]
        public bool bAnMi { get; set; }

        [Display(Name = "Donnerstag", ResourceType = typeof(Beschriftung))]
        public bool bAnDo { get; set; }

        [Display(Name = "Freitag", ResourceType = typeof(Beschriftung))]
        public bool bAnFr { get; set; }

        [Display(Name = "Samstag", ResourceType = typeof(Beschriftung))]
        public bool bAnSa { get; set; }

        [Display(Name = "Sonntag", ResourceType = typeof(Beschriftung))]
        public bool bAnSo { get; set; }

        [Display(Name= "AnzahlEnthalteneUebernachtungen", ResourceType = typeof(Beschriftung))]
        public int iAnzNaechte { get; set; }

        [Display(Name = "AufenthaltVerlaengerbar", ResourceType = typeof(Beschriftung))]
        public bool bVerlaengerbar { get; set; }

        public int iAnzVerlaengerung { get; set; }

        [Display(Name = "KeineKinder", ResourceType = typeof(Beschriftung))]
        public bool bOhneKinder { get; set; }

        [Display(Name = "AngebotHotDeal", ResourceType = typeof(Beschriftung))]
        public bool bHotDeal { get; set; }

        [Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(Beschriftung))]
        public bool bDurchgehendGueltig { get; set; }

        /// <summary>
        /// None of the three lists has an initializer, so each stays null until it is assigned.
        /// </summary>
        [Display(Name = "Extraleistungen", ResourceType = typeof(Beschriftung))]
        public List<Extraleistungen> L_E { get; set; }
        [Display(Name = "AngebotKalender", ResourceType = typeof(Beschriftung))]
        public List<Zulassen> L_Z { get; set; }
        [Display(Name = "Bilder", ResourceType = typeof(Beschriftung))]
        public List<Bild> L_B { get; set; }

        #region Enumerationen

         /// <summary>
         /// The values are set explicitly, so a stored int keeps its meaning if the members are
         /// reordered. An unset enumPreisArt defaults to 0, which is ProPerson.
         /// </summary>
         public enum EnumPreisArt : int
            {
                [Display(Name = "PreisProPerson", ResourceType = typeof(Beschriftung))] 
                ProPerson = 0,
                [Display(Name = "PreisProZimmer", ResourceType = typeof(Beschriftung))]
                ProZimmer = 1
            }

        #endregion Enumerationen


    }

}

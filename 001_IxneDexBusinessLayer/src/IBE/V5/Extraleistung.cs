/*
 * Data carrier for one bookable extra service: its id and group id, texts and mapping code,
 * whether booking is mandatory, maximum and chosen quantity, total and unit price, a per-item
 * price string, the pricing mode, a comment and images.
 */
namespace IxneDex.BusinessLayer.IBE.V5
{
    using System;
    using System.Collections.Generic;

    public class Extraleistung
    {
        #region Properties
        public System.Guid Id { get; set; }

        public System.Guid GruppeId { get; set; }
        
        public string sBezeichnung { get; set; }

        public string sBeschreibung { get; set; }

        public string sMapping { get; set; }
            
        public bool bBuchungPflicht { get; set; }

        public int iMengeMax { get; set; }
        
        public int iMenge { get; set; }

        public double dPreis { get; set; }

        public double dEinzelpreis { get; set; }
        
        public string sEinzelpreise { get; set; }

        public IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung enumPreisgestaltung { get; set; }
      
        public string sKommentar { get; set; }
        
        public List<Bild> List_Bilder { get; set; }

        #endregion
    }
}

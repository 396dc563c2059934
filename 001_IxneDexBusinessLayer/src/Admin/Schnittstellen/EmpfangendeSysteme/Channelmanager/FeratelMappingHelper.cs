/*
 * Groups name and code pairs for Feratel in four lists, for categories, rates, services and meals,
 * each entry pairing a mapping code with a display name.
 */
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    public class FeratelMappings
    {
        /// <summary>
        /// Creates all four lists empty so callers can add to them at once; the setters can still
        /// replace them, null included.
        /// </summary>
        public FeratelMappings()
        {
            List_Kategorien = new List<FeratelMappingsElement>();
            List_Raten = new List<FeratelMappingsElement>();
            List_Leistungen = new List<FeratelMappingsElement>();
            List_Verpflegung = new List<FeratelMappingsElement>();
        }

        public List<FeratelMappingsElement> List_Kategorien { get; set; }

        public List<FeratelMappingsElement> List_Raten { get; set; }

        public List<FeratelMappingsElement> List_Leistungen { get; set; }

        public List<FeratelMappingsElement> List_Verpflegung { get; set; }
    }

    public class FeratelMappingsElement
    {
        public string sMapping { get; set; }

        public string sName { get; set; }
    }
}

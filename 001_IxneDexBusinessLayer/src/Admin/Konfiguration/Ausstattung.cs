/*
 * One hotel amenity flag: column name, label, group number used for sorting, icon file name and
 * active state.
 */
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    public class Ausstattung
    {
        public string sSpalte { get; set; }
        public string sBez { get; set; }
        public int iBereich { get; set; }
        public string sName { get; set; }
        /// <summary>
        /// A single space as display name shows the checkbox without a visible caption in generated
        /// views.
        /// </summary>
        [Display(Name = " ")]
        public bool bAktiv { get; set; }
    }
}

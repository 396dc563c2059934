/*
 * Lists ten font families. The layout code stores a member's integer value in SCHRIFTART, so
 * reordering or inserting members changes the font that saved layouts get.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// Enum für Schriftart
    /// </summary>
    public enum EnumSchriftart
    {
        Arial,
        [Display (Name = "Book Antiqua")]
        BookAntiqua,
        Calibri,
        Cambria,
        Courier,
        Georgia,
        Helvetica,
        Tahoma,
        [Display (Name = "Times New Roman")]
        TimesNewRoman,
        Verdana
    }
}

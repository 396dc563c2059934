/*
 * Defines four icon colors. Each label is read by DisplayAttribute from the Beschriftung resource
 * property named through nameof, so renaming that resource entry breaks the build rather than
 * silently losing the label.
 */
using System;
using System.ComponentModel.DataAnnotations;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// Enum für Farben der Icons
    /// </summary>
    public enum EnumFarbeIcons
    {
        [Display (Name = nameof (Beschriftung.Blau), ResourceType = typeof (Beschriftung))]
        blau,
        [Display (Name = nameof (Beschriftung.Grau), ResourceType = typeof (Beschriftung))]
        grau,
        [Display (Name = nameof (Beschriftung.Schwarz), ResourceType = typeof (Beschriftung))]
        schwarz,
        [Display (Name = nameof (Beschriftung.Weiss), ResourceType = typeof (Beschriftung))]
        weiss
    }
}

/*
 * Lists the two editor kinds for free text, plain text and HTML. DisplayAttribute looks up each
 * label on the Beschriftung resource class under the property that nameof names.
 */
using System;
using System.ComponentModel.DataAnnotations;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    /// <summary>
    /// Enum für Art des Editors für Freitext
    /// </summary>
    public enum EnumEditor
    {
        [Display (Name = nameof (Beschriftung.EditorArtText), ResourceType = typeof (Beschriftung))]
        TextEditor,
        [Display (Name = nameof (Beschriftung.EditorArtHtml), ResourceType = typeof (Beschriftung))]
        HtmlEditor
    }
}

/*
 * Holds the layout settings of the offer manager for one hotel: a key, the hotel id, a font
 * choice, and a set of background and font colors. Most of the colors are hex strings, and each
 * property gets its default from its initializer. No method is shown, so the values stay at those
 * defaults until code that creates or binds an instance overwrites them. Each Display attribute
 * looks up its label by name in the Beschriftung resources, so a renamed resource key must be
 * renamed here as well.
 */
using IxneDex.Database;

using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using System.Xml.Serialization;
using IxneDex.Translation.Admin;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    public class AngebotmanagerLayout
    {
        #region Properties

        [Display(AutoGenerateField = false), Key]
        public Guid Id { get; set; }

        [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
        public string sHotelId { get; set; }

        /// <summary>
        /// A fresh instance starts with Helvetica; the other values of EnumSchriftart are defined
        /// elsewhere.
        /// </summary>
        [Display(Name = "Schriftart", ResourceType = typeof(Beschriftung))]
        public EnumSchriftart enumSchriftart { get; set; } = EnumSchriftart.Helvetica;

        /// <summary>
        /// The dark and bright backgrounds each come with a paired hover color, which the defaults
        /// set to a different shade of the base color.
        /// </summary>
        [Display(Name = "AngebotmanagerBackgroundColorDark", ResourceType = typeof(Beschriftung))]
        public string sBackgroundColorDark { get; set; } = "#00305e";

        [Display(Name = "AngebotmanagerBackgroundColorDarkHover", ResourceType = typeof(Beschriftung))]
        public string sBackgroundColorDarkHover { get; set; } = "#2d5275";

        [Display(Name = "AngebotmanagerBackgroundColorBright", ResourceType = typeof(Beschriftung))]
        public string sBackgroundColorBright { get; set; } = "#f6f6f6";

        [Display(Name = "AngebotmanagerBackgroundColorBrightHover", ResourceType = typeof(Beschriftung))]
        public string sBackgroundColorBrightHover { get; set; } = "#d6d6d6";

        [Display(Name = "AngebotmanagerBackgroundColorRoom", ResourceType = typeof(Beschriftung))]
        public string sBackgroundColorRoom { get; set; } = "a6a6a6";

        [Display(Name = "AngebotmanagerBackgroundColorMenu", ResourceType = typeof(Beschriftung))]
        public string sBackgroundColorMenu { get; set; } = "#495057";

        [Display(Name = "AngebotmanagerFontColorDark", ResourceType = typeof(Beschriftung))]
        public string sFontColorDark { get; set; } = "#495057";

        [Display(Name = "AngebotmanagerFontColorBright", ResourceType = typeof(Beschriftung))]
        public string sFontColorBright { get; set; } = "#ffffff";

        [Display(Name = "AngebotmanagerFontColorGray", ResourceType = typeof(Beschriftung))]
        public string sFontColorGray { get; set; } = "#a6a6a6";

        [Display(Name = "AngebotmanagerFontColorBlue", ResourceType = typeof(Beschriftung))]
        public string sFontColorBlue { get; set; } = "#00305e";

        [Display(Name = "AngebotmanagerFontColorRoom", ResourceType = typeof(Beschriftung))]
        public string sFontColorRoom { get; set; } = "#ffffff";

        [Display(Name = "AngebotmanagerFontColorMenu", ResourceType = typeof(Beschriftung))]
        public string sFontColorMenu { get; set; } = "#ffffff";

        /// <summary>
        /// The four request-mask properties below set the font and background of the request mask
        /// itself and of its button; by default the button takes the dark background above with
        /// white text.
        /// </summary>
        [Display(Name = "AngebotmanagerFontColorRequestMask", ResourceType = typeof(Beschriftung))]
        public string sFontColorRequestMask { get; set; } = "#495057";

        [Display(Name = "AngebotmanagerBackgroundColorRequestMask", ResourceType = typeof(Beschriftung))]
        public string sBackgroundColorRequestMask { get; set; } = "#ffffff";

        [Display(Name = "AngebotmanagerFontColorButtonRequestMask", ResourceType = typeof(Beschriftung))]
        public string sFontColorButtonRequestMask { get; set; } = "#ffffff";

        [Display(Name = "AngebotmanagerBackgroundColorButtonRequestMask", ResourceType = typeof(Beschriftung))]
        public string sBackgroundColorButtonRequestMask { get; set; } = "#00305e";

        #endregion
    }
}

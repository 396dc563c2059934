/*
 * Holds one set of style settings tied to a hotel identifier: font, font sizes, text, background
 * and border colors, and icon colors. Each setting shown to users carries a Display attribute
 * whose label comes from the Beschriftung resources, and is followed by a property of the same
 * type with the suffix Alt that has no such attribute. The class declares no methods and no
 * validation.
 */
using IxneDex.Translation.Admin;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// Every property is a plain auto-implemented get/set, so colors accept any string and enum
    /// properties accept any value their type can hold.
    /// </summary>
    public class Style
    {
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        /// <summary>
        /// With ResourceType set, Name is the name of a public static string property on
        /// Beschriftung; if that property is missing, asking for the label throws instead of
        /// showing the key text.
        /// </summary>
        [Display(Name = "Schriftart", ResourceType = typeof(Beschriftung))]
        public EnumSchriftart enumSchriftart { get; set; }
        /// <summary>
        /// Without a Display attribute, MVC label helpers show the raw property name for each Alt
        /// property.
        /// </summary>
        public EnumSchriftart enumSchriftartAlt { get; set; }

        [Display(Name = "Schriftfarbe", ResourceType = typeof(Beschriftung))]
        public string sFarbe { get; set; }
        public string sFarbeAlt { get; set; }

        [Display(Name = "Hintergrundfarbe", ResourceType = typeof(Beschriftung))]
        public string sHintergrundfarbe { get; set; }
        public string sHintergrundfarbeAlt { get; set; }

        [Display(Name = "Schriftgroesse", ResourceType = typeof(Beschriftung))]
        public EnumSchriftgroesse enumSchriftgroesse { get; set; }
        public EnumSchriftgroesse enumSchriftgroesseAlt { get; set; }
        
        /// <summary>
        /// The resource key, not the property name, decides the label users see. For example,
        /// sFarbeBlau is labelled through SchriftfarbeUeberschrift, so renaming one leaves the
        /// other unchanged.
        /// </summary>
        [Display(Name = "SchriftfarbeUeberschrift", ResourceType = typeof(Beschriftung))]
        public string sFarbeBlau { get; set; }
        public string sFarbeBlauAlt { get; set; }

        [Display(Name = "SchriftfarbeFehler", ResourceType = typeof(Beschriftung))]
        public string sFarbeRot { get; set; }
        public string sFarbeRotAlt { get; set; }

        [Display(Name = "SchriftfarbeErfolg", ResourceType = typeof(Beschriftung))]
        public string sFarbeGruen { get; set; }
        public string sFarbeGruenAlt { get; set; }

        [Display(Name = "SchriftfarbeButtonAktiv", ResourceType = typeof(Beschriftung))]
        public string sFarbeWeiss { get; set; }
        public string sFarbeWeissAlt { get; set; }

        [Display(Name = "HintergrundfarbeButtonAktiv", ResourceType = typeof(Beschriftung))]
        public string sHintergrundfarbeBlau { get; set; }
        public string sHintergrundfarbeBlauAlt { get; set; }

        [Display(Name = "HintergrundfarbePositionAktiv", ResourceType = typeof(Beschriftung))]
        public string sHintergrundfarbeWeiss { get; set; }
        public string sHintergrundfarbeWeissAlt { get; set; }

        [Display(Name = "HintergrundfarbeButtonInaktiv", ResourceType = typeof(Beschriftung))]
        public string sHintergrundfarbeGrau2 { get; set; }
        public string sHintergrundfarbeGrau2Alt { get; set; }

        [Display(Name = "HintergrundfarbeAbsageMonat", ResourceType = typeof(Beschriftung))]
        public string sHintergrundfarbeGrau3 { get; set; }
        public string sHintergrundfarbeGrau3Alt { get; set; }

        [Display(Name = "HintergrundfarbeAbsage", ResourceType = typeof(Beschriftung))]
        public string sHintergrundfarbeRot { get; set; }
        public string sHintergrundfarbeRotAlt { get; set; }

        /// <summary>
        /// The numbered sizes 2 to 6 share the EnumSchriftgroesse type with enumSchriftgroesse, and
        /// only their resource keys tell them apart. For example, 2 uses SchriftgroesseLegende and
        /// 6 uses SchriftgroesseUeberschrift.
        /// </summary>
        [Display(Name = "SchriftgroesseLegende", ResourceType = typeof(Beschriftung))]
        public EnumSchriftgroesse enumSchriftgroesse2 { get; set; }
        public EnumSchriftgroesse enumSchriftgroesse2Alt { get; set; }

        [Display(Name = "SchriftgroesseHinweis", ResourceType = typeof(Beschriftung))]
        public EnumSchriftgroesse enumSchriftgroesse3 { get; set; }
        public EnumSchriftgroesse enumSchriftgroesse3Alt { get; set; }

        [Display(Name = "SchriftgroesseText", ResourceType = typeof(Beschriftung))]
        public EnumSchriftgroesse enumSchriftgroesse4 { get; set; }
        public EnumSchriftgroesse enumSchriftgroesse4Alt { get; set; }

        [Display(Name = "SchriftgroesseAbsage", ResourceType = typeof(Beschriftung))]
        public EnumSchriftgroesse enumSchriftgroesse5 { get; set; }
        public EnumSchriftgroesse enumSchriftgroesse5Alt { get; set; }

        [Display(Name = "SchriftgroesseUeberschrift", ResourceType = typeof(Beschriftung))]
        public EnumSchriftgroesse enumSchriftgroesse6 { get; set; }
        public EnumSchriftgroesse enumSchriftgroesse6Alt { get; set; }

        /// <summary>
        /// Border colors are free strings like the other colors, unlike the icon settings below,
        /// which are limited to an enum.
        /// </summary>
        [Display(Name = "RahmenEingabe", ResourceType = typeof(Beschriftung))]
        public string sRahmenGrau1 { get; set; }
        public string sRahmenGrau1Alt { get; set; }

        [Display(Name = "RahmenZusatzleistungen", ResourceType = typeof(Beschriftung))]
        public string sRahmenGrau2 { get; set; }
        public string sRahmenGrau2Alt { get; set; }

        /// <summary>
        /// An icon setting that is never assigned keeps the zero value of EnumFarbeIcons.
        /// </summary>
        [Display(Name = "Icons", ResourceType = typeof(Beschriftung))]
        public EnumFarbeIcons enumFarbeIcons1 { get; set; }
        public EnumFarbeIcons enumFarbeIcons1Alt { get; set; }

        [Display(Name = "IconsAktiv", ResourceType = typeof(Beschriftung))]
        public EnumFarbeIcons enumFarbeIcons2 { get; set; }
        public EnumFarbeIcons enumFarbeIcons2Alt { get; set; }

    }
}

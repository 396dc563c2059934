/*
 * Holds the offer manager configuration for one hotel as a plain model. It covers scalar settings,
 * a visible and required flag pair for each guest form field, weekday blackout windows, and the
 * category and arrangement lists, each of which nests its own items. Display attributes point
 * labels at resource keys in Beschriftung, so views can show localized captions, and the two
 * nested enums carry captions the same way. The constructor creates only the category and
 * arrangement lists. List_Verpflegung is left null and kept out of XML serialization.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    public class Angebotmanager
    {
        /// <summary>
        /// Creates empty category and arrangement lists so callers can Add without a null check.
        /// </summary>
        public Angebotmanager()
        {
            List_Kategorien = new List<AngebotmanagerKategorie>();
            List_Arrangements = new List<AngebotmanagerArrangement>();
        }

        /// <summary>
        /// Key marks Id as the identifier for data annotation consumers, and AutoGenerateField =
        /// false keeps it out of generated editor fields.
        /// </summary>
        [Display(AutoGenerateField = false)]
        [Key]
        public Guid Id { get; set; }

        [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
        public string sHotelId { get; set; }

        [Display(Name = "AngebotmanagerAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// DirektAnzeigen has the value 0, so a new instance starts with that choice.
        /// </summary>
        [Display(Name = "AngebotmanagerAnzeigen", ResourceType = typeof(Beschriftung))]
        public EnumAnzeige enumAnzeige { get; set; }

        [Display(Name = "AngebotmanagerAngeboteGueltigkeit", ResourceType = typeof(Beschriftung))]
        public int iAngebotGueltigAnzahlTage { get; set; }

        [Display(Name = "AngebotmanagerAngeboteFreihalten", ResourceType = typeof(Beschriftung))]
        public bool bAngeboteFreihalten { get; set; }

        /// <summary>
        /// The class does not tie this day count to bAngeboteFreihalten, so the count keeps its
        /// value even when the flag is false, and zero or negative values pass unchecked.
        /// </summary>
        [Display(Name = "AngebotmanagerAngeboteFreihaltenTage", ResourceType = typeof(Beschriftung))]
        public int iAngeboteFreihaltenZeitraum { get; set; }

        /// <summary>
        /// Both display counts default to 3 through property initializers. An XmlSerializer round
        /// trip that lacks these elements therefore keeps 3.
        /// </summary>
        [Display(Name = "AngebotmanagerAnzahlAngeboteAnzeige", ResourceType = typeof(Beschriftung))]
        public int iAnzahlAngeboteAnzeige { get; set; } = 3;

        [Display(Name = "AngebotmanagerAnzahlAngeboteArrangementAnzeige", ResourceType = typeof(Beschriftung))]
        public int iAnzahlAngeboteArrangementAnzeige { get; set; } = 3;

        [Display(Name = "AngebotmanagerEmailVerzoegerung", ResourceType = typeof(Beschriftung))]
        public int iEmailVerzoegerung { get; set; }

        [Display(Name = "Passwort", ResourceType = typeof(Beschriftung))]
        public string sPasswort { get; set; }

        /// <summary>
        /// KeineAngeboteSenden is 0, so it is the starting value of a new instance.
        /// </summary>
        [Display(Name = "AngebotmanagerAktionBeiBemerkung", ResourceType = typeof(Beschriftung))]
        public EnumAktionBeiBemerkung enumAktionBeiBemerkung { get; set; }

        [Display(Name = "AngebotmanagerAngebotAutomatischAuswaehlen", ResourceType = typeof(Beschriftung))]
        public bool bAngebotAutomatischAuswaehlen { get; set; }

        [Display(Name = "AngebotmanagerKarteAnzeigen", ResourceType = typeof(Beschriftung))]
        public bool bKarteAnzeigen { get; set; }
        [Display(Name = "AngebotmanagerWetterAnzeigen", ResourceType = typeof(Beschriftung))]
        public bool bWetterAnzeigen { get; set; }

        /// <summary>
        /// AllowHtml lets MVC model binding accept markup in this property without request
        /// validation rejecting the post.
        /// </summary>
        [AllowHtml]
        [Display(Name = "AngebotmanagerWetterHtml", ResourceType = typeof(Beschriftung))]
        public string sWetterHtml { get; set; }


        /// <summary>
        /// From here on, each guest form field has a pair of flags: the first is captioned by the
        /// Sichtbar resource key and the second by Pflichtfeld. All default to false, and nothing
        /// here enforces a relation between the two flags of a pair.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bAnredeSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bAnredePF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bTitelSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bTitelPF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bVornameSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bVornamePF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bNachnameSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bNachnamePF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bFirmaSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bFirmaPF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bStrasseSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bStrassePF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bPlzSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bPlzPF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bOrtSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bOrtPF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bLandSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bLandPF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bTelefonSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bTelefonPF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bFaxSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bFaxPF { get; set; }


        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bEmailSB { get; set; }

        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bEmailPF { get; set; }

        /// <summary>
        /// There is one flag per weekday, and none has a Display attribute, so no resource caption
        /// is attached to them.
        /// </summary>
        public bool bBlackoutMontag { get; set; }
        public bool bBlackoutDienstag { get; set; }
        public bool bBlackoutMittwoch { get; set; }
        public bool bBlackoutDonnerstag { get; set; }
        public bool bBlackoutFreitag { get; set; }
        public bool bBlackoutSamstag { get; set; }
        public bool bBlackoutSonntag { get; set; }

        /// <summary>
        /// Each weekday has a Von and a Bis string. They are plain text with no parsing or format
        /// check in this class, and they stay null until set.
        /// </summary>
        public string sBlackoutMontagVon { get; set; }
        public string sBlackoutMontagBis { get; set; }

        public string sBlackoutDienstagVon { get; set; }
        public string sBlackoutDienstagBis { get; set; }

        public string sBlackoutMittwochVon { get; set; }
        public string sBlackoutMittwochBis { get; set; }

        public string sBlackoutDonnerstagVon { get; set; }
        public string sBlackoutDonnerstagBis { get; set; }

        public string sBlackoutFreitagVon { get; set; }
        public string sBlackoutFreitagBis { get; set; }

        public string sBlackoutSamstagVon { get; set; }
        public string sBlackoutSamstagBis { get; set; }

        public string sBlackoutSonntagVon { get; set; }
        public string sBlackoutSonntagBis { get; set; }

        /// <summary>
        /// Both lists take part in serialization, unlike List_Verpflegung below.
        /// </summary>
        public List<AngebotmanagerKategorie> List_Kategorien { get; set; }
        public List<AngebotmanagerArrangement> List_Arrangements { get; set; }

        /// <summary>
        /// XmlIgnore keeps this list out of XmlSerializer output and input. Because the constructor
        /// does not create it, it is null after an XML round trip.
        /// </summary>
        [XmlIgnore]
        public List<HpVpZuschlagDaten> List_Verpflegung { get; set; }

        /// <summary>
        /// The explicit values 0 and 1 fix the stored number of each choice, so reordering the
        /// members would not change them.
        /// </summary>
        public enum EnumAnzeige
        {
            [Display(Name = "DirektAnzeigen", ResourceType = typeof(Beschriftung))]
            DirektAnzeigen = 0,
            [Display(Name = "PerMailSenden", ResourceType = typeof(Beschriftung))]
            PerMailSenden = 1,
        }

        public enum EnumAktionBeiBemerkung
        {
            [Display(Name = "KeineAngeboteSenden", ResourceType = typeof(Beschriftung))]
            KeineAngeboteSenden = 0,
            [Display(Name = "AngeboteTrotzdemSenden", ResourceType = typeof(Beschriftung))]
            AngeboteTrotzdemSenden = 1
        }
    }
}

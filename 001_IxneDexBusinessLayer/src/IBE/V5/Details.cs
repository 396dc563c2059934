/*
 * Plain data carriers for the booking engine: amenities, images, meal, gift and wish options with
 * mapping codes and active flags, guests, and month and day calendar entries with availability,
 * stay limits, price and weather fields. Only Gast has logic: a birth date held as a
 * German-formatted string and also offered as a nullable DateTime.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public class Ausstattung
    {
        public string sBez { get; set; }
        public string sName { get; set; }
    }

    public class Bild
    {
        public string sPfad { get; set; }
    }

    public class Verpflegung
    {
        public System.Guid Id { get; set; }
        public string sBezeichnung { get; set; }
        public string sMapping { get; set; }
        public bool bBuchungPflicht { get; set; }
        public bool bAktiv { get; set; }
        public double dPreis { get; set; }
        public string sEinzelpreise { get; set; }
        public IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp enumZuschlagTyp { get; set; }
    }

    public class Geschenk
    {
        public System.Guid Id { get; set; }
        public string sBezeichnung { get; set; }
        public string sMapping { get; set; }
        public bool bAktiv { get; set; }
    }

    public class Wunsch
    {
        public System.Guid Id { get; set; }
        public string sBezeichnung { get; set; }
        public string sMapping { get; set; }
        public bool bAktiv { get; set; }
    }

    public class Gast
    {
        public string sVorname { get; set; }
        public string sNachname { get; set; }
        public string sEmail { get; set; }
        public string sGeburtsdatum { get; set; }

        /// <summary>
        /// Wraps sGeburtsdatum so the string stays the stored form; reading parses it and writing
        /// reformats it, so both sides use the same day.month.year layout.
        /// </summary>
        public DateTime? Geburtsdatum
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(sGeburtsdatum))
                {
                    // Null or whitespace gives null; any other text is parsed with de-DE rules and
                    // throws a FormatException if it is not a valid date, for example
                    // "31.02.1990".
                    return Convert.ToDateTime(sGeburtsdatum, new CultureInfo("de-DE"));
                }
                return null;
            }
            set
            {
                // The dots in the format are literal, so day 5, month 3, year 1990 becomes
                // "05.03.1990" in any current culture; assigning null clears the string.
                sGeburtsdatum = value.HasValue ? value.Value.ToString("dd.MM.yyyy") : null;
            }
        }

        public int iNummer { get; set; }
        /// <summary>
        /// Defaults to KeineAngabe, so a guest built without a salutation still has a defined enum
        /// value.
        /// </summary>
        public IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede enumAnrede { get; set; } = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe;
    }

    public class Monat
    {
        public int iMonat { get; set; }
        public int iJahr { get; set; }
        public System.Collections.Generic.List<Tag> List_Tage { get; set; }
    }

    public class Tag
    {
        public int iTag { get; set; }
        public bool bVerfuegbar { get; set; }
        public bool bVerfuegbarFuerAbreise { get; set; }
        public bool bNurArrangements { get; set; }
        public bool bAnreiseGesperrt { get; set; }
        public bool bAbreiseGesperrt { get; set; }
        public int iMindestaufenthalt { get; set; }
        public int iMaximalaufenthalt { get; set; }
        public double dPreis { get; set; }
        public string sTemperatur { get; set; }
        public string sWetterIcon { get; set; }
    }
}

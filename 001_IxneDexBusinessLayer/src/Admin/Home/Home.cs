using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;

namespace IxneDex.BusinessLayer.Admin.Home
{
    /// <summary>
    /// Datenbehälter der Startseite (Dashboard) des Admins: Zahlen des aktuellen Monats, Gesamtzahlen
    /// je System aus der Tabelle STATISTIK, Umsätze je Monat und die Schnellzugriffe.
    /// </summary>
    public class Home
    {
        [Key]
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        public string sHotelname { get; set; }

        public EnumWaehrung enumWaehrung { get; set; }

        /// <summary>
        /// Anzahl Buchungen, Nächte und Umsatz des aktuellen Monats
        /// </summary>
        public double dAnzahl { get; set; }

        public double dNaechte { get; set; }

        public double dUmsatz { get; set; }
        #region Gesamt je System (STATISTIK ANZAHL_GESAMT, NAECHTE_GESAMT, UMSATZ_GESAMT)
        public double dAnzahlIxneDex { get; set; }
        public double dNaechteIxneDex { get; set; }
        public double dUmsatzIxneDex { get; set; }

        public double dAnzahlBooking { get; set; }
        public double dNaechteBooking { get; set; }
        public double dUmsatzBooking { get; set; }

        public double dAnzahlExpedia { get; set; }
        public double dNaechteExpedia { get; set; }
        public double dUmsatzExpedia { get; set; }

        public double dAnzahlHrs { get; set; }
        public double dNaechteHrs { get; set; }
        public double dUmsatzHrs { get; set; }

        public double dAnzahlGoogle { get; set; }
        public double dNaechteGoogle { get; set; }
        public double dUmsatzGoogle { get; set; }

        public double dAnzahlLanlavik { get; set; }
        public double dNaechteLanlavik { get; set; }
        public double dUmsatzLanlavik { get; set; }

        public double dAnzahlSeekda { get; set; }
        public double dNaechteSeekda { get; set; }
        public double dUmsatzSeekda { get; set; }

        public double dAnzahlTravelseller { get; set; }
        public double dNaechteTravelseller { get; set; }
        public double dUmsatzTravelseller { get; set; }

        public double dAnzahlKurzurlaub { get; set; }
        public double dNaechteKurzurlaub { get; set; }
        public double dUmsatzKurzurlaub { get; set; }

        public double dAnzahlKurzmalweg { get; set; }
        public double dNaechteKurzmalweg { get; set; }
        public double dUmsatzKurzmalweg { get; set; }

        public double dAnzahlFeratel { get; set; }
        public double dNaechteFeratel { get; set; }
        public double dUmsatzFeratel { get; set; }

        public double dAnzahlTomas { get; set; }
        public double dNaechteTomas { get; set; }
        public double dUmsatzTomas { get; set; }

        #endregion

        public List<Schnellzugriff> ListSchnellzugriff { get; set; }

        public List<UmsatzIxneDex> ListUmsatzIxneDex { get; set; }

        public List<UmsatzPortale> ListUmsatzPortale { get; set; }
    }

    /// <summary>
    /// Eintrag der Tabelle SCHNELLZUGRIFF: Link auf eine zuletzt bearbeitete Seite
    /// </summary>
    public class Schnellzugriff
    {
        public string sController { get; set; }

        public string sAction { get; set; }

        public string sRouteId { get; set; }

        public string sParameter { get; set; }

        public string sBezeichnungDeutsch { get; set; }

        public string sBezeichnungEnglisch { get; set; }
    }

    /// <summary>
    /// Umsätze des eigenen Systems (ixnedex und Angebotmanager) in einem Monat des laufenden Jahres
    /// </summary>
    public class UmsatzIxneDex
    {
        /// <summary>
        /// Anzeigename des Monats
        /// </summary>
        public string sMonat { get; set; }

        /// <summary>
        /// Spaltenname des Monats in STATISTIK, z.B. JANUAR
        /// </summary>
        public string sMonatDatenbank { get; set; }

        public double dUmsatzGesamt { get; set; }

        public double dUmsatzBuchung { get; set; }

        public double dUmsatzArrangement { get; set; }

        public double dUmsatzStorno { get; set; }
    }

    /// <summary>
    /// Umsätze je System in einem Monat des laufenden Jahres
    /// </summary>
    public class UmsatzPortale
    {
        /// <summary>
        /// Anzeigename des Monats
        /// </summary>
        public string sMonat { get; set; }

        /// <summary>
        /// Spaltenname des Monats in STATISTIK, z.B. JANUAR
        /// </summary>
        public string sMonatDatenbank { get; set; }

        public double dUmsatzIxneDex { get; set; }

        public double dUmsatzBooking { get; set; }

        public double dUmsatzExpedia { get; set; }

        public double dUmsatzHrs { get; set; }

        public double dUmsatzGoogle { get; set; }

        public double dUmsatzLanlavik { get; set; }

        public double dUmsatzSeekda { get; set; }

        public double dUmsatzTravelseller { get; set; }

        public double dUmsatzKurzurlaub { get; set; }

        public double dUmsatzKurzmalweg { get; set; }

        public double dUmsatzFeratel { get; set; }

        public double dUmsatzTomas { get; set; }
    }
}

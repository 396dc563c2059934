using System;
using System.Web.Mvc;

namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
    /// <summary>
    /// Alle Datenbanken des eigenen SQL-Servers.
    /// </summary>
    public enum EnumDatenbank
    {
        /// <summary>
        /// ABREISETAGE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Gesperrte Abreisetage (ABREISETAGE)")]
        ABREISETAGE = 0,
        /// <summary>
        /// ANREISETAGE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Gesperrte Anreisetage (ANREISETAGE)")]
        ANREISETAGE = 1,
        /// <summary>
        /// ANGEBOTMANAGER
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "CLEO - Einstellungen (ANGEBOTMANAGER)")]
        ANGEBOTMANAGER = 2,
        /// <summary>
        /// ANGEBOTMANAGER_BESTAETIGUNG
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "CLEO - Bestätigungs-Vorlagen (ANGEBOTMANAGER_BESTAETIGUNG)")]
        ANGEBOTMANAGER_BESTAETIGUNG = 3,
        /// <summary>
        /// ANGEBOTMANAGER_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "CLEO - zusätzliche Einstellungen pro Kategorie (ANGEBOTMANAGER_KATEGORIE)")]
        ANGEBOTMANAGER_KATEGORIE = 4,
        /// <summary>
        /// ANGEBOTMANAGER_LAYOUT
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "CLEO - Layout (ANGEBOTMANAGER_LAYOUT)")]
        ANGEBOTMANAGER_LAYOUT = 5,
        /// <summary>
        /// ANGEBOTMANAGER_TEXTE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "CLEO - Textvorlagen (ANGEBOTMANAGER_TEXTE)")]
        ANGEBOTMANAGER_TEXTE = 6,
        /// <summary>
        /// ANGEBOTMANAGER_TEXTE_IBE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "CLEO - alle Angebote die versendet wurden (ANGEBOTMANAGER_TEXTE_IBE)")]
        ANGEBOTMANAGER_TEXTE_IBE = 7,
        /// <summary>
        /// ARRANGEMENT_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Angebote - Gültigkeitszeiträume (ARRANGEMENT_AKTIV)")]
        ARRANGEMENT_AKTIV = 8,
        /// <summary>
        /// ARRANGEMENT_DATEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Angebote - Daten (ARRANGEMENT_DATEN)")]
        ARRANGEMENT_DATEN = 9,
        /// <summary>
        /// ARRANGEMENT_EXTRALEISTUNGEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Angebote - Extraleistungen (ARRANGEMENT_EXTRALEISTUNGEN)")]
        ARRANGEMENT_EXTRALEISTUNGEN = 10,
        /// <summary>
        /// ARRANGEMENT_PREISE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Angebote - Preise (ARRANGEMENT_PREISE)")]
        ARRANGEMENT_PREISE = 11,
        /// <summary>
        /// ARRANGEMENT_ZULASSEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Nur Angebote zulassen (ARRANGEMENT_ZULASSEN)")]
        ARRANGEMENT_ZULASSEN = 12,
        /// <summary>
        /// AUSSTATTUNG
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Hotelausstattung (AUSSTATTUNG)")]
        AUSSTATTUNG = 13,
        /// <summary>
        /// BESTAETIGUNG
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Buchungsbestätigung (BESTAETIGUNG)")]
        BESTAETIGUNG = 14,
        /// <summary>
        /// BONUS
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Bonusprogramm (BONUS)")]
        BONUS = 15,
        /// <summary>
        /// BONUS_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Bonusprogramm - Gültigkeitszeiträume (BONUS_AKTIV)")]
        BONUS_AKTIV = 16,
        /// <summary>
        /// BONUS_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Bonusprogramm - gültige Kategorien (BONUS_KATEGORIE)")]
        BONUS_KATEGORIE = 17,
        /// <summary>
        /// BONUS_PREISE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Bonusprogramm - Nachlässe (BONUS_PREISE)")]
        BONUS_PREISE = 18,
        /// <summary>
        /// BUCHUNGSGARANTIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Buchungsgarantie (BUCHUNGSGARANTIE)")]
        BUCHUNGSGARANTIE = 19,
        /// <summary>
        /// EXTRALEISTUNG
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Extraleistungen - Daten (EXTRALEISTUNG)")]
        EXTRALEISTUNG = 20,
        /// <summary>
        /// EXTRALEISTUNG_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Extraleistungen - Gültigkeitszeiträume (EXTRALEISTUNG_AKTIV)")]
        EXTRALEISTUNG_AKTIV = 21,
        /// <summary>
        /// EXTRALEISTUNG_GRUPPE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Extraleistungen - Gruppen (V5) (EXTRALEISTUNG_GRUPPE)")]
        EXTRALEISTUNG_GRUPPE = 22,
        /// <summary>
        /// EXTRALEISTUNG_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Extraleistungen - gültige Kategorien (EXTRALEISTUNG_KATEGORIE)")]
        EXTRALEISTUNG_KATEGORIE = 23,
        /// <summary>
        /// FIRMEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Firmen - Daten (FIRMEN)")]
        FIRMEN = 24,
        /// <summary>
        /// FIRMEN_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Firmen - Gültigkeitszeiträume (FIRMEN_AKTIV)")]
        FIRMEN_AKTIV = 25,
        /// <summary>
        /// FIRMEN_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Firmen - gültige Kategorien (FIRMEN_KATEGORIE)")]
        FIRMEN_KATEGORIE = 26,
        /// <summary>
        /// FRUEHBUCHER_LASTMINUTE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Frühbucher/Lastminute - Daten (FRUEHBUCHER_LASTMINUTE)")]
        FRUEHBUCHER_LASTMINUTE = 27,
        /// <summary>
        /// FRUEHBUCHER_LASTMINUTE_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Frühbucher/Lastminute - Gültigkeitszeiträume (FRUEHBUCHER_LASTMINUTE_AKTIV)")]
        FRUEHBUCHER_LASTMINUTE_AKTIV = 28,
        /// <summary>
        /// FRUEHBUCHER_LASTMINUTE_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Frühbucher/Lastminute - gültige Kategorien (FRUEHBUCHER_LASTMINUTE_KATEGORIE)")]
        FRUEHBUCHER_LASTMINUTE_KATEGORIE = 29,
        /// <summary>
        /// FRUEHBUCHER_LASTMINUTE_PREISE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Frühbucher/Lastminute - Nachlässe (FRUEHBUCHER_LASTMINUTE_PREISE)")]
        FRUEHBUCHER_LASTMINUTE_PREISE = 30,
        /// <summary>
        /// GESCHENK
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Geschenke (V5) - Daten (GESCHENK)")]
        GESCHENK = 31,
        /// <summary>
        /// GESCHENK_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Geschenke (V5) - Gültigkeitszeiträume (GESCHENK_AKTIV)")]
        GESCHENK_AKTIV = 32,
        /// <summary>
        /// GESCHENK_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Geschenke (V5) - gültige Kategorien (GESCHENK_KATEGORIE)")]
        GESCHENK_KATEGORIE = 33,
        /// <summary>
        /// HOTDEAL
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Hot-Deal - Daten (HOTDEAL)")]
        HOTDEAL = 34,
        /// <summary>
        /// HOTDEAL_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Hot-Deal - Gültigkeitszeiträume (HOTDEAL_AKTIV)")]
        HOTDEAL_AKTIV = 35,
        /// <summary>
        /// HOTDEAL_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Hot-Deal - gültige Kategorien (HOTDEAL_KATEGORIE)")]
        HOTDEAL_KATEGORIE = 36,
        /// <summary>
        /// HOTDEAL_PREISE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Hot-Deal - Nachlässe (HOTDEAL_PREISE)")]
        HOTDEAL_PREISE = 37,
        /// <summary>
        /// HOTEL
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Hotelkonfiguration - Allgemein (HOTEL)")]
        HOTEL = 38,
        /// <summary>
        /// HOTELPORTAL
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Hotelportale - Kunden (HOTELPORTAL)")]
        HOTELPORTAL = 39,
        /// <summary>
        /// HOTELPORTAL_DATEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Hotelportale - Einstellungen (HOTELPORTAL_DATEN)")]
        HOTELPORTAL_DATEN = 40,
        /// <summary>
        /// HPVPZUSCHLAEGE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Verpflegungszuschläge - Daten (HPVPZUSCHLAEGE)")]
        HPVPZUSCHLAEGE = 41,
        /// <summary>
        /// HPVPZUSCHLAEGE_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Verpflegungszuschläge - Gültigkeitszeiträume (HPVPZUSCHLAEGE_AKTIV)")]
        HPVPZUSCHLAEGE_AKTIV = 42,
        /// <summary>
        /// HPVPZUSCHLAEGE_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Verpflegungszuschläge - gültige Kategorien (HPVPZUSCHLAEGE_KATEGORIE)")]
        HPVPZUSCHLAEGE_KATEGORIE = 43,
        /// <summary>
        /// HPVPZUSCHLAEGE_PREISE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Verpflegungszuschläge - Preise (HPVPZUSCHLAEGE_PREISE)")]
        HPVPZUSCHLAEGE_PREISE = 44,
        /// <summary>
        /// KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kategorien (KATEGORIE)")]
        KATEGORIE = 45,
        /// <summary>
        /// KATEGORIE_VERPFLEGUNG
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kategorien - Verpflegungen inklusive (KATEGORIE_VERPFLEGUNG)")]
        KATEGORIE_VERPFLEGUNG = 46,
        /// <summary>
        /// KINDERPREISSTUFEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kinderpreisstufen (KINDERPREISSTUFEN)")]
        KINDERPREISSTUFEN = 47,
        /// <summary>
        /// KONTINGENT
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kontingent (KONTINGENT)")]
        KONTINGENT = 48,
        /// <summary>
        /// KONTINGENT_PREISE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kontingent - Preise (KONTINGENT_PREISE)")]
        KONTINGENT_PREISE = 49,
        /// <summary>
        /// KONTINGENT_VERFUEGBARKEI
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kontingent - Verfügbarkeiten (KONTINGENT_VERFUEGBARKEI)")]
        KONTINGENT_VERFUEGBARKEI = 50,
        /// <summary>
        /// KURZZEIT
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kurzzeitaufpreis (KURZZEIT)")]
        KURZZEIT = 51,
        /// <summary>
        /// KURZZEIT_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kurzzeitaufpreis - Gültigkeitszeiträume (KURZZEIT_AKTIV)")]
        KURZZEIT_AKTIV = 52,
        /// <summary>
        /// KURZZEIT_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kurzzeitaufpreis - gültige Kategorien (KURZZEIT_KATEGORIE)")]
        KURZZEIT_KATEGORIE = 53,
        /// <summary>
        /// KURZZEIT_PREISE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Kurzzeitaufpreis - Aufpreise (KURZZEIT_PREISE)")]
        KURZZEIT_PREISE = 54,
        /// <summary>
        /// LIZENZEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Lizenzen (LIZENZEN)")]
        LIZENZEN = 55,
        /// <summary>
        /// MAPPINGCODES
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstellenmappingcodes (SCHNITTSTELLE_MAPPING)")]
        MAPPINGCODES = 56,
        /// <summary>
        /// MINDESTAUFENTHALT
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Mindestaufenthalt (MINDESTAUFENTHALT)")]
        MINDESTAUFENTHALT = 57,
        /// <summary>
        /// MINDESTAUFENTHALT_DATEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Mindestaufenthalt - Einstellungen (MINDESTAUFENTHALT_DATEN)")]
        MINDESTAUFENTHALT_DATEN = 58,
        /// <summary>
        /// PREISE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Preise (PREISE)")]
        PREISE = 59,
        /// <summary>
        /// RESERVIERUNG
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Reservierungen (RESERVIERUNG)")]
        RESERVIERUNG = 60,
        /// <summary>
        /// RESERVIERUNG_EXTRALEISTUNG
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Reservierungen - gebuchte Extraleistungen (RESERVIERUNG_EXTRALEISTUNG)")]
        RESERVIERUNG_EXTRALEISTUNG = 61,
        /// <summary>
        /// RESERVIERUNG_GAST
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Reservierungen - Gastnamen (RESERVIERUNG_GAST)")]
        RESERVIERUNG_GAST = 62,
        /// <summary>
        /// RESERVIERUNG_GESCHENK
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Reservierungen - Geschenke (V5) (RESERVIERUNG_GESCHENK)")]
        RESERVIERUNG_GESCHENK = 63,
        /// <summary>
        /// RESERVIERUNG_PREISE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Reservierungen - Tagespreise (RESERVIERUNG_PREISE)")]
        RESERVIERUNG_PREISE = 64,
        /// <summary>
        /// RESERVIERUNG_WUNSCH
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Reservierungen - Wünsche (V5) (RESERVIERUNG_WUNSCH)")]
        RESERVIERUNG_WUNSCH = 65,
        /// <summary>
        /// SCHNITTSTELLE_ADYEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Adyen (SCHNITTSTELLE_ADYEN)")]
        SCHNITTSTELLE_ADYEN = 66,
        /// <summary>
        /// SCHNITTSTELLE_AIDA
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Aida (SCHNITTSTELLE_AIDA)")]
        SCHNITTSTELLE_AIDA = 67,
        /// <summary>
        /// SCHNITTSTELLE_ALLIANZ
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Allianz (SCHNITTSTELLE_ALLIANZ)")]
        SCHNITTSTELLE_ALLIANZ = 68,
        /// <summary>
        /// SCHNITTSTELLE_BOOKING
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Booking (SCHNITTSTELLE_BOOKING)")]
        SCHNITTSTELLE_BOOKING = 69,
        /// <summary>
        /// SCHNITTSTELLE_CASABLANCA
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Casablanca (SCHNITTSTELLE_CASABLANCA)")]
        SCHNITTSTELLE_CASABLANCA = 70,
        /// <summary>
        /// SCHNITTSTELLE_CHANNELPRO
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Channelpro (SCHNITTSTELLE_CHANNELPRO)")]
        SCHNITTSTELLE_CHANNELPRO = 71,
        /// <summary>
        /// SCHNITTSTELLE_CHANNELRUSH
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Channelrush (SCHNITTSTELLE_CHANNELRUSH)")]
        SCHNITTSTELLE_CHANNELRUSH = 72,
        /// <summary>
        /// SCHNITTSTELLE_CONCARDIS
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Concardis (SCHNITTSTELLE_CONCARDIS)")]
        SCHNITTSTELLE_CONCARDIS = 73,
        /// <summary>
        /// SCHNITTSTELLE_CULTUZZ
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Cultuzz (SCHNITTSTELLE_CULTUZZ)")]
        SCHNITTSTELLE_CULTUZZ = 74,
        /// <summary>
        /// SCHNITTSTELLE_LANLAVIK
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Lanlavik (SCHNITTSTELLE_LANLAVIK)")]
        SCHNITTSTELLE_LANLAVIK = 75,
        /// <summary>
        /// SCHNITTSTELLE_ERV_AT
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Erv-AT (SCHNITTSTELLE_ERV_AT)")]
        SCHNITTSTELLE_ERV_AT = 76,
        /// <summary>
        /// SCHNITTSTELLE_ERV_DE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Erv-DE (SCHNITTSTELLE_ERV_DE)")]
        SCHNITTSTELLE_ERV_DE = 77,
        /// <summary>
        /// SCHNITTSTELLE_ETRACKER
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Etracker (SCHNITTSTELLE_ETRACKER)")]
        SCHNITTSTELLE_ETRACKER = 78,
        /// <summary>
        /// SCHNITTSTELLE_EXPEDIA
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Expedia (SCHNITTSTELLE_EXPEDIA)")]
        SCHNITTSTELLE_EXPEDIA = 79,
        /// <summary>
        /// SCHNITTSTELLE_GASTRODAT
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Gastrodat (SCHNITTSTELLE_GASTRODAT)")]
        SCHNITTSTELLE_GASTRODAT = 80,
        /// <summary>
        /// SCHNITTSTELLE_GOOGLE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Google Tracking (SCHNITTSTELLE_GOOGLE)")]
        SCHNITTSTELLE_GOOGLE = 81,
        /// <summary>
        /// SCHNITTSTELLE_GOOGLEHOTELS
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Google Free Booking Links (SCHNITTSTELLE_GOOGLEHOTELS)")]
        SCHNITTSTELLE_GOOGLEHOTELS = 82,
        /// <summary>
        /// SCHNITTSTELLE_HOBEX
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Hobex (SCHNITTSTELLE_HOBEX)")]
        SCHNITTSTELLE_HOBEX = 83,
        /// <summary>
        /// SCHNITTSTELLE_HOTLINE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Hotline (SCHNITTSTELLE_HOTLINE)")]
        SCHNITTSTELLE_HOTLINE = 84,
        /// <summary>
        /// SCHNITTSTELLE_HRS
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Hrs (SCHNITTSTELLE_HRS)")]
        SCHNITTSTELLE_HRS = 85,
        /// <summary>
        /// SCHNITTSTELLE_HRS_VERPFLEGUNG
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Hrs - Verpflegungen (SCHNITTSTELLE_HRS_VERPFLEGUNG)")]
        SCHNITTSTELLE_HRS_VERPFLEGUNG = 86,
        /// <summary>
        /// SCHNITTSTELLE_HS3
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle HS/3 (SCHNITTSTELLE_HS3)")]
        SCHNITTSTELLE_HS3 = 87,
        /// <summary>
        /// SCHNITTSTELLE_KURZMALWEG
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Kurzmalweg (SCHNITTSTELLE_KURZMALWEG)")]
        SCHNITTSTELLE_KURZMALWEG = 88,
        /// <summary>
        /// SCHNITTSTELLE_KURZURLAUB
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Kurzurlaub (SCHNITTSTELLE_KURZURLAUB)")]
        SCHNITTSTELLE_KURZURLAUB = 89,
        /// <summary>
        /// SCHNITTSTELLE_LIVERATE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Liverate (SCHNITTSTELLE_LIVERATE)")]
        SCHNITTSTELLE_LIVERATE = 90,
        /// <summary>
        /// SCHNITTSTELLE_MYHOTELSHOP
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle MyHotelShop (SCHNITTSTELLE_MYHOTELSHOP)")]
        SCHNITTSTELLE_MYHOTELSHOP = 91,
        /// <summary>
        /// SCHNITTSTELLE_SITEMINDER
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Siteminder (SCHNITTSTELLE_SITEMINDER)")]
        SCHNITTSTELLE_SITEMINDER = 92,
        /// <summary>
        /// SCHNITTSTELLE_SIX
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Six (SCHNITTSTELLE_SIX)")]
        SCHNITTSTELLE_SIX = 93,
        /// <summary>
        /// SCHNITTSTELLE_SMARTHOTEL
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Smarthotel (SCHNITTSTELLE_SMARTHOTEL)")]
        SCHNITTSTELLE_SMARTHOTEL = 94,
        /// <summary>
        /// SCHNITTSTELLE_SPIDER
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Spider (SCHNITTSTELLE_SPIDER)")]
        SCHNITTSTELLE_SPIDER = 95,
        /// <summary>
        /// SCHNITTSTELLE_STANDARD
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Standard (SCHNITTSTELLE_STANDARD)")]
        SCHNITTSTELLE_STANDARD = 96,
        /// <summary>
        /// SCHNITTSTELLE_VERFUEGBARKEITEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstellen: Zurückgehaltene Verfügbarkeiten (SCHNITTSTELLE_VERFUEGBARKEITEN)")]
        SCHNITTSTELLE_VERFUEGBARKEITEN = 97,
        /// <summary>
        /// SCHNITTSTELLE_VIATO
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Viato (SCHNITTSTELLE_VIATO)")]
        SCHNITTSTELLE_VIATO = 98,
        /// <summary>
        /// SCHNITTSTELLE_VOUCHER
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstelle Voucher (SCHNITTSTELLE_VOUCHER)")]
        SCHNITTSTELLE_VOUCHER = 99,
        /// <summary>
        /// STAYPAY
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Stay-Pay - Daten (STAYPAY)")]
        STAYPAY = 100,
        /// <summary>
        /// STAYPAY_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Stay-Pay - Gültigkeitszeiträume (STAYPAY_AKTIV)")]
        STAYPAY_AKTIV = 101,
        /// <summary>
        /// STAYPAY_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Stay-Pay - gültige Kategorien (STAYPAY_KATEGORIE)")]
        STAYPAY_KATEGORIE = 102,
        /// <summary>
        /// STORNOFRIST
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Stornofrist - Daten (STORNOFRIST)")]
        STORNOFRIST = 103,
        /// <summary>
        /// STORNOFRIST_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Stornofrist - Gültigkeitszeiträume (STORNOFRIST_AKTIV)")]
        STORNOFRIST_AKTIV = 104,
        /// <summary>
        /// STORNOFRIST_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Stornofrist - gültige Kategorien (STORNOFRIST_KATEGORIE)")]
        STORNOFRIST_KATEGORIE = 105,
        /// <summary>
        /// STYLE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Layout (V4) (STYLE)")]
        STYLE = 106,
        /// <summary>
        /// VERFUEGBARKEIT
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Verfügbarkeiten (VERFUEGBARKEIT)")]
        VERFUEGBARKEIT = 107,
        /// <summary>
        /// WUNSCH
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Wünsche - Daten (V5) (WUNSCH)")]
        WUNSCH = 108,
        /// <summary>
        /// WUNSCH_AKTIV
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Wünsche - Gültigkeitszeiträume (V5) (WUNSCH_AKTIV)")]
        WUNSCH_AKTIV = 109,
        /// <summary>
        /// WUNSCH_KATEGORIE
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Wünsche - gültige Kategorien (V5) (WUNSCH_KATEGORIE)")]
        WUNSCH_KATEGORIE = 110,
        /// <summary>
        /// ZURUECKGEHALTENE_VERFUEGBARKEITEN
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstellen: Zurückgehaltene Verfügbarkeiten (ZURUECKGEHALTENE_VERFUEGBARKEITEN)")]
        ZURUECKGEHALTENE_VERFUEGBARKEITEN = 111
    }

    /// <summary>
    /// Enum-Configuration für DropdownList für Buchungen-Sortierung.
    /// </summary>
    public enum EnumStatistikDropdown
    {
        /// <summary>
        /// Wo es keine Filter gibt, und nach Datum geordnet.
        /// </summary>
        Alle = 0,
        /// <summary>
        /// Hotels am Bodensee.
        /// </summary>
        Bodenseehotels = 1,
        /// <summary>
        /// Hotelgruppe TipTop.
        /// </summary>
        TipTop = 2,
        /// <summary>
        /// Bodenseehotels mit Buchungsquelle Booking.com.
        /// </summary>
        BookingBodensee = 3,
        /// <summary>
        /// Hotelgruppe Bonn.
        /// </summary>
        BonnerHotels = 4
    }

    /// <summary>
    /// Enum-Configuration für DropdownList für das allgemeine Jahresfilter im Statistikmenu.
    /// </summary>
    public enum EnumStatistikJahrDropdown
    {
        /// <summary>
        /// Aktuelles Jahr.
        /// </summary>
        AktuellesJahr = 0,
        /// <summary>
        /// Letztes Jahr.
        /// </summary>
        LetztesJahr = 1
    }
}

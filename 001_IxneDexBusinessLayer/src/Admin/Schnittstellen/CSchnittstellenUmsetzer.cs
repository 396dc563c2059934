namespace IxneDex.BusinessLayer.Admin.Schnittstellen
{
    #region Enums

    /// <summary>
    /// Mappingcode: EnumCategories
    /// </summary>
    public enum EnumMappingKategorienHrs
    {
        /// <summary>
        /// Leer
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = " ")]
        Keines = 0,

        /// <summary>
        /// Standard Einzel 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingStandardEZ", ResourceType = typeof(Translation.Admin.Beschriftung))]
        StandardEZ = 1,

        /// <summary>
        /// Standard Doppel 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingStandardDZ", ResourceType = typeof(Translation.Admin.Beschriftung))]
        StandardDZ = 2,

        /// <summary>
        /// Dreibettzimmer
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingDreibettzimmer", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Dreibettzimmer = 3,

        /// <summary>
        /// Vierbettzimmer
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingVierbettzimmer", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Vierbettzimmer = 4,

        /// <summary>
        /// Zimmer mit Terrasse
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingZimmerMitTerrasse", ResourceType = typeof(Translation.Admin.Beschriftung))]
        ZimmerMitTerrasse = 5,

        /// <summary>
        /// Komfortzimmer 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingKomfortzimmer", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Komfortzimmer = 6,

        /// <summary>
        /// Business-Zimmer
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingBusinessZimmer", ResourceType = typeof(Translation.Admin.Beschriftung))]
        BusinessZimmer = 7,

        /// <summary>
        /// Junior Suite 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingJuniorSuite", ResourceType = typeof(Translation.Admin.Beschriftung))]
        JuniorSuite = 8,

        /// <summary>
        /// Suite 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingSuite", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Suite = 9,

        /// <summary>
        /// Appartement 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingAppartement", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Appartement = 10,

        /// <summary>
        /// Familienzimmer
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFamilienzimmer", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Familienzimmer = 11,

        /// <summary>
        /// Zimmer mit Balkon
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingZimmerMitBalkon", ResourceType = typeof(Translation.Admin.Beschriftung))]
        ZimmerMitBalkon = 12,

        /// <summary>
        /// Zimmer mit Seeblick 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingZimmerMitSeeblick", ResourceType = typeof(Translation.Admin.Beschriftung))]
        ZimmerMitSeeblick = 13,

        /// <summary>
        /// Zimmer mit Bergblick 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingZimmerMitBergblick", ResourceType = typeof(Translation.Admin.Beschriftung))]
        ZimmerMitBergblick = 14,

        /// <summary>
        /// Zimmer mit Flussblick 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingZimmerMitFlussblick", ResourceType = typeof(Translation.Admin.Beschriftung))]
        ZimmerMitFlussblick = 15,

        /// <summary>
        /// Zimmer mit Meerblick 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingZimmerMitMeerblick", ResourceType = typeof(Translation.Admin.Beschriftung))]
        ZimmerMitMeerblick = 16,

        /// <summary>
        /// Zimmer mit Poolblick 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingZimmerMitPoolblick", ResourceType = typeof(Translation.Admin.Beschriftung))]
        ZimmerMitPoolblick = 17,

        /// <summary>
        /// Economyzimmer
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingEconomyZimmer", ResourceType = typeof(Translation.Admin.Beschriftung))]
        EconomyZimmer = 18
    }

    /// <summary>
    /// Mappingcode: EnumServices
    /// </summary>
    public enum EnumMappingServicesBookingCom
    {
        /// <summary>
        /// Leer
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = " ")]
        Keines = 0,

        /// <summary>
        /// Frühstück
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueck", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Fruehstueck = 1,

        /// <summary>
        /// Frühstück Kontinental 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueckKontinental", ResourceType = typeof(Translation.Admin.Beschriftung))]
        FruehstueckKontinental = 2,

        /// <summary>
        /// Frühstück Amerikanisch 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueckAmerikanisch", ResourceType = typeof(Translation.Admin.Beschriftung))]
        FruehstueckAmerikanisch = 3,

        /// <summary>
        /// Frühstück Buffet 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueckBuffet", ResourceType = typeof(Translation.Admin.Beschriftung))]
        FruehstueckBuffet = 4,

        /// <summary>
        /// Frühstück Englisch 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueckEnglisch", ResourceType = typeof(Translation.Admin.Beschriftung))]
        FruehstueckEnglisch = 5,

        /// <summary>
        /// Mittagessen 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingMittagessen", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Mittagessen = 6,

        /// <summary>
        /// Abendessen
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingAbendessen", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Abendessen = 7,

        /// <summary>
        /// Halbpension 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingHalbpension", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Halbpension = 8,

        /// <summary>
        /// Vollpension
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingVollpension", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Vollpension = 9,

        /// <summary>
        /// Frühstück Kinder
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueckKinder", ResourceType = typeof(Translation.Admin.Beschriftung))]
        FruehstueckKinder = 10,

        /// <summary>
        /// Frühstück Kinder Kontinental 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueckKinderKontinental", ResourceType = typeof(Translation.Admin.Beschriftung))]
        FruehstueckKinderKontinental = 11,

        /// <summary>
        /// Frühstück Kinder Amerikanisch 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueckKinderAmerikanisch", ResourceType = typeof(Translation.Admin.Beschriftung))]
        FruehstueckKinderAmerikanisch = 12,

        /// <summary>
        /// Frühstück Kinder Buffet 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueckKinderBuffet", ResourceType = typeof(Translation.Admin.Beschriftung))]
        FruehstueckKinderBuffet = 13,

        /// <summary>
        /// Frühstück Kinder Englisch 
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingFruehstueckKinderEnglisch", ResourceType = typeof(Translation.Admin.Beschriftung))]
        FruehstueckKinderEnglisch = 14,

        /// <summary>
        /// Mittagessen Kinder
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingMittagessenKinder", ResourceType = typeof(Translation.Admin.Beschriftung))]
        MittagessenKinder = 15,

        /// <summary>
        /// Abendessen Kinder
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingAbendessenKinder", ResourceType = typeof(Translation.Admin.Beschriftung))]
        AbendessenKinder = 16,

        /// <summary>
        /// Halbpension Kinder
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingHalbpensionKinder", ResourceType = typeof(Translation.Admin.Beschriftung))]
        HalbpensionKinder = 17,

        /// <summary>
        /// Vollpension Kinder
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingVollpensionKinder", ResourceType = typeof(Translation.Admin.Beschriftung))]
        VollpensionKinder = 18,

        /// <summary>
        /// WiFi
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingWiFi", ResourceType = typeof(Translation.Admin.Beschriftung))]
        WiFi = 19,

        /// <summary>
        /// Internet
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingInternet", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Internet = 20,

        /// <summary>
        /// Parkplatz
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingParkplatz", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Parkplatz = 21,

        /// <summary>
        /// Extrabett
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingExtrabett", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Extrabett = 22,

        /// <summary>
        /// Babybett
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "MappingBabybett", ResourceType = typeof(Translation.Admin.Beschriftung))]
        Babybett = 23
    }
    #endregion
}

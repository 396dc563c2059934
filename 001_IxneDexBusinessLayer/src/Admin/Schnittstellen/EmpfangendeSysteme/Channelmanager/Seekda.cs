using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
  public class Seekda : MappingListen
  {
    /// <summary>
    /// Id
    /// </summary>
    public Guid Id { get; set; }
    /// <summary>
    /// HotelId
    /// </summary>
    public string sHotelId { get; set; }
    /// <summary>
    /// Schnittstelle aktiv
    /// </summary>
    [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
    public bool bAktiv { get; set; }
    /// <summary>
    /// HotelId lt. Seekda
    /// </summary>
    [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
    public string sHotelIdSeekda { get; set; }
    /// <summary>
    /// Benutzername
    /// </summary>
    [Display(Name = "Benutzername", ResourceType = typeof(Beschriftung))]
    public string sBenutzername { get; set; }
    /// <summary>
    /// Passwort
    /// </summary>
    [Display(Name = "Passwort", ResourceType = typeof(Beschriftung))]
    public string sPasswort { get; set; }
    /// <summary>
    /// Preise senden
    /// </summary>
    [Display(Name = "Preise", ResourceType = typeof(Beschriftung))]
    public bool bPreise { get; set; }
    /// <summary>
    /// Kinderpreise senden
    /// </summary>
    [Display(Name = "Kinderpreise", ResourceType = typeof(Beschriftung))]
    public bool bKinderpreise { get; set; }
    /// <summary>
    /// Verfuegbarkeiten senden
    /// </summary>
    [Display(Name = "Verfuegbarkeiten", ResourceType = typeof(Beschriftung))]
    public bool bVerfuegbarkeiten { get; set; }
    /// <summary>
    /// Mindestaufenthalt senden
    /// </summary>
    [Display(Name = "Mindestaufenthalt", ResourceType = typeof(Beschriftung))]
    public bool bMindestaufenthalt { get; set; }
    /// <summary>
    /// Anreisedatum senden
    /// </summary>
    [Display(Name = "GesperrteAnreisetage", ResourceType = typeof(Beschriftung))]
    public bool bAnreise { get; set; }
    /// <summary>
    /// Abreisedatum senden
    /// </summary>
    [Display(Name = "GesperrteAbreisetage", ResourceType = typeof(Beschriftung))]
    public bool bAbreise { get; set; }
    /// <summary>
    /// Reservierungen senden
    /// </summary>
    [Display(Name = "Reservierungen", ResourceType = typeof(Beschriftung))]
    public bool bReservierungen { get; set; }
    /// <summary>
    /// Arrangements senden
    /// </summary>
    [Display(Name = "Arrangements", ResourceType = typeof(Beschriftung))]
    public bool bArrangement { get; set; }
    /// <summary>
    /// Preisart (Betrag/Prozent)
    /// </summary>
    [Display(Name = "PreisartAufpreis", ResourceType = typeof(Beschriftung))]
    public EnumPreisart enumPreisart { get; set; }
    /// <summary>
    /// Aufpreis / Abschlag
    /// </summary>
    [Display(Name = "AufAbschlag", ResourceType = typeof(Beschriftung))]
    public double dAufpreis { get; set; }
    /// <summary>
    /// Liste der Verfügbarkeiten die zurückgehalten werden sollen
    /// </summary>
    [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
    public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }
  }
}

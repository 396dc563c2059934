// ReSharper disable once CheckNamespace
namespace IxneDex.BusinessLayer.Webservice.Portal
{
    /// <summary>
    /// Fehler-Xml der Portal-Webservices (Trivago, LiveRate, Bodensee-Hotels): dieselbe OTA_ErrorRS wie beim PMS-Webservice
    /// </summary>
    public class ErrorFunctions : PMS.OTA_ErrorRSFunctions
    {
    }
}

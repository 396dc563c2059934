/*
 * Builds serialized OTA_HotelInvCountNotifRS reply strings. Each method fills one of the two reply
 * shapes and passes it with a matching XmlSerializer to Get_ResponseXml with UTF-8 encoding.
 * Failures are logged and mailed, then rethrown to the caller.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
	public class OTA_HotelInvCountNotifRSFunctions
	{
		public string Create_Success(string sHotelId, string sSystem)
		{
			Functions _func = new Functions();
			try
			{
				// TimeStamp holds only the local date. Target and PrimaryLangID stay null, so
				// those attributes are left out.
				OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitHotelSuccess _sut = new OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitHotelSuccess
				{
					sDatum = DateTime.Now.ToString("yyyy-MM-dd"),
					sVersion = "1",
					sSuccess = ""
                };

				XmlSerializer _ser = new XmlSerializer(typeof(OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitHotelSuccess));

				return _func.Get_ResponseXml(_ser, _sut, null, "UTF-8");
			}
			catch (Exception _ex)
			{
				_func.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, _ex.Message, _ex.StackTrace);
				_func.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, _ex.Message, _ex.StackTrace);
				// Rethrowing keeps the original stack trace for the caller.
				throw;
			}
		}

		public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
		{
			Functions _func = new Functions();
			try
			{
				OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitHotelError _sut = new OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitHotelError
				{
					sDatum = DateTime.Now.ToString("yyyy-MM-dd"),
					sVersion = "1",
					sSprache = "en",
					sTarget = "Production"
				};
				// Exactly one Error entry is added, built from the given type, code and message.
				_sut.List_Error.Add(new OTA_HotelInvCountNotifRS.Error
				{
					sCode = sCode,
					sText = sMeldung,
					sTyp = sTyp
				});

				XmlSerializer _ser = new XmlSerializer(typeof(OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitHotelError));

				return _func.Get_ResponseXml(_ser, _sut, null, "UTF-8");
			}
			catch (Exception _ex)
			{
				_func.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, _ex.Message, _ex.StackTrace);
				_func.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, _ex.Message, _ex.StackTrace);
				throw;
			}
		}
	}
}

/*
 * Checks a gift voucher against an external order service, books a payment against it and reverses
 * such a payment, each time by serializing a request object to XML, posting it over HTTPS and
 * logging request and response through Functions. Check_Gutschein adds up the price of the
 * selected room and the chosen extras of a booking, queries the voucher, and writes the usable
 * amount, the paid flag or an error text back into the IBE object passed by reference.
 * Set_GutscheinZahlung and Delete_GutscheinZahlung each take a hotel id, a voucher number and an
 * amount, such as the dGutscheinBetrag that Check_Gutschein fills. Each method creates its own
 * Functions instance, and the class keeps no state between calls.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using System.Web;
using System.Web.Mvc;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Reflection;
using System.Transactions;

using IxneDex.Translation.Admin;
using IxneDex.Translation.IBE;
using IxneDex.BusinessLayer.IBE.V5.Konfiguration;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    public class VoucherFunctions
    {
        public VoucherFunctions() { }

        /// <summary>
        /// Returns true only when the voucher is paid, not cancelled and still has an unredeemed
        /// balance. A null sGutscheinNr, a fully redeemed voucher or any exception returns false,
        /// and in those cases no error text is set.
        /// </summary>
        public Boolean Check_Gutschein(ref V4.IBE IBE_Temp)
        {
            Int32 iPosition;
            Double dPreisGesamt = 0;

            String sRequest;
            String sResponse;

            XmlSerializer oXmLSerializerRQ;
            XmlSerializer oXmLSerializerRS;
            OrderRQ oOderRQ;
            OrderRS oOderRS;
            XmlSerializerNamespaces oNamespaces;

            Functions def = new Functions();

            try
            {
                //Prüfen ob eine Gutscheinnummer angegeben wurde
                if (IBE_Temp.sGutscheinNr != null)
                {
                    //Gesamtsumme ermiteln
                    if (IBE_Temp.L_BZ != null)
                    {
                        // Each entry of L_BZ adds its selected room, plus its services and food
                        // items, to dPreisGesamt. Null lists are skipped, so an empty booking
                        // gives a total of 0.
                        for (int y = 0; y < IBE_Temp.L_BZ.Count; y++)
                        {
                            if (IBE_Temp.L_BZ[y].L_Z != null)
                            {
                                for (int z = 0; z < IBE_Temp.L_BZ[y].L_Z.Count; z++)
                                {
                                    // The selected index is read from sZiAuswahl on every pass of
                                    // z. Only the room whose position equals that index is
                                    // counted, together with that entry's extras. If no room
                                    // matches, nothing from this entry is added.
                                    iPosition = (Int32)def.Get_Integer(def.Check_Eingaben(IBE_Temp.L_BZ[y].sZiAuswahl, true, -1));
                                    if (z == iPosition)
                                    {
                                        //Leistungen 
                                        if (IBE_Temp.L_BZ[y].L_V != null)
                                        {
                                            for (int x = 0; x < IBE_Temp.L_BZ[y].L_V.Count; x++)
                                            {
                                                // A service counts if the guest chose it or if it is
                                                // mandatory, and it adds its flat price once.
                                                if (IBE_Temp.L_BZ[y].L_V[x].bAktiv == true || IBE_Temp.L_BZ[y].L_V[x].bBuchungPflicht == true)
                                                {
                                                    dPreisGesamt = dPreisGesamt + IBE_Temp.L_BZ[y].L_V[x].dPreis;
                                                }
                                            }
                                        }

                                        //F&B
                                        if (IBE_Temp.L_BZ[y].L_E != null)
                                        {
                                            for (int x = 0; x < IBE_Temp.L_BZ[y].L_E.Count; x++)
                                            {
                                                // Food items add price times quantity. For example,
                                                // a price of 12.5 with a quantity of 3 adds 37.5.
                                                if (IBE_Temp.L_BZ[y].L_E[x].bBuchungPflicht == true || IBE_Temp.L_BZ[y].L_E[x].iMenge > 0)
                                                {
                                                    dPreisGesamt = dPreisGesamt + (IBE_Temp.L_BZ[y].L_E[x].dPreis * IBE_Temp.L_BZ[y].L_E[x].iMenge);
                                                }
                                            }
                                        }

                                        //Zimmer
                                        if (IBE_Temp.L_BZ[y].L_Z[z].dGesamtpreisRabatt > 0)
                                        {
                                            // A positive discounted total wins over the full
                                            // total. A discount of 0 with a full total of 240 adds
                                            // 240.
                                            dPreisGesamt = dPreisGesamt + IBE_Temp.L_BZ[y].L_Z[z].dGesamtpreisRabatt;
                                        }
                                        else
                                        {
                                            dPreisGesamt = dPreisGesamt + IBE_Temp.L_BZ[y].L_Z[z].dGesamtpreis;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Gutschein prüfen
                    oXmLSerializerRQ = new XmlSerializer(typeof(OrderRQ));
                    oXmLSerializerRS = new XmlSerializer(typeof(OrderRS));

                    oOderRQ = new OrderRQ();
                    // Target and version are fixed values. The timestamp is local time without a
                    // zone offset.
                    oOderRQ.sTarget = "Production";
                    oOderRQ.sVersion = "1";
                    oOderRQ.sTimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    oOderRQ.OrderID = new OrderID();
                    oOderRQ.OrderID.sId = IBE_Temp.sGutscheinNr;
                    oOderRQ.CustomerID = new CustomerID();
                    // The service identifies the hotel by an id that Get_HotelIdSystem returns for
                    // the hotel id and the "VOUCHER" key.
                    oOderRQ.CustomerID.sId = def.Get_HotelIdSystem(IBE_Temp.sHotelId, "VOUCHER");

                    oNamespaces = new XmlSerializerNamespaces();
                    // Registering an empty prefix with an empty namespace stops XmlSerializer from
                    // writing the default xsi and xsd namespace declarations into the root
                    // element.
                    oNamespaces.Add(String.Empty, String.Empty);

                    sRequest = def.Get_ResponseXml(oXmLSerializerRQ, oOderRQ, oNamespaces, "UTF-8");
                    // The serialized text is posted without its first 39 characters. The same cut
                    // is made in the two methods below.
                    sResponse = def.Send_Request("https://api.giftcard-service.example/api/Order/GetOrder", sRequest.Substring(39), "ibe-client", "YOUR_VOUCHER_API_PASSWORD", "text/xml", false, null, "POST", "", null, false, "");

                    // The request and the response are both logged under the tag "GetOrderRQ" and
                    // told apart only by their description text.
                    def.Write_ProtokollWebservice("IBE", sRequest, "GetOrderRQ", "https://api.giftcard-service.example/api/Order/GetOrder Request", IBE_Temp.sHotelId, "Voucher", null, null);
                    def.Write_ProtokollWebservice("IBE", sResponse, "GetOrderRQ", "https://api.giftcard-service.example/api/Order/GetOrder Response", IBE_Temp.sHotelId, "Voucher", null, null);

                    TextReader oTextReader = new StringReader(sResponse);
                    // A response that is not valid OrderRS XML makes Deserialize throw, which ends
                    // in the catch block and returns false.
                    oOderRS = (OrderRS)oXmLSerializerRS.Deserialize(oTextReader);

                    if (oOderRS != null)
                    {
                        Double dGutscheinBetrag = 0;
                        Double dGutscheinEingeloest = 0;
                        Boolean bGutscheinBezahlt = false;
                        // Both flags start on the rejecting side. Only the exact texts "NOT
                        // CANCELLED" and "PAYED", after trimming and upper-casing, clear them.
                        Boolean bGutscheinStorniert = true;

                        // Werterückgabe
                        if (oOderRS.OrderCancellationState != null && oOderRS.OrderCancellationState.sCancellationState != null && oOderRS.OrderCancellationState.sCancellationState.Trim().ToUpper() == "NOT CANCELLED")
                        {
                            //Gutschein nicht storniert 
                            bGutscheinStorniert = false;
                        }

                        if (oOderRS.OrderPaymentState != null && oOderRS.OrderPaymentState.sPaymentState != null && oOderRS.OrderPaymentState.sPaymentState.Trim().ToUpper() == "PAYED")
                        {
                            //Gutschein wurde bezahlt 
                            bGutscheinBezahlt = true;
                        }

                        if (oOderRS.OrderValue != null && oOderRS.OrderValue.sValue != null)
                        {
                            // A missing value element leaves the amount at 0, so the balance check
                            // below then fails.
                            dGutscheinBetrag = Convert.ToDouble(def.Get_Decimal(oOderRS.OrderValue.sValue));
                        }

                        if (oOderRS.OrderValueRedeemed != null && oOderRS.OrderValueRedeemed.sValueRedeemed != null)
                        {
                            dGutscheinEingeloest = Convert.ToDouble(def.Get_Decimal(oOderRS.OrderValueRedeemed.sValueRedeemed));
                        }

                        if (bGutscheinBezahlt == true && bGutscheinStorniert == false) // Gutschein bezahlt und nicht storniert
                        {
                            // A balance exists only while the value exceeds the redeemed amount. A
                            // paid voucher with 100 value and 100 redeemed falls through to return
                            // false.
                            if (dGutscheinBetrag > dGutscheinEingeloest) //Betrag noch nicht eingelöst
                            {
                                //Gutcheinbetrag setzen
                                IBE_Temp.dGutscheinBetrag = dGutscheinBetrag - dGutscheinEingeloest;

                                // The usable amount is capped at the booking total. For example, a
                                // value of 200 with 50 redeemed leaves 150. With a total of 120
                                // the cap sets 120 and bBezahlt, but with a total of 300 it keeps
                                // 150 and bBezahlt stays unchanged.
                                if (IBE_Temp.dGutscheinBetrag > dPreisGesamt)
                                {
                                    IBE_Temp.dGutscheinBetrag = dPreisGesamt;
                                    IBE_Temp.bBezahlt = true;
                                }

                                // dGutscheinBetrag is only written on this path. On the paths that
                                // return false it keeps whatever the caller had set.
                                return true;
                            }
                        }
                        else
                        {
                            // The checks run in order, so the last matching text wins. An unpaid
                            // and cancelled voucher reports the cancellation text, and a voucher
                            // with equal value and redeemed amount reports the redeemed text over
                            // both.
                            if (bGutscheinBezahlt == false) IBE_Temp.sGutscheinFehler = IxneDex.Translation.IBE.Beschriftung.GutscheinFehlerBezahlt;
                            if (bGutscheinStorniert == true) IBE_Temp.sGutscheinFehler = IxneDex.Translation.IBE.Beschriftung.GutscheinFehlerStorniert;
                            if (dGutscheinBetrag == dGutscheinEingeloest) IBE_Temp.sGutscheinFehler = IxneDex.Translation.IBE.Beschriftung.GutscheinFehlerEingeloest;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the hotel id and the method name, and the method then
                // returns false.
                def.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Books dGutscheinBetrag against the voucher. It returns true only if a request was sent
        /// and its response text does not contain "ERROR" in any letter case.
        /// </summary>
        public Boolean Set_GutscheinZahlung(String sHotelId, String sGutscheinNr, Double dGutscheinBetrag)
        {
            String sRequest;
            String sResponse;
            Functions def = new Functions();

            try
            {
                // A null number or a zero or negative amount sends nothing and returns false.
                if (sGutscheinNr != null && dGutscheinBetrag > 0)
                {
                    XmlSerializer oXmLSerializer = new XmlSerializer(typeof(SetValueRQ));
                    SetValueRQ oSetValueRQ = new SetValueRQ();

                    oSetValueRQ.OrderID = new OrderID();
                    oSetValueRQ.OrderID.sId = sGutscheinNr;

                    oSetValueRQ.CustomerID = new CustomerID();
                    oSetValueRQ.CustomerID.sId = def.Get_HotelIdSystem(sHotelId, "VOUCHER");

                    oSetValueRQ.OrderValue = new OrderValue();
                    // Convert.ToString formats the amount with the current culture, so the decimal
                    // separator follows the thread's culture settings.
                    oSetValueRQ.OrderValue.sValue = Convert.ToString(dGutscheinBetrag);

                    XmlSerializerNamespaces oNamespaces = new XmlSerializerNamespaces();
                    oNamespaces.Add(String.Empty, String.Empty);

                    sRequest = def.Get_ResponseXml(oXmLSerializer, oSetValueRQ, oNamespaces, "UTF-8");
                    sResponse = def.Send_Request("https://api.giftcard-service.example/api/Order/SetOrder", sRequest.Substring(39), "ibe-client", "YOUR_VOUCHER_API_PASSWORD", "text/xml", false, null, "POST", "", null, false, "");

                    def.Write_ProtokollWebservice("IBE", sRequest, "SetValueRQ", "https://api.giftcard-service.example/api/Order/SetOrder Request", sHotelId, "Voucher", null, null);
                    def.Write_ProtokollWebservice("IBE", sResponse, "SetValueRQ", "https://api.giftcard-service.example/api/Order/SetOrder Response", sHotelId, "Voucher", null, null);


                    // A null response throws on ToUpper, which is caught, logged and returns
                    // false.
                    if (sResponse.ToUpper().Contains("ERROR") == false)
                    {
                        //Info zurückgegeben
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                def.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Sends a reversal of the given amount for the voucher. It returns nothing, so the caller
        /// cannot tell success from failure, and exceptions are only logged.
        /// </summary>
        public void Delete_GutscheinZahlung(String sHotelId, String sGutscheinNr, Double dGutscheinBetrag)
        {
            String sRequest;
            String sResponse;
            Functions def = new Functions();

            try
            {
                // The same guard as in Set_GutscheinZahlung applies: without a number or a
                // positive amount, no reversal is sent.
                if (sGutscheinNr != null && dGutscheinBetrag > 0)
                {
                    XmlSerializer oXmLSerializer = new XmlSerializer(typeof(ReversalRQ));
                    ReversalRQ oReversalRQ = new ReversalRQ();

                    oReversalRQ.ReversalCustomerID = new CustomerID();
                    oReversalRQ.ReversalCustomerID.sId = def.Get_HotelIdSystem(sHotelId, "VOUCHER");

                    oReversalRQ.ReversalID = new OrderID();
                    oReversalRQ.ReversalID.sId = sGutscheinNr;

                    oReversalRQ.ReversalValue = new OrderValue();
                    // The amount is formatted the same way as in Set_GutscheinZahlung.
                    oReversalRQ.ReversalValue.sValue = Convert.ToString(dGutscheinBetrag);

                    XmlSerializerNamespaces oNamespaces = new XmlSerializerNamespaces();
                    oNamespaces.Add(String.Empty, String.Empty);

                    sRequest = def.Get_ResponseXml(oXmLSerializer, oReversalRQ, oNamespaces, "UTF-8");
                    sResponse = def.Send_Request("https://api.giftcard-service.example/api/Order/SetReversal", sRequest.Substring(39), "ibe-client", "YOUR_VOUCHER_API_PASSWORD", "text/xml", false, null, "POST", "", null, false, "");

                    def.Write_ProtokollWebservice("IBE", sRequest, "ReversalRQ", "https://api.giftcard-service.example/api/Order/SetReversal Request", sHotelId, "Voucher", null, null);
                    // The response is only logged and is not checked for an error.
                    def.Write_ProtokollWebservice("IBE", sResponse, "ReversalRQ", "https://api.giftcard-service.example/api/Order/SetReversal Response", sHotelId, "Voucher", null, null);
                }
            }
            catch (Exception ex)
            {
                def.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}

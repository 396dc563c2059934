/*
 * Books travel insurance for a hotel booking with an external insurer over SOAP, in two steps.
 * Get_Tarife turns the booking's active rooms, guests and total price into a plan-search request
 * and returns the parsed offers in an Allianz.AllianzIBE, together with the booker's data, the
 * covered trips and the guest list. The caller must then set sPlanID, sServiceID and the bank or
 * card fields on that object before calling Set_Tarif, which picks the chosen plan and service and
 * sends the book request. Both methods build, send and log through Send_Anfrage. They then cut the
 * response element out of the SOAP reply and deserialize it.
 */
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace IxneDex.BusinessLayer.IBE.V5
{
    /// <summary>
    /// Holds no state; each call creates its own Functions helper, so instances can be shared or
    /// created per call.
    /// </summary>
    public class AllianzFunctions
    {
        public AllianzFunctions()
        { }

        /// <summary>
        /// Returns null when the object is null, has no offers or plan ID, or when the plan or
        /// service is not found in the offers; exceptions are logged and rethrown, unlike
        /// Get_Tarife.
        /// </summary>
        public Allianz.TarifBuchenResponse.Elvia_InsuranceBookRS Set_Tarif(Allianz.AllianzIBE AllianzIBE_Temp)
        {
            Functions fGlobalFunctions = new Functions();

            try
            {
                // Set to true when paying by card; it later selects the card-payment sending path
                // in Send_Anfrage.
                bool bKK = false;

                if(AllianzIBE_Temp != null && AllianzIBE_Temp.Elvia_InsurancePlanSearchRS.AvailablePlans != null && AllianzIBE_Temp.Elvia_InsurancePlanSearchRS.AvailablePlans.AvailablePlan != null
                    && !string.IsNullOrWhiteSpace(AllianzIBE_Temp.sPlanID))
                {
                    // Takes the first offered plan whose PlanID matches the choice; duplicate IDs
                    // resolve to the earliest one.
                    Allianz.TarifeAnzeigenResponse.AvailablePlan AvailablePlan_Temp = AllianzIBE_Temp.Elvia_InsurancePlanSearchRS.AvailablePlans.AvailablePlan.FirstOrDefault(o => o.PlanID == AllianzIBE_Temp.sPlanID);

                    if(AvailablePlan_Temp != null && AvailablePlan_Temp.Quote != null && AvailablePlan_Temp.Quote.Services != null && AvailablePlan_Temp.Quote.Services.Service != null)
                    {
                        // sServiceID is not checked for blank; a blank or unknown ID simply gives
                        // no match and the method returns null.
                        Allianz.TarifeAnzeigenResponse.Service Service_Temp = AvailablePlan_Temp.Quote.Services.Service.FirstOrDefault(o => o.ID == AllianzIBE_Temp.sServiceID);
                        
                        if(Service_Temp != null)
                        {
                            // Demo hotels (per Check_DemoAccount) send Target "Test", all others
                            // "Production"; the request fields already hold the chosen plan's
                            // quote ID and insurer. The trip cost goes as minor units with
                            // DecimalPlaces "2", e.g. 123.45 becomes 12345.
                            Allianz.TarifBuchenRequest.Elvia_InsuranceBookRQ Elvia_InsuranceBookRQ_Temp = new Allianz.TarifBuchenRequest.Elvia_InsuranceBookRQ() { Target = fGlobalFunctions.Check_DemoAccount(AllianzIBE_Temp.sHotelId)==true? "Test":"Production", TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"), Version = "2005.1",
                            POS = new Allianz.TarifBuchenRequest.POS() { Source = new Allianz.TarifBuchenRequest.Source() { AgentDutyCode="", ISOCountry="DE", ISOCurrency="EUR", TerminalID = "HTL129", RequestorID = new Allianz.TarifBuchenRequest.RequestorID() { ID="OTA", Type="5" } } },
                            PlanForBookRQ = new Allianz.TarifBuchenRequest.PlanForBookRQ()
                            {
                                PlanID = AllianzIBE_Temp.sPlanID,
                                QuoteIDRef = AvailablePlan_Temp.Quote.ID,
                                InsuranceCompany = AvailablePlan_Temp.InsuranceCompany,
                                InsCoverageDetail = new Allianz.TarifBuchenRequest.InsCoverageDetail()
                                {
                                    TotalTripCost = new Allianz.TarifBuchenRequest.TotalTripCost()
                                    {
                                        Amount = (AllianzIBE_Temp.dGesamtpreis * 100).ToString(),
                                        CurrencyCode = AllianzIBE_Temp.sWaehrung,
                                        DecimalPlaces = "2"
                                    }
                                },
                                InsuranceCustomer = new Allianz.TarifBuchenRequest.InsuranceCustomer()
                                {
                                    Email = AllianzIBE_Temp.sEmail,
                                    PersonName = new Allianz.TarifBuchenRequest.PersonName() {
                                        NamePrefix = "",
                                        GivenName = AllianzIBE_Temp.sVorname,
                                        Surname = AllianzIBE_Temp.sNachname
                                    },
                                    Telephone = new Allianz.TarifBuchenRequest.Telephone()
                                    {
                                        PhoneNumber = AllianzIBE_Temp.sTelefon
                                    },
                                    Address = new Allianz.TarifBuchenRequest.Address()
                                    {
                                        CityName = AllianzIBE_Temp.sOrt,
                                        CountryName = fGlobalFunctions.Get_Land(AllianzIBE_Temp.enumLand),
                                        PostalCode = AllianzIBE_Temp.sPlz,
                                        StreetNmbr = AllianzIBE_Temp.sStrasse
                                    }
                                }
                            }};

                            // The booked service reuses the quoted service's ID and tariff code so
                            // the insurer can match it to the quote.
                            Allianz.TarifBuchenRequest.Service Service_Temp_Buchen = new Allianz.TarifBuchenRequest.Service() { ID = Service_Temp.ID, QuotedTariff = new Allianz.TarifBuchenRequest.QuotedTariff() { TariffCode = Service_Temp.Tariff.TariffCode } };

                            // Bank debit is used only when IBAN, BIC and account holder are all
                            // non-blank; if any one is missing, the card branch is taken even when
                            // card data is empty too.
                            if (!string.IsNullOrWhiteSpace(AllianzIBE_Temp.sIBAN) && !string.IsNullOrWhiteSpace(AllianzIBE_Temp.sBIC) && !string.IsNullOrWhiteSpace(AllianzIBE_Temp.sKontoinhaber))
                            {
                                Elvia_InsuranceBookRQ_Temp.PlanForBookRQ.InsuranceCustomer.PaymentForm.BankAcct = new Allianz.TarifBuchenRequest.BankAcct() { BankAcctNumber=AllianzIBE_Temp.sIBAN, BankID=AllianzIBE_Temp.sBIC, BankAcctName=AllianzIBE_Temp.sKontoinhaber };
                            }
                            else
                            {
                                bKK = true;
                                
                                // The card number and CVV fields carry tokens, not raw card data;
                                // the expiry string is parsed as a date and sent as month then
                                // two-digit year, e.g. "0327". An unparsable expiry throws and is
                                // logged and rethrown.
                                Elvia_InsuranceBookRQ_Temp.PlanForBookRQ.InsuranceCustomer.PaymentForm.PaymentCard = new Allianz.TarifBuchenRequest.PaymentCard() { CardNumber = AllianzIBE_Temp.sTokenKK, CardCode = AllianzIBE_Temp.sTokenKKCvv, CardHolderName = AllianzIBE_Temp.sKKInhaber, ExpireDate = Convert.ToDateTime(AllianzIBE_Temp.sKKGueltigBis).ToString("MMyy") };
                            }

                            ///Services
                            for (int x = 0; x < Service_Temp.TravelerAllocations.Count; x++)
                            {

                                // Each traveler allocation of the quoted service is copied one to
                                // one, keeping its ID and TravelerIDRef from the search response.
                                Service_Temp_Buchen.TravelerAllocations.Add(new Allianz.TarifBuchenRequest.TravelerAllocation()
                                {
                                    CoInsured = Service_Temp.TravelerAllocations[x].CoInsured,
                                    ID = Service_Temp.TravelerAllocations[x].ID,
                                    TravelerIDRef = Service_Temp.TravelerAllocations[x].TravelerIDRef
                                });
                               

                            }

                            // The request books exactly one service, the one the caller chose.
                            Elvia_InsuranceBookRQ_Temp.PlanForBookRQ.BookServices.Add(Service_Temp_Buchen);

                            // Herr maps to "H" and Frau to "D"; any other salutation leaves the
                            // empty prefix set above.
                            if (AllianzIBE_Temp.enumAnrede == EnumAnrede.Herr)
                            {
                                Elvia_InsuranceBookRQ_Temp.PlanForBookRQ.InsuranceCustomer.PersonName.NamePrefix = "H";
                            }
                            else if(AllianzIBE_Temp.enumAnrede == EnumAnrede.Frau)
                            {
                                Elvia_InsuranceBookRQ_Temp.PlanForBookRQ.InsuranceCustomer.PersonName.NamePrefix = "D";
                            }

                            ///Gäste
                            if (AllianzIBE_Temp.L_Gast != null)
                            {
                                // Covered travelers are numbered 1, 2, 3… in list order across all
                                // rooms; guests default to "D" and become "H" only for Herr.
                                for (int x = 0; x < AllianzIBE_Temp.L_Gast.Count; x++)
                                {
                                    Allianz.TarifBuchenRequest.CoveredTraveler CoveredTraveler_Temp = new Allianz.TarifBuchenRequest.CoveredTraveler() {
                                        ID =( x+1).ToString(),
                                        CoveredPerson = new Allianz.TarifBuchenRequest.CoveredPerson()
                                        {
                                            NamePrefix="D",
                                            GivenName = AllianzIBE_Temp.L_Gast[x].sVorname,
                                            Surname = AllianzIBE_Temp.L_Gast[x].sNachname,
                                            BirthDate = fGlobalFunctions.Get_Datetime(AllianzIBE_Temp.L_Gast[x].sGeburtsdatum).ToString("yyyy-MM-dd")
                                        }
                                    };

                                    if (AllianzIBE_Temp.L_Gast[x].enumAnrede == EnumAnrede.Herr)
                                    {
                                        CoveredTraveler_Temp.CoveredPerson.NamePrefix = "H";
                                    }

                                    // Adds each guest directly to CoveredTravelers, with no check
                                    // for duplicates.
                                    Elvia_InsuranceBookRQ_Temp.PlanForBookRQ.CoveredTravelers.Add(CoveredTraveler_Temp);
                                }
                            }

                            ///Reisedauer
                            if (AllianzIBE_Temp.L_CoveredTrip != null)
                            {
                                for (int x = 0; x < AllianzIBE_Temp.L_CoveredTrip.Count; x++)
                                {
                                    // These trips were prepared by Get_Tarife in the
                                    // booking-request type, so they are added unchanged.
                                    Elvia_InsuranceBookRQ_Temp.PlanForBookRQ.InsCoverageDetail.CoveredTrips.Add(AllianzIBE_Temp.L_CoveredTrip[x]);
                                }
                            }

                            // The request serializer uses the insurer's namespace as its default,
                            // matching the namespace declarations added in Send_Anfrage.
                            System.Xml.Serialization.XmlSerializer XmlSerializer_Temp_Request = new System.Xml.Serialization.XmlSerializer(typeof(Allianz.TarifBuchenRequest.Elvia_InsuranceBookRQ), "http://xml.elvia-merlin.de/2005/");
                            System.Xml.Serialization.XmlSerializer XmlSerializer_Temp_Response = new System.Xml.Serialization.XmlSerializer(typeof(Allianz.TarifBuchenResponse.Elvia_InsuranceBookRS));

                            // bKK is passed as the bDatatrans flag, so card bookings go through
                            // the Datatrans send method.
                            string xml = Send_Anfrage(Elvia_InsuranceBookRQ_Temp, "Elvia_InsuranceBookRQ", XmlSerializer_Temp_Request, bKK, AllianzIBE_Temp.sHotelId);

                            if(xml != null)
                            {
                                ///SOAP-Müll entfernen
                                xml = xml.Substring(xml.ToUpper().IndexOf("<ELVIA_INSURANCEBOOKRS"));
                                // Adding 24, the length of "</ELVIA_INSURANCEBOOKRS>", keeps the
                                // closing tag. The search runs on an upper-cased copy so the tag
                                // is found in any letter case, while the original casing is kept
                                // for deserializing.
                                xml = xml.Substring(0, xml.ToUpper().IndexOf("</ELVIA_INSURANCEBOOKRS") + 24);

                                // The extracted fragment is the bare response element, without the
                                // SOAP envelope, so the response serializer can read it directly.
                                return (Allianz.TarifBuchenResponse.Elvia_InsuranceBookRS)XmlSerializer_Temp_Response.Deserialize(new System.IO.StringReader(xml)); ;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // The error is logged with the class and method name before being rethrown to the
                // caller.
                fGlobalFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/IBE", (this.GetType()).ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null input, a null reply or any exception, which is logged and
        /// swallowed. The returned object does not yet hold the chosen plan, service or payment
        /// data that Set_Tarif needs.
        /// </summary>
        public Allianz.AllianzIBE Get_Tarife(IBE IBE_Temp)
        {
            Functions fGlobalFunctions = new Functions();

            try
            {
                if(IBE_Temp != null)
                {
                    // Filled by the currency switch below and reused both in the request and in
                    // the returned object.
                    string sWaehrung = "";

                    Allianz.TarifeAnzeigenRequest.Elvia_InsurancePlanSearchRQ Elvia_InsurancePlanSearchRQ_temp = new Allianz.TarifeAnzeigenRequest.Elvia_InsurancePlanSearchRQ()
                    { Target = fGlobalFunctions.Check_DemoAccount(IBE_Temp.sHotelId) == true ?"Test":"Production", TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"), Version = "2005.1",
                    POS = new Allianz.TarifeAnzeigenRequest.POS() { Source = new Allianz.TarifeAnzeigenRequest.Source() { AgentDutyCode="",ISOCountry = "DE", ISOCurrency = "EUR", TerminalID = "HTL129", RequestorID = new Allianz.TarifeAnzeigenRequest.RequestorID() { ID="OTA",Type="5" } } }};


                    ///Reisedauer
                    if (IBE_Temp.List_BuchbareZimmer != null)
                    {
                        // Adds one covered trip per active room. Each trip has the same arrival,
                        // departure and hotel country, so two active rooms give two identical
                        // trips.
                        for (int x = 0; x < IBE_Temp.List_BuchbareZimmer.Count; x++)
                        {
                            if (IBE_Temp.List_BuchbareZimmer[x].bAktiv == true)
                            {
                                Elvia_InsurancePlanSearchRQ_temp.SearchTripInfo.CoveredTrips.Add(
                                    new Allianz.TarifeAnzeigenRequest.CoveredTrip()
                                    {
                                        Start = IBE_Temp.Anreise.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
                                        End = IBE_Temp.Abreise.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
                                        TravelType = "OTHER",
                                        Destinations = new List<Allianz.TarifeAnzeigenRequest.Destination>()
                                        {
                                            new Allianz.TarifeAnzeigenRequest.Destination() { DestinationCategory = new Allianz.TarifeAnzeigenRequest.DestinationCategory() { Country = fGlobalFunctions.Get_Land(IBE_Temp.enumHotelLand)} }
                                        }
                                    }
                                );
                            }
                        }
                    }

                    // Maps the booking currency to an ISO code; any value not listed falls back to
                    // "EUR".
                    switch(IBE_Temp.enumWaehrung)
                    {
                        case Allgemein.EnumWaehrung.Euro:
                            sWaehrung = "EUR";
                            break;
                        case Allgemein.EnumWaehrung.Dollar:
                            sWaehrung = "USD";
                            break;
                        case Allgemein.EnumWaehrung.BritischePfund:
                            sWaehrung = "GBP";
                            break;
                        case Allgemein.EnumWaehrung.SchweizerFranken:
                            sWaehrung = "CHF";
                            break;
                        default:
                            sWaehrung = "EUR";
                            break;
                    }

                    if(IBE_Temp.List_BuchbareZimmer != null)
                    {
                        for(int x = 0; x < IBE_Temp.List_BuchbareZimmer.Count; x++)
                        {
                            // Inactive rooms, and rooms without a guest list, add no travelers.
                            if(IBE_Temp.List_BuchbareZimmer[x].bAktiv == true && IBE_Temp.List_BuchbareZimmer[x].List_Gaeste != null)
                            {
                                for(int y = 0; y < IBE_Temp.List_BuchbareZimmer[x].List_Gaeste.Count; y++)
                                {
                                    // The traveler ID joins the room number and the guest number
                                    // as text, e.g. room 2, guest 3 gives "23".
                                    Elvia_InsurancePlanSearchRQ_temp.SearchTravInfo.SearchTravelers.Add(new Allianz.TarifeAnzeigenRequest.SearchTraveler() { ID = (x + 1).ToString() + (y + 1).ToString() });
                                }
                            }
                        }
                    }

                    // Converts the price to minor units with no decimals. For example, 1234.5
                    // becomes 123450, formatted "123.450" under a culture that groups thousands
                    // with a period, and then "123450" once the periods are removed. Under a
                    // culture that groups with a comma the comma would stay.
                    Elvia_InsurancePlanSearchRQ_temp.SearchTripInfo.TotalTripCost.Amount = ((IBE_Temp.dGesamtpreis * 100).ToString("N0")).Replace(".","");
                    Elvia_InsurancePlanSearchRQ_temp.SearchTripInfo.TotalTripCost.DecimalPlaces = "2";
                    Elvia_InsurancePlanSearchRQ_temp.SearchTripInfo.TotalTripCost.CurrencyCode = sWaehrung;

                    // Minimum and maximum travelers are both the number of guests counted above,
                    // so the search asks for plans for exactly that group size.
                    Elvia_InsurancePlanSearchRQ_temp.SearchTravInfo.MinTravelers = Elvia_InsurancePlanSearchRQ_temp.SearchTravInfo.SearchTravelers.Count.ToString();
                    Elvia_InsurancePlanSearchRQ_temp.SearchTravInfo.MaxTravelers = Elvia_InsurancePlanSearchRQ_temp.SearchTravInfo.MinTravelers;

                    System.Xml.Serialization.XmlSerializer XmlSerializer_Temp_Request = new System.Xml.Serialization.XmlSerializer(typeof(Allianz.TarifeAnzeigenRequest.Elvia_InsurancePlanSearchRQ), "http://xml.elvia-merlin.de/2005/");
                    System.Xml.Serialization.XmlSerializer XmlSerializer_Temp_Response = new System.Xml.Serialization.XmlSerializer(typeof(Allianz.TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS));
                    // Searches are always sent with the flag false, so they never use the
                    // card-payment sending path.
                    string xml = Send_Anfrage(Elvia_InsurancePlanSearchRQ_temp, "Elvia_InsurancePlanSearchRQ", XmlSerializer_Temp_Request, false, IBE_Temp.sHotelId);

                    if(xml != null)
                    {
                        ///SOAP-Müll entfernen
                        xml = xml.Substring(xml.ToUpper().IndexOf("<ELVIA_INSURANCEPLANSEARCHRS")); 
                        // Adding 30, the length of "</ELVIA_INSURANCEPLANSEARCHRS>", keeps the
                        // closing tag in the extracted fragment.
                        xml = xml.Substring(0, xml.ToUpper().IndexOf("</ELVIA_INSURANCEPLANSEARCHRS")+ 30);

                        Allianz.TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS Elvia_InsurancePlanSearchRS_Temp = (Allianz.TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS)XmlSerializer_Temp_Response.Deserialize(new System.IO.StringReader(xml));

                        // Carries the offers plus the booker's contact details, currency and hotel
                        // data forward, so Set_Tarif can build the book request without the
                        // original IBE object.
                        Allianz.AllianzIBE AllianzIBE_Temp = new Allianz.AllianzIBE()
                        {
                            Elvia_InsurancePlanSearchRS = Elvia_InsurancePlanSearchRS_Temp,
                            sResNr = IBE_Temp.sReservierungsNr,
                            dGesamtpreis = IBE_Temp.dGesamtpreis,
                            sWaehrung = sWaehrung,                          
                            enumAnrede = IBE_Temp.enumBestellerAnrede,
                            enumLand = IBE_Temp.enumBestellerLand,
                            sEmail = IBE_Temp.sBestellerEmail,
                            sNachname = IBE_Temp.sBestellerNachname,
                            sOrt = IBE_Temp.sBestellerOrt,
                            sPlz = IBE_Temp.sBestellerPlz,
                            sStrasse = IBE_Temp.sBestellerStrasse,
                            sTelefon = IBE_Temp.sBestellerTelefon,
                            sVorname = IBE_Temp.sBestellerVorname,
                            sHotelId = IBE_Temp.sHotelId,
                            sSprache = IBE_Temp.sSprache,
                            sLogo = IBE_Temp.sLogo,
                            sHomepage = IBE_Temp.sHomepage,
                            enumHotelLand = IBE_Temp.enumHotelLand
                        };

                        if (IBE_Temp.List_BuchbareZimmer != null)
                        {
                            for (int x = 0; x < IBE_Temp.List_BuchbareZimmer.Count; x++)
                            {
                                if (IBE_Temp.List_BuchbareZimmer[x].bAktiv == true)
                                {
                                    // Builds the same trips again in the booking-request type, one
                                    // per active room, so that Set_Tarif can add them to its
                                    // request without any conversion.
                                    AllianzIBE_Temp.L_CoveredTrip.Add(
                                        new Allianz.TarifBuchenRequest.CoveredTrip()
                                        {
                                            Start = IBE_Temp.Anreise.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
                                            End = IBE_Temp.Abreise.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
                                            TravelType = "OTHER",
                                            Destinations = new List<Allianz.TarifBuchenRequest.Destination>()
                                            {
                                            new Allianz.TarifBuchenRequest.Destination() { DestinationCategory = new Allianz.TarifBuchenRequest.DestinationCategory() { Country = fGlobalFunctions.Get_Land(IBE_Temp.enumHotelLand)} }
                                            }
                                        }
                                    );


                                    if (IBE_Temp.List_BuchbareZimmer[x].List_Gaeste != null)
                                    {
                                        // Guests of all active rooms are flattened into one list
                                        // in room order; Set_Tarif numbers them from this order.
                                        AllianzIBE_Temp.L_Gast.AddRange(IBE_Temp.List_BuchbareZimmer[x].List_Gaeste);
                                    }
                                }
                            }
                        }

                        return AllianzIBE_Temp;
                    }
                }
            }
            catch (Exception ex)
            {
                fGlobalFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/IBE", (this.GetType()).ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Serializes objElvia, wraps it in a SOAP envelope and posts it, logging both request and
        /// reply under sKlasse and the hotel. It returns the raw reply text, or "" after logging an
        /// exception.
        /// </summary>
        private string Send_Anfrage(object objElvia, string sKlasse, System.Xml.Serialization.XmlSerializer XmlSerializer_Temp, bool bDatatrans, string sHotelId)
        {
            Functions fGlobalFunctions = new Functions();

            try
            {
                System.Xml.Serialization.XmlSerializerNamespaces xmlSerializerNamespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
                // The insurer namespace is added as the default (empty prefix), so the request
                // elements are written without a prefix.
                xmlSerializerNamespaces.Add(string.Empty, "http://xml.elvia-merlin.de/2005/");
                xmlSerializerNamespaces.Add("env", "http://schemas.xmlsoap.org/soap/envelope/");

                // Get_ResponseXml serializes the object to text with the given namespaces and
                // UTF-8 encoding.
                string sRequest = fGlobalFunctions.Get_ResponseXml(XmlSerializer_Temp, objElvia, xmlSerializerNamespaces, "UTF-8");
                sRequest = sRequest.Substring(39); ///<?xml version="1.0" encoding="UTF-8"?>

                // The envelope is assembled by hand: an empty header, with the body holding the
                // serialized request element.
                string sSOAPRequest = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ns=\"http://xml.elvia-merlin.de/2005/\">";
                sSOAPRequest = sSOAPRequest + "<soapenv:Header />";
                sSOAPRequest = sSOAPRequest + "<soapenv:Body>";
                sSOAPRequest = sSOAPRequest + sRequest;
                sSOAPRequest = sSOAPRequest + "</soapenv:Body>";
                sSOAPRequest = sSOAPRequest + "</soapenv:Envelope>";

                string sResult = "";

                // The insurer's address is the setting "AllianzServiceUrl" (appSettings); without it,
                // its test address.
                string sUrl = "https://ota-test.elviab2b.de/ota/services/Ota_Service";
                // A setting that is present but empty is still used, since only null falls back to
                // the default address.
                if (ConfigurationManager.AppSettings["AllianzServiceUrl"] != null)
                {
                    sUrl = ConfigurationManager.AppSettings["AllianzServiceUrl"];
                }

                // Card bookings use the Datatrans send method; every other call uses the plain
                // Send_Request.
                if (bDatatrans == true)///Testzugang (Datatrancs)
                {
                    ///Link zum TEST schleif 
                    sResult = fGlobalFunctions.Send_RequestDatatransTEST(sUrl, sSOAPRequest, "", "", "text/xml");
                }
                else
                {
                    sResult = fGlobalFunctions.Send_Request(sUrl, sSOAPRequest, "", "", "text/xml");
                }

                // Only the inner request, without the envelope, is logged; the reply is logged as
                // received.
                fGlobalFunctions.Write_ProtokollWebservice("IBE", sRequest, sKlasse, sUrl + " Request", sHotelId, "Allianz");
                fGlobalFunctions.Write_ProtokollWebservice("IBE", sResult, sKlasse, sUrl + " Response", sHotelId, "Allianz");

                return sResult;
            }
            catch (Exception ex)
            {
                fGlobalFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/IBE", (this.GetType()).ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Returns an empty string rather than null, so callers' null checks do not catch a
                // failed send.
                return "";
            }
        }
    }
}

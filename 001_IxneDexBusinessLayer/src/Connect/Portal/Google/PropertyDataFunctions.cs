/*
 * Builds a Google property data update for one hotel and posts it as XML, then removes mapping
 * entries whose category or rate-plan options no longer exist. Update_PropertyData loads the
 * hotel's categories, options and cancellation periods. It turns each category into a RoomData
 * entry and each valid mapped rate plan into a PackageData entry, serializes the transaction, and
 * logs the request and response around the HTTP call. Before a fixed cutoff date it also collects
 * open availability restrictions per room and rate plan, and SendStopSellRemove posts them after
 * the cleanup. Check_Stornofristen supplies the refund deadline, and Add_Text wraps each localized
 * string.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Stateless: each call creates its own helper objects, so instances keep no data between
    /// calls.
    /// </summary>
    public class PropertyDataFunctions
    {
        #region Constructor / Destructor

        public PropertyDataFunctions()
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// Method to support PropertyData update. see also https://developers.google.com/hotels/hotel-prices/guides/property-data-updates
        /// </summary>
        /// <param name="Google_Temp"></param>
        /// <returns></returns>
        public bool Update_PropertyData(ref Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp, bool bAddRates = true)
        {
            Functions F = new();
            SqlFunctions SQL = new();
            // Declared outside the try block so the support mail at the end can include whatever
            // request and response XML existed when an exception occurred; both stay empty if the
            // failure came before serialization.
            string sRequestXml = "";
            string sResponseXml = "";

            try
            {
                AllgemeinFunctions Allg_Funk = new();
                KategorieFunctions Katgorie_Funk = new();
                MappingFunctions Mapping_Funk = new();
                GoogleFunctions Google_Funk = new();
                HpVpZuschlagDatenFunctions HpVp_Funk = new();
                HotDealFunctions HotDeal_Funk = new();
                Fruehbucher_LastMinuteFunctions FruehbLM_Funk = new();
                BonusFunctions Bonus_Funk = new();
                KurzzeitFunctions kz_Funk = new();

                // Used only in the cleanup steps, where Delete_Rates removes the rate mappings for
                // each category and rate-plan pair before the matching MAPPINGCODES row is
                // deleted.
                OTA_HotelRateAmountNotifRQFunctions OTAHotelRate_Funk = new();

                // Variables
                OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp = new()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    Pos = new OTA_HotelAvailNotifRQ.Pos()
                    {
                        Source = new OTA_HotelAvailNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle

                            }
                        }
                    },
                    AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                    {
                        HotelCode = Google_Temp.sHotelId
                    }
                };

                // Daten holen
                Allgemein Allg_Temp = Allg_Funk.Get_Allgemein(Google_Temp.sHotelId);
                // The image directory is built from the BilderVerzeichnis app setting plus
                // "Images\" and the hotel id. The category list also drives the cleanup below,
                // which compares mapped categories against it.
                List<Kategorie> List_Kategorien = Katgorie_Funk.Get_Kategorieliste(Google_Temp.sHotelId, true, ConfigurationManager.AppSettings["BilderVerzeichnis"] + "Images\\" + Google_Temp.sHotelId);
                Mapping_Funk.Get_MappingListe(Google_Temp.sHotelId, "GOOGLEHOTELS", Google_Temp.Id.ToString());
                List<Kurzzeit> List_Kurzzeit = kz_Funk.Get_KurzzeitListe(Google_Temp.sHotelId);
                List<Bonus> List_Bonus = Bonus_Funk.Get_BonusListe(Google_Temp.sHotelId);
                List<Fruehbucher_LastMinute> List_Fruehb_lastm = FruehbLM_Funk.Get_FruehbucherLastminuteListe(Google_Temp.sHotelId);
                HotDealListe HotDeal_Temp = HotDeal_Funk.Get_HotDealListe(Google_Temp.sHotelId);
                List<HpVpZuschlagDaten> List_HpVp = HpVp_Funk.Get_HpVpZuschlaege(Google_Temp.sHotelId);
                // Only the property data upload depends on this check. The category and rate-plan
                // cleanup and the restriction upload further down run whether or not the general
                // data and the category list were loaded.
                if (Allg_Temp != null && List_Kategorien != null)
                {
                    #region Stornofristen holen

                    // Defaults apply when no cancellation row sets a longer period: 0 days, hour
                    // 24 meaning no specific hour, and a deadline time of "23:59".
                    int iStornofristTage = 0;
                    int iStornofristUhrzeit = 24;
                    string sStornofristUhrzeit = "23:59";

                    // Both values are passed by ref and are overwritten only by the row with the
                    // longest period, so the defaults survive when the table has no matching rows.
                    Check_Stornofristen(ref iStornofristTage, ref iStornofristUhrzeit, Google_Temp.sHotelId);

                    // The day count is capped at 330 before it is sent, so a stored period of 400
                    // days is reported as 330.
                    if (iStornofristTage > 330)
                    {
                        iStornofristTage = 330;
                    }

                    // Only hours 1 to 23 replace "23:59". Check_Stornofristen yields 10 to 20, or
                    // 0 for an unmapped hour, or leaves 24. An hour of 18 gives "18:00", while 0
                    // and 24 keep "23:59".
                    if (iStornofristUhrzeit < 24 && iStornofristUhrzeit > 0)
                    {
                        sStornofristUhrzeit = iStornofristUhrzeit + ":00";
                    }

                    #endregion

                    #region Properties setzen

                    // Id uses the same timestamp format as the restriction EchoToken, down to
                    // ten-thousandths of a second. Action "overlay" and the hotel id as Property
                    // are set whether or not rooms and packages are added.
                    PropertyData.Transaction PropertyData_Temp = new()
                    {
                        TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        Id = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                        PartnerId = Common.sSystemNameGoogle,
                        PropertyDataSet = new PropertyData.PropertyDataSet()
                        {
                            Action = "overlay",
                            Property = Google_Temp.sHotelId
                        }
                    };

                    #region Kategorien / RoomData

                    // When bAddRates is false, the transaction carries no RoomData and no
                    // PackageData and no restrictions are collected, so only the empty property
                    // data set is sent.
                    if (bAddRates)
                    {
                        // One RoomData entry per category. The category Guid becomes RoomId, and
                        // its iMax value becomes Capacity.
                        for (int i = 0; i < List_Kategorien.Count; i++)
                        {
                            PropertyData.RoomData RoomData_Temp = new()
                            {
                                RoomId = List_Kategorien[i].Id.ToString(),
                                Capacity = List_Kategorien[i].iMax.ToString()
                            };

                            // Namen / Beschreibungen
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBezDe))
                            {
                                // Each language is added only when its text is not blank, always
                                // in the order de, dk, en, es, fr, it, nl, pl. The codes are
                                // passed exactly as written here.
                                RoomData_Temp.Name.Add(Add_Text(List_Kategorien[i].sBezDe, "de", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBezDk))
                            {
                                RoomData_Temp.Name.Add(Add_Text(List_Kategorien[i].sBezDk, "dk", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBezEn))
                            {
                                RoomData_Temp.Name.Add(Add_Text(List_Kategorien[i].sBezEn, "en", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBezEs))
                            {
                                RoomData_Temp.Name.Add(Add_Text(List_Kategorien[i].sBezEs, "es", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBezFr))
                            {
                                RoomData_Temp.Name.Add(Add_Text(List_Kategorien[i].sBezFr, "fr", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBezIt))
                            {
                                RoomData_Temp.Name.Add(Add_Text(List_Kategorien[i].sBezIt, "it", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBezNl))
                            {
                                RoomData_Temp.Name.Add(Add_Text(List_Kategorien[i].sBezNl, "nl", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBezPl))
                            {
                                RoomData_Temp.Name.Add(Add_Text(List_Kategorien[i].sBezPl, "pl", Google_Temp.sHotelId));
                            }

                            // Descriptions follow the same rule as names: blank texts are skipped,
                            // and each remaining text is tagged with its fixed language code.
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBesDe))
                            {
                                RoomData_Temp.Description.Add(Add_Text(List_Kategorien[i].sBesDe, "de", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBesDk))
                            {
                                RoomData_Temp.Description.Add(Add_Text(List_Kategorien[i].sBesDk, "dk", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBesEn))
                            {
                                RoomData_Temp.Description.Add(Add_Text(List_Kategorien[i].sBesEn, "en", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBesEs))
                            {
                                RoomData_Temp.Description.Add(Add_Text(List_Kategorien[i].sBesEs, "es", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBesFr))
                            {
                                RoomData_Temp.Description.Add(Add_Text(List_Kategorien[i].sBesFr, "fr", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBesIt))
                            {
                                RoomData_Temp.Description.Add(Add_Text(List_Kategorien[i].sBesIt, "it", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBesNl))
                            {
                                RoomData_Temp.Description.Add(Add_Text(List_Kategorien[i].sBesNl, "nl", Google_Temp.sHotelId));
                            }
                            if (!string.IsNullOrWhiteSpace(List_Kategorien[i].sBesPl))
                            {
                                RoomData_Temp.Description.Add(Add_Text(List_Kategorien[i].sBesPl, "pl", Google_Temp.sHotelId));
                            }

                            // Bilder
                            if (List_Kategorien[i].L_B != null && List_Kategorien[i].L_B.Count > 0)
                            {
                                // The photo list is created only when the category has at least
                                // one image. Categories without images leave PhotoUrl as the model
                                // initialises it.
                                RoomData_Temp.PhotoUrl = new List<PropertyData.PhotoUrl>();

                                for (int j = 0; j < List_Kategorien[i].L_B.Count; j++)
                                {
                                    // The address is a fixed base path followed by hotel id,
                                    // category id and image file name, separated by slashes. These
                                    // are the same parts that name the local image directory
                                    // above.
                                    RoomData_Temp.PhotoUrl.Add(new PropertyData.PhotoUrl()
                                    {
                                        Url = "https://ibe.reservations.example/Images/" + Google_Temp.sHotelId + @"/" + List_Kategorien[i].Id.ToString() + @"/" + List_Kategorien[i].L_B[j].sName,
                                        Description = new List<PropertyData.Text>()
                                        {
                                            new()
                                            {
                                                // The file name doubles as the photo description and
                                                // is always tagged as German, whatever the file name
                                                // contains.
                                                Content = List_Kategorien[i].L_B[j].sName,
                                                Language = "de"
                                            }
                                        },
                                    });
                                }
                            }

                            PropertyData_Temp.PropertyDataSet.RoomData.Add(RoomData_Temp);
                        }

                        #endregion

                        #region Ratenpläne / PackageData

                        // Each entry in L_MHS is a mapped rate plan. It becomes a package only if
                        // every option it references still exists, and for hot deal,
                        // early-booking, bonus and short-stay options, is also active.
                        if (Google_Temp.L_MHS != null)
                        {
                            for (int i = 0; i < Google_Temp.L_MHS.Count; i++)
                            {
                                // bAdd marks the plan as valid. sAdd collects German labels of the
                                // referenced options for the package name. bNonRefundable is set
                                // only by a hot deal.
                                bool bAdd = true;
                                string sAdd = "";
                                bool bNonRefundable = false;

                                // A board option only has to exist in the surcharge list; unlike
                                // the other options, no active flag is checked.
                                if (Google_Temp.L_MHS[i].VId != Guid.Empty)
                                {
                                    sAdd += "Verpflegung, ";
                                    Guid VerpflegungID = Google_Temp.L_MHS[i].VId;
                                    if ((from o in List_HpVp where o.Id == VerpflegungID select o).FirstOrDefault() == null)
                                    {
                                        bAdd = false;
                                    }
                                }
                                // A referenced hot deal makes the whole package non-refundable,
                                // even if the plan also has other options.
                                if (Google_Temp.L_MHS[i].HdId != Guid.Empty)
                                {
                                    bNonRefundable = true;
                                    sAdd += "Hot-Deal, ";
                                    Guid HotDealID = Google_Temp.L_MHS[i].HdId;
                                    HotDeal HotDeal_Temp2 = (from o in HotDeal_Temp.List_HotDeal where o.Id == HotDealID select o).FirstOrDefault();
                                    if (HotDeal_Temp2 == null || (HotDeal_Temp2 != null && !HotDeal_Temp2.bAktiv))
                                    {
                                        bAdd = false;
                                    }
                                }
                                // Early-booking/last-minute, bonus and short-stay options are each
                                // rejected if they are missing or inactive.
                                if (Google_Temp.L_MHS[i].FId != Guid.Empty)
                                {
                                    sAdd += "Frühbucher/Last-Minute, ";
                                    Guid FruehbucherId = Google_Temp.L_MHS[i].FId;
                                    Fruehbucher_LastMinute Fruehb_Temp = (from o in List_Fruehb_lastm where o.Id == FruehbucherId select o).FirstOrDefault();
                                    if (Fruehb_Temp == null || (Fruehb_Temp != null && !Fruehb_Temp.bAktiv))
                                    {
                                        bAdd = false;
                                    }
                                }
                                if (Google_Temp.L_MHS[i].BId != Guid.Empty)
                                {
                                    sAdd += "Bonus-Programm, ";
                                    Guid BonusId = Google_Temp.L_MHS[i].BId;
                                    Bonus Bonus_temp = (from o in List_Bonus where o.Id == BonusId select o).FirstOrDefault();
                                    if (Bonus_temp == null || (Bonus_temp != null && !Bonus_temp.bAktiv))
                                    {
                                        bAdd = false;
                                    }
                                }
                                if (Google_Temp.L_MHS[i].KzId != Guid.Empty)
                                {
                                    sAdd += "Kurzzeit-Aufpreis, ";
                                    Guid KurzzeitId = Google_Temp.L_MHS[i].KzId;
                                    Kurzzeit Kz_Temp = (from o in List_Kurzzeit where o.Id == KurzzeitId select o).FirstOrDefault();
                                    if (Kz_Temp == null || (Kz_Temp != null && !Kz_Temp.bAktiv))
                                    {
                                        bAdd = false;
                                    }
                                }
                                // Removes the trailing ", " from the label list. For example,
                                // "Verpflegung, Hot-Deal, " becomes "Verpflegung, Hot-Deal".
                                sAdd = sAdd.Substring(0, sAdd.Length - 2);

                                // Invalid plans are just left out of this upload. They are removed
                                // from the mapping later by the rate-plan cleanup, which repeats
                                // these checks and also checks KId.
                                if (bAdd)
                                {

                                    PropertyData.PackageData PackageData_Temp = new()
                                    {
                                        PackageId = Google_Temp.L_MHS[i].Id.ToString(),
                                        Name = new List<PropertyData.Text>()
                                    {
                                        Add_Text(sAdd, "de", Google_Temp.sHotelId)
                                    },
                                    };

                                    // Refundable is filled in on an object the PackageData model
                                    // already provides.
                                    if (bNonRefundable)
                                    {
                                        PackageData_Temp.Refundable.Available = "false";
                                    }
                                    else
                                    {
                                        PackageData_Temp.Refundable.Available = "true";
                                        // Refundable packages use the hotel-wide deadline from
                                        // Check_Stornofristen, so every refundable package gets
                                        // the same days and time.
                                        PackageData_Temp.Refundable.RefundableUntilDays = iStornofristTage.ToString();
                                        PackageData_Temp.Refundable.RefundableUntilTime = sStornofristUhrzeit;
                                    }


                                    // Each package allows every category of the hotel, whichever
                                    // category the mapping entry itself refers to.
                                    for (int j = 0; j < List_Kategorien.Count; j++)
                                    {

                                        PackageData_Temp.AllowableRoomID.Add(new()
                                        {
                                            Content = List_Kategorien[j].Id.ToString()
                                        });


#pragma warning disable CA1416 // Validate platform compatibility
                                        // Start new service part
                                        if (DateTime.Now.Date < new DateTime(2024, 01, 15))
                                        {
                                            // Before the cutoff date, each category and package
                                            // pair also adds an open restriction.
                                            // SendStopSellRemove sends these at the end of the
                                            // method.
                                            Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(AddRate(List_Kategorien[j].Id.ToString(), Google_Temp.L_MHS[i].Id.ToString()));
                                        }
                                        // End new service part
#pragma warning restore CA1416 // Validate platform compatibility


                                    }
                                    PropertyData_Temp.PropertyDataSet.PackageData.Add(PackageData_Temp);
                                }
                            }
                        }

                        #endregion
                    }

                    // Serialized as UTF-8. The request is logged before sending and the response
                    // after, both under the "PropertyData" label with the hotel id.
                    XmlSerializer SerPropertyData = new(typeof(PropertyData.Transaction));
                    sRequestXml = F.Get_ResponseXml(SerPropertyData, PropertyData_Temp, null, "UTF-8");
                    F.Write_ProtokollWebservice("Connect", sRequestXml, "PropertyData", "https://www.google.com/travel/hotels/uploads/property_data Request", Google_Temp.sHotelId, "Google");
                    sResponseXml = F.Send_Request("https://www.google.com/travel/hotels/uploads/property_data", sRequestXml, "", "", "application/xml");
                    F.Write_ProtokollWebservice("Connect", sResponseXml, "PropertyData", "https://www.google.com/travel/hotels/uploads/property_data Response", Google_Temp.sHotelId, "Google");

                    #endregion
                }

                // Kategorien löschen die nicht mehr gefunden werden können, gelöschte Kategorien
                if (Google_Temp.L_K != null)
                {
                    // Mapped categories whose KId no longer matches a loaded category are
                    // unmapped. Entries with an empty KId are skipped.
                    for (int i = 0; i < Google_Temp.L_K.Count; i++)
                    {
                        if (Google_Temp.L_K[i].KId != Guid.Empty)
                        {
                            Guid KategorieId = Google_Temp.L_K[i].KId;
                            Kategorie Kat_Temp = (from o in List_Kategorien where o.Id == KategorieId select o).FirstOrDefault();
                            // The rate mappings for the missing category are removed once per
                            // mapped rate plan. If L_MHS is null, neither these deletions nor the
                            // MAPPINGCODES row deletion happens.
                            if (Kat_Temp == null && Google_Temp.L_MHS != null)
                            {
                                for (int j = 0; j < Google_Temp.L_MHS.Count; j++)
                                {
                                    // Kategorien in Google_MAPPINGCODES (daher OTAHotelRate_Funk) löschen
                                    OTAHotelRate_Funk.Delete_Rates(Google_Temp.sHotelId, KategorieId.ToString(), Google_Temp.L_MHS[j].Id.ToString());
                                }

                                // dann in MAPPINGCODES löschen
                                SQL.Save_DataToDatabase("delete from MAPPINGCODES where ID='" + Google_Temp.L_K[i].Id.ToString() + "'");
                                // Decrementing i after RemoveAt makes the loop re-check the same
                                // index, which now holds the next entry. For example, removing
                                // index 2 of 5 revisits index 2, which held the former index 3.
                                Google_Temp.L_K.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                }

                // MAPPING_HOTEL_BASE Ratenpläne löschen die nicht mehr gefunden werden können, gelöschte Zusatzoptionen
                if (Google_Temp.L_MHS != null)
                {
                    // Runs after the category cleanup, so L_K here only holds categories that
                    // still exist. A plan is kept only if every option it references passes its
                    // check.
                    for (int i = 0; i < Google_Temp.L_MHS.Count; i++)
                    {
                        bool bFind = true;

                        // Unlike the package loop above, this loop also rejects a plan whose own
                        // category is gone. Each later check runs only while bFind is still true.
                        if (Google_Temp.L_MHS[i].KId != Guid.Empty)
                        {
                            Guid KategorieId = Google_Temp.L_MHS[i].KId;
                            Kategorie Kat_Temp = (from o in List_Kategorien where o.Id == KategorieId select o).FirstOrDefault();
                            if (Kat_Temp == null)
                            {
                                bFind = false;
                            }
                        }
                        if (Google_Temp.L_MHS[i].VId != Guid.Empty && bFind)
                        {
                            Guid VerpflegungID = Google_Temp.L_MHS[i].VId;
                            if ((from o in List_HpVp where o.Id == VerpflegungID select o).FirstOrDefault() == null)
                            {
                                bFind = false;
                            }
                        }
                        // A missing hot-deal list, a missing hot deal or an inactive hot deal all
                        // reject the plan.
                        if (Google_Temp.L_MHS[i].HdId != Guid.Empty && bFind)
                        {
                            if (HotDeal_Temp.List_HotDeal != null)
                            {
                                Guid HotDealID = Google_Temp.L_MHS[i].HdId;
                                HotDeal HotDeal_Temp2 = (from o in HotDeal_Temp.List_HotDeal where o.Id == HotDealID select o).FirstOrDefault();
                                if (HotDeal_Temp2 == null || (HotDeal_Temp2 != null && !HotDeal_Temp2.bAktiv))
                                {
                                    bFind = false;
                                }
                            }
                            else
                            {
                                bFind = false;
                            }
                        }
                        if (Google_Temp.L_MHS[i].FId != Guid.Empty && bFind)
                        {
                            Guid FruehbucherId = Google_Temp.L_MHS[i].FId;
                            Fruehbucher_LastMinute Fruehb_Temp = (from o in List_Fruehb_lastm where o.Id == FruehbucherId select o).FirstOrDefault();
                            if (Fruehb_Temp == null || (Fruehb_Temp != null && !Fruehb_Temp.bAktiv))
                            {
                                bFind = false;
                            }
                        }
                        if (Google_Temp.L_MHS[i].BId != Guid.Empty && bFind)
                        {
                            Guid BonusId = Google_Temp.L_MHS[i].BId;
                            Bonus Bonus_temp = (from o in List_Bonus where o.Id == BonusId select o).FirstOrDefault();
                            if (Bonus_temp == null || (Bonus_temp != null && !Bonus_temp.bAktiv))
                            {
                                bFind = false;
                            }
                        }
                        if (Google_Temp.L_MHS[i].KzId != Guid.Empty && bFind)
                        {
                            Guid KurzzeitId = Google_Temp.L_MHS[i].KzId;
                            Kurzzeit Kz_Temp = (from o in List_Kurzzeit where o.Id == KurzzeitId select o).FirstOrDefault();
                            if (Kz_Temp == null || (Kz_Temp != null && !Kz_Temp.bAktiv))
                            {
                                bFind = false;
                            }
                        }

                        // Ratenplan gefunden nicht mehr gelöschte Kategorien, gelöschte Zusatzoptionen
                        if (!bFind && Google_Temp.L_K != null)
                        {
                            // The invalid plan's rate mappings are removed for each remaining
                            // mapped category. If L_K is null, the plan stays in L_MHS and its
                            // MAPPINGCODES row is kept.
                            for (int j = 0; j < Google_Temp.L_K.Count; j++)
                            {
                                // Kategorien in Google_MAPPINGCODES löschen
                                OTAHotelRate_Funk.Delete_Rates(Google_Temp.sHotelId, Google_Temp.L_K[j].KId.ToString(), Google_Temp.L_MHS[i].Id.ToString());
                            }

                            // dann in MAPPINGCODES löschen
                            SQL.Save_DataToDatabase("delete from MAPPINGCODES where ID='" + Google_Temp.L_MHS[i].Id.ToString() + "'");
                            // Same index rule as in the category loop: decrementing i makes the
                            // loop re-check the entry that moved into this position.
                            Google_Temp.L_MHS.RemoveAt(i);
                            i--;
                        }
                    }
                }

#pragma warning disable CA1416 // Validate platform compatibility
                // Ratenpläne löschen die nicht mehr gefunden werden können, gelöschte Zusatzoptionen (neuer Service)
                if (DateTime.Now.Date < new DateTime(2024, 01, 15))
                {
                    // Runs after both cleanups and only before the cutoff date. Any errors are
                    // handled inside SendStopSellRemove and never reach this method's catch block.
                    SendStopSellRemove(Restriktionen_Temp, Google_Temp.sHotelId);
                }

#pragma warning restore CA1416 // Validate platform compatibility

                // Reaching this point means no exception occurred. The content of Google's
                // response is not checked.
                return true;
            }
            catch (Exception Ex)
            {
                // Exceptions are written to the error log and emailed, and then control falls
                // through to the support mail below.
                F.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                F.Write_EmailFehler(Google_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }

            // Reached only after an exception, since the try block returns earlier. The mail
            // contains the request and response XML captured so far.
            F.Write_EmailFehlerConnectFuerSupport(Google_Temp.sHotelId, "Fehler bei Update_PropertyData - bitte Daten prüfen und evtl. Pflichtfelder ergänzen: " + sRequestXml, sResponseXml, "Google", "");

            return false;
        }

        /// <summary>
        /// Method to add a text content
        /// </summary>
        /// <param name="sText"></param>
        /// <param name="sSprache"></param>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        private PropertyData.Text Add_Text(string sText, string sSprache, string sHotelId)
        {
            // Always returns a Text object. If an assignment throws, the error is logged under the
            // hotel id and the partly filled object is still returned.
            Functions F = new();

            PropertyData.Text Text_Temp = new();
            try
            {
                Text_Temp.Content = sText;
                Text_Temp.Language = sSprache;
            }
            catch (Exception Ex)
            {
                F.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }

            return Text_Temp;
        }

        /// <summary>
        /// Methode, um die Stornofristen zu prüfen
        /// </summary>
        /// <param name="iStornofristTage"></param>
        /// <param name="iStornofristUhrzeit"></param>
        /// <param name="sHotelId"></param>
        private void Check_Stornofristen(ref int iStornofristTage, ref int iStornofristUhrzeit, string sHotelId)
        {
            Functions F = new();
            SqlFunctions SQL = new();

            try
            {
                // Loads the hotel's cancellation periods that are active and flagged as
                // daily-price, ordered by SORTIERUNG. Concatenating true into the string produces
                // "True".
                DataTable DT_Stornofrist = SQL.Get_DataFromDatabase("select * from STORNOFRIST where AKTIV='" + true + "' and TAGESPREIS='" + true + "' and HOTEL_ID='" + F.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");
                // Keeps the row with the most days together with its hour. The comparison is
                // strict, so on a tie the earlier row in SORTIERUNG order wins. For example, rows
                // of (3 days, Bis18) and (7 days, Bis12) give 7 days and hour 12.
                for (int i = 0; i < DT_Stornofrist.Rows.Count; i++)
                {
                    int iStorno = 0;
                    int iStornoTage = Convert.ToInt32(F.Check_NullValues(DT_Stornofrist.Rows[i]["STORNOFRIST1TAGE"], "INT"));
                    // Only Bis10 to Bis20 map to hours 10 to 20. Any other stored value leaves
                    // iStorno at 0, which the caller then treats as "23:59".
                    switch ((Stornofrist.EnumFristUhrzeit)F.Check_NullValues(DT_Stornofrist.Rows[i]["UHRZEIT"], "INT"))
                    {
                        case Stornofrist.EnumFristUhrzeit.Bis10:
                            iStorno = 10;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis11:
                            iStorno = 11;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis12:
                            iStorno = 12;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis13:
                            iStorno = 13;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis14:
                            iStorno = 14;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis15:
                            iStorno = 15;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis16:
                            iStorno = 16;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis17:
                            iStorno = 17;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis18:
                            iStorno = 18;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis19:
                            iStorno = 19;
                            break;
                        case Stornofrist.EnumFristUhrzeit.Bis20:
                            iStorno = 20;
                            break;
                    }

                    // Rows with 0 days never replace the defaults, because they do not exceed the
                    // initial 0, so the hour stays 24.
                    if (iStornoTage > iStornofristTage)
                    {
                        iStornofristTage = iStornoTage;
                        iStornofristUhrzeit = iStorno;
                    }
                }
            }
            catch (Exception Ex)
            {
                F.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds one open "Master" availability status for a room and rate-plan pair. It runs from
        /// today to 31 December of the year two years ahead, so a call in year Y ends on 31
        /// December of Y+2.
        /// </summary>
        private OTA_HotelAvailNotifRQ.AvailStatusMessage AddRate(string invTypeCode, string ratePlanCode)
        {
            try
            {
                return new OTA_HotelAvailNotifRQ.AvailStatusMessage() 
                { 
                    RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus() 
                    { 
                        Status = "Open",
                        Restriction = "Master"
                    }, 
                    StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                    { 
                        Start = DateTime.Now.Date.ToString("yyyy-MM-dd"),
                        End = new DateTime(DateTime.Now.AddYears(2).Year, 12, 31).Date.ToString("yyyy-MM-dd"),
                        InvTypeCode = invTypeCode,
                        RatePlanCode = ratePlanCode
                    }
                };
            }

            catch (Exception)
            {
                // The exception is rethrown unchanged, which ends the caller's try block and leads
                // to its error logging.
                throw;
            }
        }

        /// <summary>
        /// Sends the collected availability restrictions as one OTA_HotelAvailNotifRQ document. The
        /// request is logged before the call and the response after, under the
        /// "OTA_HotelAvailNotifRQ" label.
        /// </summary>
        private void SendStopSellRemove(OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp, string sHotelId)
        {
            Functions F = new();

            try
            {
                // The restriction object was built by the caller with EchoToken, TimeStamp,
                // version "3.0" and the hotel code. This method serializes it as given, even if it
                // contains no status messages.
                XmlSerializer SerRestriktionen = new(typeof(OTA_HotelAvailNotifRQ.Restriktionen));
                string sRequestXml = F.Get_ResponseXml(SerRestriktionen, Restriktionen_Temp, null, "UTF-8");
                F.Write_ProtokollWebservice("Connect", sRequestXml, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Request", sHotelId, "Google");
                string sResponseXml = F.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif", sRequestXml, "", "", "application/xml");
                F.Write_ProtokollWebservice("Connect", sResponseXml, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Response", sHotelId, "Google");
            }
            catch (Exception)
            {
                // Any exception is swallowed without logging, so a failed restriction upload still
                // lets Update_PropertyData return true.
                ;
            }

        }
        #endregion
    }
}

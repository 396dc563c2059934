/*
 * Builds the offers for one requested room (the entry at iIndex in IBE_Temp.List_Zimmer) over a
 * stay period. Get_Angebote loads the hotel's room categories and merges contingent availability
 * into them. It calls Get_AnzahlPersonen to work out the occupancy counts and drops categories
 * that the offer manager marks inactive. If the minimum-stay check passes, it calls the Get_*
 * methods that fill List_Angebote on the shared IBE_Temp, which is passed by ref. It then removes
 * unpriced offers, adds extra-service prices, sorts the offers and fills in placeholder images,
 * and clears the offers of every room if there are too few available units.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Security.Cryptography;

namespace IxneDex.BusinessLayer.Angebotmanager
{
  public partial class AngeboteFunctions
  {
    #region Angebote

    /// <summary>
    /// All results are written into IBE_Temp.List_Zimmer[iIndex].List_Angebote, so iIndex must
    /// point at an existing room. The last step reads the offers of every room in IBE_Temp, so it
    /// also sees offers that earlier calls for other rooms left there.
    /// </summary>
    private void Get_Angebote(ref IBE IBE_Temp, int iIndex, DateTime DateTime_Anreise, DateTime DateTime_Abreise, string sPfadBilder, Admin.Konfiguration.Allgemein Allgemein_Temp, List<Admin.Konfiguration.Kategorie> List_Kategorie, List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen, 
      Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDaten MindestaufenthaltDaten_Temp, Admin.Angebotmanager.Angebotmanager Angebotmanager_Temp)
    {
      // These four counts are filled by Get_AnzahlPersonen. Starting at zero matters for the
      // extra-children count, because that method only increments it and never assigns it.
      int iAnzahlPersonenGesamt = 0; //Gesamtbelegung
      int iAnzahlErwachsene = 0; //Erwachsene
      int iAnzahlKinder = 0; //Kinder
      int iAnzahlKinderZusaetzlich = 0; //Zusätzliche Kinder

      IxneDex.BusinessLayer.Functions Functions = new Functions();

      try
      {
        #region Startwerte festlegen

        BusinessLayer.IBE.V5.Konfiguration.KategorieFunctions Kategorie = new BusinessLayer.IBE.V5.Konfiguration.KategorieFunctions();
        BusinessLayer.IBE.V5.BuchbareZimmerFunctions BuchbareZimmer = new BusinessLayer.IBE.V5.BuchbareZimmerFunctions();
        BusinessLayer.IBE.V5.Konfiguration.KontingentFunctions KontingentFunctions = new BusinessLayer.IBE.V5.Konfiguration.KontingentFunctions();
        BusinessLayer.IBE.V5.Konfiguration.BonusFunctions Bonus = new BusinessLayer.IBE.V5.Konfiguration.BonusFunctions();
        BusinessLayer.IBE.V5.Konfiguration.StornofristFunctions Stornofrist = new BusinessLayer.IBE.V5.Konfiguration.StornofristFunctions();
        BusinessLayer.IBE.V5.Konfiguration.ExtraleistungFunctions Extraleistung = new BusinessLayer.IBE.V5.Konfiguration.ExtraleistungFunctions();
        BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDatenFunctions Mindestaufenthalt = new Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDatenFunctions();

        // Gives the hotel's room-category records for the language and stay period. The child
        // price tiers are passed along, and the final argument is an empty string.
        List<IxneDex.BusinessLayer.IBE.V5.ZimmerDatenbank> ListZimmerDatenbank_Temp = Kategorie.Get_ZimmerDatenbankliste(IBE_Temp.sHotelId, IBE_Temp.sSprache, DateTime_Anreise, DateTime_Abreise, List_Kinderpreisstufen, "");

        //Contigente in das tempoäre Ergebnis schreiben
        KontingentFunctions.Check_VerfuegbarkeitenKontingent(ref ListZimmerDatenbank_Temp, IBE_Temp.sHotelId, DateTime_Anreise, DateTime_Abreise);

        // Adjusts the raw adult and child numbers of the room request by child age tier before
        // they are used for pricing.
        Get_AnzahlPersonen(ref iAnzahlPersonenGesamt, ref iAnzahlErwachsene, ref iAnzahlKinder, ref iAnzahlKinderZusaetzlich, IBE_Temp, iIndex, List_Kinderpreisstufen);

        // FindAll returns a new list of the active records only, so the RemoveAt calls below never
        // touch ListZimmerDatenbank_Temp.
        List<IxneDex.BusinessLayer.IBE.V5.ZimmerDatenbank> ListZimmerDatenbank_Temp2 = ListZimmerDatenbank_Temp.FindAll(delegate (IxneDex.BusinessLayer.IBE.V5.ZimmerDatenbank o) { return o.bAktiv == true; });

        #endregion

        // Days from today's date in the hotel's time zone to arrival, used for cancellation-period
        // and early/late booking rules. For example, an arrival on the 10th with a hotel date of
        // the 7th gives 3.
        int iStornofristAnzahlTagen = DateTime_Anreise.Subtract(Functions.Get_ZeitHotel(Allgemein_Temp.enumZeitzone, IBE_Temp.sHotelId, "").Date).Days;
        // Number of nights, for example 10th to 14th gives 4. It is checked against the
        // minimum-stay rules.
        int iMindestaufenthaltAnzahlTagen = DateTime_Abreise.Subtract(DateTime_Anreise).Days;

        List<Admin.Zusatzoptionen.Stornofrist> ListStornofrist_Temp = Stornofrist.Get_StornofristListeVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, DateTime_Anreise);
        // Removes categories that the offer manager explicitly disables. A category with no entry
        // in the offer manager, or whose entry has an empty Guid, stays in the list.
        if(Angebotmanager_Temp != null && Angebotmanager_Temp.List_Kategorien != null)
        {
          for (int i = 0; i < ListZimmerDatenbank_Temp2.Count; i++)
          {
            Admin.Angebotmanager.AngebotmanagerKategorie AngebotmanagerKategorie = Angebotmanager_Temp.List_Kategorien.FirstOrDefault(o => o.Id == ListZimmerDatenbank_Temp2[i].KategorieId);
            if (AngebotmanagerKategorie != null)
            {
              if (AngebotmanagerKategorie.Id != System.Guid.Empty)
              {
                if (AngebotmanagerKategorie.bAktiv == false)
                {
                  // Stepping i back after RemoveAt makes the next iteration look at the element
                  // that shifted into slot i, so no record is skipped.
                  ListZimmerDatenbank_Temp2.RemoveAt(i);
                  i--;
                }
              }
            }
          }
        }
        
        if(ListZimmerDatenbank_Temp2 != null && ListZimmerDatenbank_Temp2.Count > 0)
        {
          // Check_Mindestaufenthalt receives the list by ref. No offers are built when it returns
          // false, but the cleanup steps further down still run.
          if (BuchbareZimmer.Check_Mindestaufenthalt(ref ListZimmerDatenbank_Temp2, IBE_Temp.sHotelId, DateTime_Anreise, DateTime_Abreise, MindestaufenthaltDaten_Temp, iMindestaufenthaltAnzahlTagen))
          {
            // Plain room offers are only computed when the ARRANGEMENT_ZULASSEN setting is not
            // active for this hotel and period. Arrangements below are computed in either case.
            if (Functions.Check_Aktiv("ARRANGEMENT_ZULASSEN", "HOTEL_ID", IBE_Temp.sHotelId, DateTime_Anreise, DateTime_Abreise) == false)
            {
              Get_VerfuegbareZimmer(ref IBE_Temp, iIndex, ListZimmerDatenbank_Temp2, DateTime_Anreise, DateTime_Abreise, iAnzahlPersonenGesamt, iAnzahlErwachsene, iAnzahlKinder, iAnzahlKinderZusaetzlich, sPfadBilder, List_Kinderpreisstufen, Allgemein_Temp, iStornofristAnzahlTagen, ListStornofrist_Temp, Angebotmanager_Temp);
            }

            Get_Arrangements(ref IBE_Temp, iIndex, ListZimmerDatenbank_Temp2, List_Kategorie, List_Kinderpreisstufen, DateTime_Anreise, DateTime_Abreise, iAnzahlPersonenGesamt, iAnzahlErwachsene, iAnzahlKinder, iAnzahlKinderZusaetzlich, sPfadBilder, Allgemein_Temp, iStornofristAnzahlTagen, ListStornofrist_Temp, Angebotmanager_Temp);

            // Early-booking and last-minute offers depend on the days until arrival worked out
            // above.
            Get_FruehbucherLastminute(ref IBE_Temp, iIndex, DateTime_Anreise, DateTime_Abreise, iStornofristAnzahlTagen);
            
            Get_Kurzzeit(ref IBE_Temp, iIndex, DateTime_Anreise, DateTime_Abreise);

            // Bonus offers are only added when a bonus code applies to the room's own arrival and
            // departure dates, truncated to the day.
            if(Bonus.Check_Bonuscode(IBE_Temp.sHotelId, "", IBE_Temp.List_Zimmer[iIndex].DateTime_Anreise.Date, IBE_Temp.List_Zimmer[iIndex].DateTime_Abreise.Date) == true)
            {
              Get_Bonus(ref IBE_Temp, iIndex, DateTime_Anreise, DateTime_Abreise, iStornofristAnzahlTagen);
            }
          }
          

          #region Extraleistungen verfügbar

          if (IBE_Temp.List_Zimmer[iIndex].List_Angebote != null)
          {
            for (int i = 0; i < IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count; i++)
            {
              #region Angebote ohne Preis aus der Suche entfernen
              // An offer is dropped if its total is zero or negative, its discounted total is
              // negative, or it has no daily prices. A discounted total of exactly 0 is kept.
              if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].dGesamtpreis <= 0 || IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].dGesamtpreisRabatt < 0 || IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise.Count == 0)
              {
                IBE_Temp.List_Zimmer[iIndex].List_Angebote.RemoveAt(i);
                // Stepping back after removal keeps the loop on the element that moved into slot
                // i. The continue skips the extra-service pricing for the removed offer.
                i--;
                continue;
              }
              #endregion

              #region Extraleistungen
              // Extra services are priced only into non-arrangement offers, per offer category and
              // stay dates.
              if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].enumAngebotArt != EnumAngebotArt.Arrangement)
              {
                List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten> List_Temp = Extraleistung.Get_ExtraleistungenVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, IBE_Temp.List_Zimmer[iIndex].DateTime_Anreise.Date, IBE_Temp.List_Zimmer[iIndex].DateTime_Abreise.Date, IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].KategorieId, true);

                if (List_Temp != null && List_Temp.Count > 0)
                {
                  // The lodging share of all daily prices is summed once per offer. Only the
                  // percentage-of-lodging pricing uses it.
                  double dGesamtpreisAnteilLogis = 0;
                  for (int j = 0; j < IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise.Count; j++)
                  {
                    dGesamtpreisAnteilLogis = dGesamtpreisAnteilLogis + IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise[j].dPreisLogis;
                  }

                  for (int j = 0; j < List_Temp.Count; j++)
                  {
                    double dPreisAktuell = 0;

                    // Extras with iMaxAnzahl of 0 or less add nothing, because dPreisAktuell stays
                    // 0 and the additions below add zero.
                    if (List_Temp[j].iMaxAnzahl > 0)
                    {
                      switch (List_Temp[j].enumPreisgestaltung)
                      {
                        case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPerson:
                          // Per-person extras multiply by the requested adults plus children of
                          // the room, not by the adjusted counts. For example, 10 × (2 + 1) gives
                          // 30, which is booked onto the first daily price.
                          dPreisAktuell = List_Temp[j].dPreis * (IBE_Temp.List_Zimmer[iIndex].iAnzahlErwachsene + IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder);

                          if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise.Count > 0)
                          {
                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise[0].dPreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise[0].dPreis + dPreisAktuell;
                          }
                          break;
                        case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer:
                          dPreisAktuell = List_Temp[j].dPreis;

                          if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise.Count > 0)
                          {
                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise[0].dPreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise[0].dPreis + dPreisAktuell;
                          }
                          break;
                        case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag:
                          // Per room and night: for example, 3 nights at 5 gives a total of 15.
                          // Each night's daily price that matches the date gets 5. The total is
                          // added to the offer even for nights without a matching daily price.
                          for (int iTag = 0; iTag < DateTime_Abreise.Subtract(DateTime_Anreise).Days; iTag++)
                          {
                            dPreisAktuell = dPreisAktuell + List_Temp[j].dPreis;

                            if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise != null)
                            {
                              Tagespreis Tagespreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise.FirstOrDefault(o => o.DateTime_Datum == DateTime_Anreise.AddDays(iTag).Date);

                              if (Tagespreis != null)
                              {
                                Tagespreis.dPreis = Tagespreis.dPreis + List_Temp[j].dPreis;
                              }
                            }
                          }
                          break;
                        case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag:
                          for (int iTag = 0; iTag < DateTime_Abreise.Subtract(DateTime_Anreise).Days; iTag++)
                          {
                            // Per person and night: for example, 4 × (2 adults + 1 child) gives 12
                            // per night, and 3 nights give 36 on the total, split as 12 onto each
                            // matching daily price.
                            double dPreisTag = List_Temp[j].dPreis * (IBE_Temp.List_Zimmer[iIndex].iAnzahlErwachsene + IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder);
                            dPreisAktuell = dPreisAktuell + dPreisTag;

                            if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise != null)
                            {
                              Tagespreis Tagespreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise.FirstOrDefault(o => o.DateTime_Datum == DateTime_Anreise.AddDays(iTag).Date);

                              if (Tagespreis != null)
                              {
                                Tagespreis.dPreis = Tagespreis.dPreis + dPreisTag;
                              }
                            }
                          }
                          break;
                        case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProzentLogis:
                          // Percentage of lodging rounded to cents. For example, a price of 10
                          // with a lodging sum of 250 gives 25.00.
                          dPreisAktuell = Math.Round(((List_Temp[j].dPreis / 100) * dGesamtpreisAnteilLogis), 2);

                          if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise.Count > 0)
                          {
                            IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise[0].dPreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Tagespreise[0].dPreis + dPreisAktuell;
                          }
                          break;
                      }
                    }

                    // Every extra raises the total. The discounted total is only raised when it is
                    // positive, so an offer without a discount keeps 0 there.
                    IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].dGesamtpreis = IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].dGesamtpreis + dPreisAktuell;

                    if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].dGesamtpreisRabatt > 0)
                    {
                      IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].dGesamtpreisRabatt = IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].dGesamtpreisRabatt + dPreisAktuell;
                    }
                  }
                }
              }
              #endregion
            }
          }
          #endregion

          
          if (IBE_Temp.List_Zimmer[iIndex].List_Angebote != null)
          {
            // Orders the offers by offer number. OrderBy is stable, so offers with equal numbers
            // keep their current order. The result is a new list assigned back to the room.
            IBE_Temp.List_Zimmer[iIndex].List_Angebote = IBE_Temp.List_Zimmer[iIndex].List_Angebote.OrderBy(o => o.iAngebotNummer).ToList();
          }
        }

        if (IBE_Temp.List_Zimmer[iIndex].List_Angebote != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count > 0)
        {
          for (int i = 0; i < IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count; i++)
          {
            // Makes sure every offer has at least one image by adding a placeholder when the list
            // is empty or missing. The list is then sorted with the default string comparer.
            if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Bilder != null)
            {
              if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Bilder.Count == 0)
              {
                IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Bilder.Add("https://static.reservation.example/Images/no_image_600x450.jpg");
              }
            }
            else
            {
              IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Bilder = new List<string> { "https://static.reservation.example/Images/no_image_600x450.jpg" };
            }
            IBE_Temp.List_Zimmer[iIndex].List_Angebote[i].List_Bilder.Sort();
          }
        }

     

        #region Verfügbarkeiten prüfen
        if (IBE_Temp.List_Zimmer != null)
        {
          // Collects one entry per available unit of each category, counting a category only from
          // the first offer seen for it across all rooms. For example, two requested rooms where
          // the only category has iVerfuegbarkeit 1 give one entry, so 1 < 2 and all offers are
          // cleared.
          List<Guid> List_CheckVerfuegbarkeitenKategorien = new List<Guid>();

          //Gewünschte Anzahl an Zimmern muss zur Verfügung stehen
          for(int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
          {
            if (IBE_Temp.List_Zimmer[i].List_Angebote != null)
            {
              for (int j = 0; j < IBE_Temp.List_Zimmer[i].List_Angebote.Count; j++)
              {
                Guid KategorieId = IBE_Temp.List_Zimmer[i].List_Angebote[j].KategorieId;

                // FindIndex returning -1 means the category has not been counted yet. Later offers
                // of the same category, in this room or in other rooms, do not add more units.
                if (List_CheckVerfuegbarkeitenKategorien.FindIndex(o => o == KategorieId) == -1)
                {
                  for (int k = 0; k < IBE_Temp.List_Zimmer[i].List_Angebote[j].iVerfuegbarkeit; k++)
                  {
                    List_CheckVerfuegbarkeitenKategorien.Add(IBE_Temp.List_Zimmer[i].List_Angebote[j].KategorieId);
                  }
                }             
              }
            }
          }
            
          //Abbruch
          if (List_CheckVerfuegbarkeitenKategorien.Count < IBE_Temp.List_Zimmer.Count)
          {
            // When too few units exist for all requested rooms, the offers of every room are
            // emptied, not just the one at iIndex.
            for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
            {
              if (IBE_Temp.List_Zimmer[i].List_Angebote != null)
              {
                IBE_Temp.List_Zimmer[i].List_Angebote.Clear();
              }
            }
          }
        }
        #endregion
      }
      catch(Exception ex)
      {
        // The error is logged with hotel, namespace, type and method name, then rethrown with its
        // original stack trace, so callers still see the failure.
        Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        throw;
      }
    }

    /// <summary>
    /// Geht die Liste von Kinderstaffelungen durch und addiert zusätzliche Kinder zu der Belegung hinzu.
    /// </summary>
    private void Get_AnzahlPersonen(ref int iAnzahlPersonenGesamt, ref int iAnzahlErwachsene, ref int iAnzahlKinder, ref int iAnzahlKinderZusaetzlich, IBE IBE_Temp, int iIndex, List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen)
    {
      // Writes the adjusted occupancy back through the ref parameters. Adults and children are
      // assigned here, while the extra-children count is only incremented, so the caller must
      // start it at 0.
      IxneDex.BusinessLayer.Functions Functions = new Functions();

      try
      {
        // Starts from the numbers in the room request, which are then shifted between groups
        // according to each child's age.
        iAnzahlErwachsene = IBE_Temp.List_Zimmer[iIndex].iAnzahlErwachsene;
        iAnzahlKinder = IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder;

        if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder > 0)
        {
          // Children are numbered from 1, and each number picks the matching stored age field,
          // from the first to the tenth child.
          for (int i = 1; i <= IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder; i++)
          {
            int iAlter = 0;

            switch (i)
            {
              case 1: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind1; break;
              case 2: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind2; break;
              case 3: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind3; break;
              case 4: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind4; break;
              case 5: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind5; break;
              case 6: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind6; break;
              case 7: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind7; break;
              case 8: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind8; break;
              case 9: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind9; break;
              case 10: iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind10; break;
            }

            // Takes the first tier whose inclusive range iVon to iBis contains the child's age.
            Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufen = List_Kinderpreisstufen.FirstOrDefault(o => o.iVon <= iAlter && o.iBis >= iAlter);

            if (Kinderpreisstufen != null)
            {
              // A child in a tier flagged bZusZurMaxBelegung moves from the children count to the
              // extra-children count, so it does not count toward total occupancy.
              if (Kinderpreisstufen.bZusZurMaxBelegung == true)
              {
                iAnzahlKinderZusaetzlich = iAnzahlKinderZusaetzlich + 1;
                iAnzahlKinder = iAnzahlKinder - 1;
              }
            }
            else
            {
              // A child whose age fits no tier is counted as an adult. For example, 2 adults with
              // children aged 5 and 15, a tier 0–6 with the flag set and a tier 7–12, give 3
              // adults, 0 children, 1 extra child and a total of 3.
              iAnzahlErwachsene = iAnzahlErwachsene + 1;
              iAnzahlKinder = iAnzahlKinder - 1;
            }
          }
        }

        // The total leaves out extra children, so it can be lower than the number of people in the
        // request.
        iAnzahlPersonenGesamt = iAnzahlErwachsene + iAnzahlKinder;
      }
      catch (Exception ex)
      {
        Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        throw;
      }
    }
    #endregion
  }
}

/*
 * Translates hotel identifiers between the internal HOTEL_ID and the ids that external systems
 * use, and rebuilds a V4 booking-engine model from a stored reservation. Get_HotelIdIxneDex and
 * Get_HotelIdSystem are opposite lookups against per-system interface tables whose table and
 * column names are built from the system name. Get_BuchungV4 first loads the reservation with its
 * payment data, the hotel's general settings, its child price levels and its licence. It then
 * copies them into one IBE object, with one bookable-room entry per reservation line. The lookups
 * log failures to the protocol and by email and then rethrow, while the booking method only logs
 * and returns whatever it has filled so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.MasterLogin;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.IBE;
using IxneDex.BusinessLayer.IBE.V4;
using IxneDex.Database;

namespace IxneDex.BusinessLayer
{
public partial class Functions
{
/// <summary>
/// Finds the internal HOTEL_ID for an external system's hotel id. With bStandardSchnittstelle it
/// queries the shared SCHNITTSTELLE_STANDARD table filtered by the SYSTEM column. Otherwise it
/// queries a table named after the system. For example, sSystem " abc " is trimmed and upper-cased
/// to "ABC", which gives table SCHNITTSTELLE_ABC and column HOTELID_ABC.
/// </summary>
public string Get_HotelIdIxneDex(string sHotelIdSystem, string sSystem, bool bStandardSchnittstelle = false)
{
try
{
// sSystem becomes part of table and column names, so after trimming it may hold only letters,
// digits and underscores; any other character returns an empty string without querying. A null
// sSystem throws at Trim and goes through the catch block below.
if (!sSystem.Trim().All(c => char.IsLetterOrDigit(c) || c == '_'))
{
return "";
}

SqlFunctions sqlFunctions = new SqlFunctions();
DataTable dt = new DataTable();
if (bStandardSchnittstelle)
{
// The hotel id passes through Check_Eingaben before it is placed between quotes. The system name
// is compared in upper case, so the SYSTEM values stored in the table must be upper case to match.
dt = sqlFunctions.Get_DataFromDatabase("select HOTEL_ID from SCHNITTSTELLE_STANDARD where SYSTEM='" + sSystem.Trim().ToUpper() + "' and HOTELID_SYSTEM='" + Check_Eingaben(sHotelIdSystem, true, -1) + "'");
}
else
{
dt = sqlFunctions.Get_DataFromDatabase("select HOTEL_ID from SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + " where HOTELID_" + sSystem.Trim().ToUpper() + "='" + Check_Eingaben(sHotelIdSystem, true, -1) + "'");
}

// When several rows match, the last row returned wins; when none match, the result is an empty
// string rather than null.
if (dt.Rows.Count > 0)
{
return (Check_NullValues((dt.Rows[dt.Rows.Count - 1]["HOTEL_ID"]), "STRING")).ToString();
}
return "";
}
catch (Exception ex)
{
// Writes to the protocol log and sends an error email, then rethrows with the original stack, so
// callers still see the failure.
Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
throw;
}
}

/// <summary>
/// Does the reverse of Get_HotelIdIxneDex: it returns the external system's hotel id for an
/// internal HOTEL_ID. Only the per-system table is used; there is no standard-table variant. With
/// sSystem "abc" it selects HOTELID_ABC from SCHNITTSTELLE_ABC.
/// </summary>
public string Get_HotelIdSystem(string sHotelIdIxneDex, string sSystem)
{
try
{
if (!sSystem.Trim().All(c => char.IsLetterOrDigit(c) || c == '_'))
{
return "";
}

SqlFunctions sqlFunctions = new SqlFunctions();
DataTable dt = sqlFunctions.Get_DataFromDatabase("select HOTELID_" + sSystem.Trim().ToUpper() + " from SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + " where HOTEL_ID='" + Check_Eingaben(sHotelIdIxneDex, true, -1) + "'");

if (dt.Rows.Count > 0)
{
// Reads the column under the same derived name it selected, and takes the last row if several
// match.
return (Check_NullValues((dt.Rows[dt.Rows.Count - 1]["HOTELID_" + sSystem.Trim().ToUpper()]), "STRING")).ToString();
}
return "";
}
catch (Exception ex)
{
Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
throw;
}
}

/// <summary>
/// Builds the step-4 view of an existing booking from its reservation number. The IBE object is
/// created before the try block, so even after a failure the caller gets an object that has the
/// hotel id, user and language set.
/// </summary>
public IBE.V4.IBE Get_BuchungV4(string sReservierungsnummer, string sHotelId, string sSprache)
{
IBE.V4.IBE ibe = new IBE.V4.IBE
{
sHotelId = sHotelId,
sUser = sHotelId,
sSprache = sSprache
};

try
{
AllgemeinFunctions allgemeinFunctions = new AllgemeinFunctions();
HomeFunctions homeFunctions = new HomeFunctions();
ReservierungenFunctions reservierungenFunctions = new ReservierungenFunctions();
ReservierungListe reservierungListe = new ReservierungListe();
KinderpreisstufenFunctions kinderpreisstufenFunctions = new KinderpreisstufenFunctions();

reservierungListe.sHotelId = sHotelId;
// sHotelId has to be set on the list before this call. The returned list replaces the local one
// and carries the reservation lines in L_R.
reservierungListe = reservierungenFunctions.Get_ReservierungZahlung(reservierungListe, sReservierungsnummer);
Allgemein allgemein = allgemeinFunctions.Get_Allgemein(ibe.sHotelId);
List< Kinderpreisstufen > l_kinderpreisstufen = kinderpreisstufenFunctions.Get_Kinderpreisstufenliste(ibe.sHotelId);
Lizenz lizenz = Get_AktiveSchnittstellen(ibe.sHotelId);

// The date from Check_Vorausbuchungsfrist becomes the calendar date, DateTime_Kalender.
DateTime dVorausbuchung = Check_Vorausbuchungsfrist(allgemein, ibe.sHotelId);

ibe.iSchritt = 4;
ibe.iAnzZiMax = homeFunctions.Get_AnzahlZimmerMax(allgemein.enumZimmer);
ibe.sHotelname = allgemein.sHotelname;
ibe.sStrasse = allgemein.sStrasse;
ibe.sPlzOrt = allgemein.sPlz + " " + allgemein.sOrt;
ibe.sTelefon = allgemein.sTelefon;
ibe.sEmail = allgemein.sEmail1;
ibe.sHomepage = allgemein.sHomepage;
ibe.sHotelname = allgemein.sHotelname;
ibe.enumHotelLand = allgemein.enumLand;
ibe.sDomain = allgemein.sHomepage.Replace("https://", "").Replace("http://", "").Replace("www.", "");
ibe.bArrSB = allgemein.bArrangements;
ibe.bStornoSB = allgemein.bStornierung;
ibe.sLinkAgb = allgemein.sLinkAgb;
ibe.sLinkBuchBed = allgemein.sLinkBuchBed;
ibe.sLinkDatenschutz = allgemein.sLinkDatenschutz;
ibe.sLinkInfoblatt = allgemein.sLinkInfoblatt;
ibe.sLinkStornoBed = allgemein.sLinkStornobed;
ibe.bKorrektur = false;
ibe.sUser = ibe.sHotelId;
ibe.iAnzNaechte = 1;
ibe.enumReLand = allgemein.enumLand;

// Get_Tracking receives ibe by reference and may change it, so it runs after the hotel fields
// above are set and before the fields that follow.
homeFunctions.Get_Tracking(ref ibe);

ibe.bBuchCodeSB = homeFunctions.Check_BuchungscodeSichtbar(ibe.sHotelId);
// The guarantee flag depends on the "KREDITKARTEN" licence, not on the general settings.
ibe.bLizenzGarantie = Check_Lizenz(ibe.sHotelId, "KREDITKARTEN");
ibe.bKindSB = false;
ibe.DateTime_Kalender = dVorausbuchung;
ibe.enumDesign = allgemein.enumDesign;
ibe.enumWaehrung = allgemein.enumWaehrung;
ibe.enumKomplett = allgemein.enumKomplettauslastung;
ibe.enumFristNGarBuchung = allgemein.enumFristNGarantBuchung;
ibe.enumBuchungsart = allgemein.enumBuchungsart;
ibe.enumGarantie = allgemein.enumGarantie;
ibe.enumAnzArt = allgemein.enumAnzahlungArt;
ibe.enumZimmerMeldung = allgemein.enumZimmerMeldung;
ibe.enumSprache = allgemein.enumSprache;
ibe.dAnzahlung = allgemein.dAnzahlungHoehe;
ibe.bNewsSB = allgemein.bNewsletter;
ibe.bAnredePF = allgemein.bAnredePF;
ibe.bAnredeSB = allgemein.bAnredeSB;
ibe.bEmailPF = allgemein.bEmailPF;
ibe.bEmailSB = allgemein.bEmailSB;
ibe.bFaxPF = allgemein.bFaxPF;
ibe.bFaxSB = allgemein.bFaxSB;
ibe.bFirmaPF = allgemein.bFirmaPF;
ibe.bFirmaSB = allgemein.bFirmaSB;
ibe.bNachnamePF = allgemein.bNachnamePF;
ibe.bNachnameSB = allgemein.bNachnameSB;
ibe.bOrtPF = allgemein.bOrtPF;
ibe.bOrtSB = allgemein.bOrtSB;
ibe.bPlzPF = allgemein.bPlzPF;
ibe.bPlzSB = allgemein.bPlzSB;
ibe.bStrassePF = allgemein.bStrassePF;
ibe.bStrasseSB = allgemein.bStrasseSB;
ibe.bLandSB = allgemein.bLandSB;
ibe.bLandPF = allgemein.bLandPF;
ibe.bTelefonPF = allgemein.bTelefonPF;
ibe.bTelefonSB = allgemein.bTelefonSB;
ibe.bTitelPF = allgemein.bTitelPF;
ibe.bTitelSB = allgemein.bTitelSB;
ibe.bVornamePF = allgemein.bVornamePF;
ibe.bVornameSB = allgemein.bVornameSB;
ibe.bGastAnredePF = allgemein.bGastAnredePF;
ibe.bGastAnredeSB = allgemein.bGastAnredeSB;
ibe.bGastVornamePF = allgemein.bGastVornamePF;
ibe.bGastVornameSB = allgemein.bGastVornameSB;
ibe.bGastNachnamePF = allgemein.bGastNachnamePF;
ibe.bGastNachnameSB = allgemein.bGastNachnameSB;
ibe.bGastGeburtsdatumPF = allgemein.bGastGeburtsdatumPF;
ibe.bGastGeburtsdatumSB = allgemein.bGastGeburtsdatumSB;
ibe.bKK_AmericanExpress = allgemein.bKK_AmericanExpress;
ibe.bKK_Bancontact = allgemein.bKK_Bancontact;
ibe.bKK_DinersClub = allgemein.bKK_DinersClub;
ibe.bKK_Discover = allgemein.bKK_Discover;
ibe.bKK_Jcb = allgemein.bKK_Jcb;
ibe.bKK_Maestro = allgemein.bKK_Maestro;
ibe.bKK_Mastercard = allgemein.bKK_Mastercard;
ibe.bKK_UnionPay = allgemein.bKK_UnionPay;
ibe.bKK_Visa = allgemein.bKK_Visa;
ibe.bNurAnfrage = allgemein.bNurAnfragen;
ibe.bVoucher = lizenz.bVoucher;

// When the SITEMINDER interface is active for the hotel, it sets both the SB and PF flags for the
// booker's and the guest's first and last names to true. This overrides the values just copied
// from the general settings.
if (Check_Schnittstelle(ibe.sHotelId, "SITEMINDER", "", false))
{
ibe.bGastVornameSB = true;
ibe.bGastVornamePF = true;
ibe.bGastNachnameSB = true;
ibe.bGastNachnamePF = true;
ibe.bVornameSB = true;
ibe.bVornamePF = true;
ibe.bNachnameSB = true;
ibe.bNachnamePF = true;
}

ibe.bAbsage = false;
ibe.bAbsageZimmer = false;
ibe.bAbsageLinkDatum = false;
ibe.bKorrektur = false;

// Payment providers are read only when there is a licence and the hotel does not take requests
// only. Each licensed provider that has a row writes bZahlungPflicht. The checks run in the order
// Six, Concardis, Hobex, Adyen, so the last of these that is licensed and has a row decides the
// value.
if (lizenz != null && !ibe.bNurAnfrage)
{
if (lizenz.bSix)
{
// Get_DatenAusDatenbank returns the hotel's row from the named interface table, and only the first
// row is used. AKTIV is turned into a bool by way of its string form through Check_NullValues.
DataTable dt = Get_DatenAusDatenbank(ibe.sHotelId, "SCHNITTSTELLE_SIX", "");
if (dt != null && dt.Rows.Count > 0)
{
ibe.bSixAktiv = Convert.ToBoolean(Check_NullValues((dt.Rows[0]["AKTIV"]), "BOOL").ToString());
ibe.bZahlungPflicht = Convert.ToBoolean(Check_NullValues((dt.Rows[0]["ZAHLUNG_PFLICHT"]), "BOOL").ToString());
}
}

if (lizenz.bConcardis)
{
DataTable dt = Get_DatenAusDatenbank(ibe.sHotelId, "SCHNITTSTELLE_CONCARDIS", "");
if (dt != null && dt.Rows.Count > 0)
{
ibe.bConcardisAktiv = Convert.ToBoolean(Check_NullValues((dt.Rows[0]["AKTIV"]), "BOOL").ToString());
ibe.bZahlungPflicht = Convert.ToBoolean(Check_NullValues((dt.Rows[0]["ZAHLUNG_PFLICHT"]), "BOOL").ToString());
}
}

if (lizenz.bHobex)
{
DataTable dt = Get_DatenAusDatenbank(ibe.sHotelId, "SCHNITTSTELLE_HOBEX", "");
if (dt != null && dt.Rows.Count > 0)
{
ibe.bHobexAktiv = Convert.ToBoolean(Check_NullValues((dt.Rows[0]["AKTIV"]), "BOOL").ToString());
ibe.bZahlungPflicht = Convert.ToBoolean(Check_NullValues((dt.Rows[0]["ZAHLUNG_PFLICHT"]), "BOOL").ToString());
}
}

if (lizenz.bAdyen)
{
DataTable dt = Get_DatenAusDatenbank(ibe.sHotelId, "SCHNITTSTELLE_ADYEN", "");
if (dt != null && dt.Rows.Count > 0)
{
ibe.bAdyenAktiv = Convert.ToBoolean(Check_NullValues((dt.Rows[0]["AKTIV"]), "BOOL").ToString());
ibe.bZahlungPflicht = Convert.ToBoolean(Check_NullValues((dt.Rows[0]["ZAHLUNG_PFLICHT"]), "BOOL").ToString());
// Adyen is the only provider whose merchant id is also copied.
ibe.sAdyenMerchantId = (Check_NullValues((dt.Rows[0]["MERCHANTID"]), "STRING")).ToString();
}
}
}

// Child fields become visible only if the hotel has at least one child price level; bKindSB was
// set to false earlier for that reason.
if (l_kinderpreisstufen.Count > 0)
{
ibe.bKindSB = true;
}

// If the reservation has no lines, L_BZ is left unset instead of being an empty list.
if (reservierungListe.L_R != null)
{
ibe.L_BZ = new List<IBE.V4.BuchbareZimmer>();
// Sorting by iResZusatz puts the rooms in suffix order. It also makes index 0 the line with the
// lowest suffix, which supplies the booking-level data further down.
reservierungListe.L_R = reservierungListe.L_R.OrderBy(o => o.iResZusatz).ToList();

for (int i = 0; i < reservierungListe.L_R.Count; i++)
{
IBE.V4.BuchbareZimmer buchbareZimmer = new IBE.V4.BuchbareZimmer();
IBE.V4.Zimmer z = new IBE.V4.Zimmer();
buchbareZimmer.L_Z = new List<IBE.V4.Zimmer>();
buchbareZimmer.sSonderwuensche = reservierungListe.L_R[i].sSonderwuensche;
// The room number combines the reservation number and the suffix, for example sResNr "1234" with
// iResZusatz 2 gives "1234-2". The same is done for the code.
buchbareZimmer.sResNr = reservierungListe.L_R[i].sResNr + "-" + reservierungListe.L_R[i].iResZusatz;
buchbareZimmer.sResCode = reservierungListe.L_R[i].sResCode + "-" + reservierungListe.L_R[i].iResZusatz;
buchbareZimmer.sAnreise = reservierungListe.L_R[i].Anreise.ToString("dd.MM.yyyy");
buchbareZimmer.sAbreise = reservierungListe.L_R[i].Abreise.ToString("dd.MM.yyyy");
buchbareZimmer.sBuCode = reservierungListe.L_R[i].sBuchungscode;
buchbareZimmer.iAnzErwachsene = reservierungListe.L_R[i].iAnzErw;
buchbareZimmer.iAnzKinder = reservierungListe.L_R[i].iAnzKind;
buchbareZimmer.iAltK1 = reservierungListe.L_R[i].iAltK1;
buchbareZimmer.iAltK2 = reservierungListe.L_R[i].iAltK2;
buchbareZimmer.iAltK3 = reservierungListe.L_R[i].iAltK3;
buchbareZimmer.iAltK4 = reservierungListe.L_R[i].iAltK4;
buchbareZimmer.iAltK5 = reservierungListe.L_R[i].iAltK5;
buchbareZimmer.iAltK6 = reservierungListe.L_R[i].iAltK6;
buchbareZimmer.iAltK7 = reservierungListe.L_R[i].iAltK7;
buchbareZimmer.iAltK8 = reservierungListe.L_R[i].iAltK8;
buchbareZimmer.iAltK9 = reservierungListe.L_R[i].iAltK9;
buchbareZimmer.iAltK10 = reservierungListe.L_R[i].iAltK10;
buchbareZimmer.dGesamtpreis = reservierungListe.L_R[i].dPreisNaechte + reservierungListe.L_R[i].dPreisExtra + reservierungListe.L_R[i].dPreisVerpf;
buchbareZimmer.sZiAuswahl = "0";
buchbareZimmer.bAktiv = true;
buchbareZimmer.sKKBetrag = reservierungListe.L_R[i].sKKBetrag;
z.sVorauszahlung = reservierungListe.L_R[i].sVorauszahlung;
z.sBuchungsgarantie = reservierungListe.L_R[i].sBuchungsgarantie;
z.sStornofrist = reservierungListe.L_R[i].sStornofrist;
z.sArrBez = reservierungListe.L_R[i].sABez;
z.sArrBes = reservierungListe.L_R[i].sABes;
z.sArrMap = reservierungListe.L_R[i].sAMap;
z.ArrId = reservierungListe.L_R[i].AId;
z.dGesamtpreis = reservierungListe.L_R[i].dPreisNaechte;
z.sBes = reservierungListe.L_R[i].sKBes;
z.sBez = reservierungListe.L_R[i].sKBez;
z.sMap = reservierungListe.L_R[i].sKMap;
z.Id = reservierungListe.L_R[i].KId;
// Total occupancy is adults plus children, for example 2 + 1 = 3.
z.iBelGes = reservierungListe.L_R[i].iAnzErw + reservierungListe.L_R[i].iAnzKind;
z.iBelErw = reservierungListe.L_R[i].iAnzErw;
z.iBelKind = reservierungListe.L_R[i].iAnzKind;
z.enumAngebotArt = reservierungListe.L_R[i].enumAngebotArt;
z.bGarantie = reservierungListe.L_R[i].bGarantie;
z.bStornoVersAnz = true;
z.sVerpflegung = reservierungListe.L_R[i].sVBez;
z.dAnzahlung = reservierungListe.L_R[i].dAnzahlung;
z.Stornofrist = reservierungListe.L_R[i].Stornofrist;
z.sRabatt = reservierungListe.L_R[i].sRabatt;
if (reservierungListe.L_R[i].L_P != null)
{
z.L_P = new List<IBE.V4.Preis>();
// Daily prices are sorted by date and copied one to one, with each stored price going into
// dPreisNormal.
reservierungListe.L_R[i].L_P = reservierungListe.L_R[i].L_P.OrderBy(o => o.Datum).ToList();
for (int p = 0; p < reservierungListe.L_R[i].L_P.Count; p++)
{
IBE.V4.Preis preis = new IBE.V4.Preis
{
Datum = reservierungListe.L_R[i].L_P[p].Datum,
dPreisNormal = reservierungListe.L_R[i].L_P[p].dPreis
};
z.L_P.Add(preis);
}
}
// A meal plan is added only when the line has a non-empty meal id, and then as a single entry
// built from the line's own meal fields.
if (reservierungListe.L_R[i].VId != Guid.Empty)
{
buchbareZimmer.L_V = new List<IBE.V4.Verpflegung>();
IBE.V4.Verpflegung v = new IBE.V4.Verpflegung
{
bAktiv = true,
sBez = reservierungListe.L_R[i].sVBez,
dPreis = reservierungListe.L_R[i].dPreisVerpf,
bBuchungPflicht = reservierungListe.L_R[i].bVerpfBuchPflicht,
Id = reservierungListe.L_R[i].VId,
sMap = reservierungListe.L_R[i].sVMap,
enumZuschlagTyp = reservierungListe.L_R[i].enumZuschlagTyp
};
buchbareZimmer.L_V.Add(v);
}
// The extras list is created only when there is at least one extra. The guest list below is
// created whenever L_G is non-null, even if it is empty.
if (reservierungListe.L_R[i].L_E != null && reservierungListe.L_R[i].L_E.Count > 0)
{
buchbareZimmer.L_E = new List<IBE.V4.Extraleistung>();
for (int j = 0; j < reservierungListe.L_R[i].L_E.Count; j++)
{
IBE.V4.Extraleistung e = new IBE.V4.Extraleistung
{
sBez = reservierungListe.L_R[i].L_E[j].sBez,
iMenge = reservierungListe.L_R[i].L_E[j].iAnzahl,
dPreis = reservierungListe.L_R[i].L_E[j].dPreis,
enumPreisgestaltung = reservierungListe.L_R[i].L_E[j].enumPreisArt,
Id = reservierungListe.L_R[i].L_E[j].EId,
iMengeMax = reservierungListe.L_R[i].L_E[j].iMengeMax,
sBes = reservierungListe.L_R[i].L_E[j].sBes,
sMap = reservierungListe.L_R[i].L_E[j].sMap
};
buchbareZimmer.L_E.Add(e);
}
}
if (reservierungListe.L_R[i].L_G != null)
{
buchbareZimmer.L_G = new List<IBE.V4.Gast>();
for (int a = 0; a < reservierungListe.L_R[i].L_G.Count; a++)
{
IBE.V4.Gast g = new IBE.V4.Gast
{
enumAnrede = reservierungListe.L_R[i].L_G[a].enumAnrede,
sVorname = reservierungListe.L_R[i].L_G[a].sVorname,
sNachname = reservierungListe.L_R[i].L_G[a].sNachname,
sGeburtsdatum = reservierungListe.L_R[i].L_G[a].sGeburtstag,
iNummer = reservierungListe.L_R[i].L_G[a].iNummer
};
buchbareZimmer.L_G.Add(g);
}
}
buchbareZimmer.L_Z.Add(z);
ibe.L_BZ.Add(buchbareZimmer);
// Only the first sorted line supplies the billing address, card, token, payment status and voucher
// data for the whole booking. ibe.sResNr is the plain reservation number, without the suffix.
if (i == 0)
{
ibe.enumReAnrede = reservierungListe.L_R[i].enumRechnungAnrede;
ibe.sReVorname = reservierungListe.L_R[i].sReVorname;
ibe.sReNachname = reservierungListe.L_R[i].sReNachname;
ibe.sReStrasse = reservierungListe.L_R[i].sReStrasse;
ibe.sRePlz = reservierungListe.L_R[i].sRePlz;
ibe.sReOrt = reservierungListe.L_R[i].sReOrt;
ibe.enumReLand = reservierungListe.L_R[i].enumReLand;
ibe.sReEmail = reservierungListe.L_R[i].sReEmail;
ibe.sReFirma = reservierungListe.L_R[i].sReFirma;
ibe.sReTitel = reservierungListe.L_R[i].sReTitel;
ibe.sReTelefon = reservierungListe.L_R[i].sReTelefon;
ibe.sReFax = reservierungListe.L_R[i].sReFax;
ibe.sTokenKK = reservierungListe.L_R[i].sTokenKK;
ibe.bNews = reservierungListe.L_R[i].bNewsletter;
ibe.sSixToken = reservierungListe.L_R[i].sSixToken;
ibe.sConcardisOrderId = reservierungListe.L_R[i].sSixToken;
ibe.sHobexCheckoutId = reservierungListe.L_R[i].sHobexCheckoutId;
ibe.sHobexTransactionId = reservierungListe.L_R[i].sHobexTransactionId;
ibe.sResNr = reservierungListe.L_R[i].sResNr;
ibe.sKKBetrag = reservierungListe.L_R[i].sKKBetrag;
ibe.sKKInhaber = reservierungListe.L_R[i].sKKInhaber;
ibe.sKKTyp = reservierungListe.L_R[i].sKKTyp;
ibe.sKKWaehrung = reservierungListe.L_R[i].sKKWaehrung;
// The card expiry becomes a two-digit month followed by a four-digit year, with no separator.
ibe.sKKGueltigBis = reservierungListe.L_R[i].KKGueltigBis.ToString("MMyyyy");
ibe.bBezahlt = reservierungListe.L_R[i].bBezahlt;
ibe.sKKBetrag = reservierungListe.L_R[i].sKKBetrag;
ibe.sKKTyp = reservierungListe.L_R[i].sKKTyp;
ibe.dGutscheinBetrag = reservierungListe.L_R[i].dGutscheinBetrag;
ibe.sGutscheinNr = reservierungListe.L_R[i].sGutscheinNummer;
}
}
}
}
catch (Exception ex)
{
// Errors are only written to the protocol log here: no email, no rethrow. The method then returns
// the partly filled ibe.
Write_ProtokollFehler(ibe.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
}

return ibe;
}

}
}

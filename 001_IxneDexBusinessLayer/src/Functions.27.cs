/*
 * Converts between the country enumeration EnumLand and uppercase two-letter country codes, in
 * both directions, as part of the partial Functions class. The enum-to-code overload is one switch
 * that gives each listed member a fixed code and falls back to "DE" for anything else. The
 * string-to-enum overload cleans up its input and turns a three-letter code into a two-letter one
 * using the regions in the .NET culture data. It then finds the member by calling the enum-to-code
 * overload for each enum value, so that switch is the only mapping table for both directions. Both
 * overloads pass any exception to Write_ProtokollFehler and Write_EmailFehler and then rethrow it.
 */
using System;
using System.Web;
using System.Data.SqlTypes;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Returns the two-letter code for a country member. The string overload calls this once
        /// per enum value during its reverse search, so any code added or changed here also changes
        /// what that overload accepts. A new enum member that has no case here gets "DE" and can
        /// never be found by the reverse search.
        /// </summary>
        public string Get_Land(EnumLand enumLand)
        {
            // The try only serves the shared logging-and-rethrow pattern; each path through the
            // switch ends in a return.
            try
            {
                #region Land

                // Each case returns straight away, so no case falls through. The order of the
                // cases does not affect the result. The reverse search goes by the order of the
                // enum values, not the order of these cases.
                switch (enumLand)
                {
                    // Every code returned here is uppercase. The string overload upper-cases its
                    // input, so the two compare with plain ordinal string equality.
                    case EnumLand.Afghanistan:
                        return "AF";
                    case EnumLand.Aegypten:
                        return "EG";
                    case EnumLand.Albanien:
                        return "AL";
                    case EnumLand.Algerien:
                        return "DZ";
                    case EnumLand.AmerikanischSamoa:
                        return "AS";
                    case EnumLand.AmerikanischeJungferninseln:
                        return "VI";
                    case EnumLand.Andorra:
                        return "AD";
                    case EnumLand.Angola:
                        return "AO";
                    case EnumLand.Anguilla:
                        return "AI";
                    case EnumLand.Antarktika:
                        return "AQ";
                    case EnumLand.AntiguaBarbuda:
                        return "AG";
                    case EnumLand.Aequatorialguinea:
                        return "GQ";
                    case EnumLand.Argentinien:
                        return "AR";
                    case EnumLand.Armenien:
                        return "AM";
                    case EnumLand.Aruba:
                        return "AW";
                    case EnumLand.Aserbaidschan:
                        return "AZ";
                    case EnumLand.Aethiopien:
                        return "ET";
                    case EnumLand.Australien:
                        return "AU";
                    case EnumLand.Bahamas:
                        return "BS";
                    case EnumLand.Bahrain:
                        return "BH";
                    case EnumLand.Bangladesch:
                        return "BD";
                    case EnumLand.Barbados:
                        return "BB";
                    case EnumLand.Belarus:
                        return "BY";
                    case EnumLand.Belgien:
                        return "BE";
                    case EnumLand.Belize:
                        return "BZ";
                    case EnumLand.Benin:
                        return "BJ";
                    case EnumLand.Bermuda:
                        return "BM";
                    case EnumLand.Bhutan:
                        return "BT";
                    case EnumLand.Bolivien:
                        return "BO";
                    case EnumLand.BosnienHerzogowina:
                        return "BA";
                    case EnumLand.Botswana:
                        return "BW";
                    case EnumLand.Brasilien:
                        return "BR";
                    case EnumLand.BritischeJungferninseln:
                        return "VG";
                    case EnumLand.BritischesTerritoriumIndischerOzean:
                        return "IO";
                    case EnumLand.BruneiDarussalam:
                        return "BN";
                    case EnumLand.Bulgarien:
                        return "BG";
                    case EnumLand.BurkinaFaso:
                        return "BF";
                    case EnumLand.Burundi:
                        return "BI";
                    case EnumLand.Chile:
                        return "CL";
                    case EnumLand.China:
                        return "CN";
                    case EnumLand.Cookinseln:
                        return "CK";
                    case EnumLand.CostaRica:
                        return "CR";
                    case EnumLand.Curacao:
                        return "CW";
                    case EnumLand.Daenemark:
                        return "DK";
                    // Deutschland returns the same "DE" as the default branch. The string overload
                    // therefore treats "DE" as a special case and does not search for it.
                    case EnumLand.Deutschland:
                        return "DE";
                    case EnumLand.Dominica:
                        return "DM";
                    case EnumLand.DominikanischeRepublik:
                        return "DO";
                    case EnumLand.Dschibuti:
                        return "DJ";
                    case EnumLand.Ecuador:
                        return "EC";
                    case EnumLand.ElSalvador:
                        return "SV";
                    case EnumLand.Elfenbeinkueste:
                        return "CI";
                    case EnumLand.Eritrea:
                        return "ER";
                    case EnumLand.Estland:
                        return "EE";
                    case EnumLand.Falklandinseln:
                        return "FK";
                    case EnumLand.Faeroeer:
                        return "FO";
                    case EnumLand.Fidschi:
                        return "FJ";
                    case EnumLand.Finnland:
                        return "FI";
                    case EnumLand.Frankreich:
                        return "FR";
                    // The reverse search finds this member only when the caller passes "FX"
                    // itself. A three-letter input reaches it only if the culture data has a
                    // region with a matching three-letter name.
                    case EnumLand.FranzoesischesMutterland:
                        return "FX";
                    case EnumLand.FranzoesischGuayana:
                        return "GF";
                    case EnumLand.FranzoesischPolynesien:
                        return "PF";
                    case EnumLand.Gabun:
                        return "GA";
                    case EnumLand.Gambia:
                        return "GM";
                    case EnumLand.Georgien:
                        return "GE";
                    case EnumLand.Ghana:
                        return "GH";
                    case EnumLand.Gibraltar:
                        return "GI";
                    case EnumLand.Grenada:
                        return "GD";
                    case EnumLand.Griechenland:
                        return "GR";
                    case EnumLand.Grönland:
                        return "GL";
                    case EnumLand.Guadeloupe:
                        return "GP";
                    case EnumLand.Guam:
                        return "GU";
                    case EnumLand.Guatemala:
                        return "GT";
                    case EnumLand.Guernsey:
                        return "GG";
                    case EnumLand.Guinea:
                        return "GN";
                    case EnumLand.GuinesBissau:
                        return "GW";
                    case EnumLand.Guyana:
                        return "GY";
                    case EnumLand.Haiti:
                        return "HT";
                    case EnumLand.Honduras:
                        return "HN";
                    case EnumLand.Hongkong:
                        return "HK";
                    case EnumLand.Indien:
                        return "IN";
                    case EnumLand.Indonesien:
                        return "ID";
                    case EnumLand.InselMan:
                        return "IM";
                    case EnumLand.Irak:
                        return "IQ";
                    case EnumLand.Iran:
                        return "IR";
                    case EnumLand.Irland:
                        return "IE";
                    case EnumLand.Island:
                        return "IS";
                    case EnumLand.Israel:
                        return "IL";
                    case EnumLand.Italien:
                        return "IT";
                    case EnumLand.Jamaika:
                        return "JM";
                    case EnumLand.Japan:
                        return "JP";
                    case EnumLand.Jemen:
                        return "YE";
                    case EnumLand.Jersey:
                        return "JE";
                    case EnumLand.Jordanien:
                        return "JO";
                    case EnumLand.Kamaininseln:
                        return "KY";
                    case EnumLand.Kambodscha:
                        return "KH";
                    case EnumLand.Kamerun:
                        return "CM";
                    case EnumLand.Kanada:
                        return "CA";
                    case EnumLand.KapVerde:
                        return "CV";
                    case EnumLand.Kasachstan:
                        return "KZ";
                    case EnumLand.Katar:
                        return "QA";
                    case EnumLand.Kenia:
                        return "KE";
                    case EnumLand.Kirgisistan:
                        return "KG";
                    case EnumLand.Kiribati:
                        return "KI";
                    case EnumLand.Kokosinseln:
                        return "CC";
                    case EnumLand.Kolumbien:
                        return "CO";
                    case EnumLand.Komoren:
                        return "KM";
                    case EnumLand.Kongo:
                        return "CG";
                    case EnumLand.KongoDemokratischeRepublik:
                        return "CD";
                    case EnumLand.Nordkorea:
                        return "KP";
                    // As with "FX", the two-letter input "XK" matches this member directly through
                    // the reverse search. Its three-letter form depends on whether the runtime
                    // culture data knows a region that maps to it.
                    case EnumLand.Kosovo:
                        return "XK";
                    case EnumLand.Kroatien:
                        return "HR";
                    case EnumLand.Kuba:
                        return "CU";
                    case EnumLand.Kuweit:
                        return "KW";
                    case EnumLand.Laos:
                        return "LA";
                    case EnumLand.Lesotho:
                        return "LS";
                    case EnumLand.Lettland:
                        return "LV";
                    case EnumLand.Libanon:
                        return "LB";
                    case EnumLand.Liberia:
                        return "LR";
                    case EnumLand.Libyen:
                        return "LY";
                    case EnumLand.Liechtenstein:
                        return "LI";
                    case EnumLand.Litauen:
                        return "LT";
                    case EnumLand.Luxemburg:
                        return "LU";
                    // The two-letter codes do not always match the German member names, for
                    // example Macau gives "MO" and Oesterreich further down gives "AT". Callers
                    // should rely on this table and not derive codes from the names.
                    case EnumLand.Macau:
                        return "MO";
                    case EnumLand.Madagaskar:
                        return "MG";
                    case EnumLand.Malawi:
                        return "MW";
                    case EnumLand.Malaysia:
                        return "MY";
                    case EnumLand.Malediven:
                        return "MV";
                    case EnumLand.Mali:
                        return "ML";
                    case EnumLand.Malta:
                        return "MT";
                    case EnumLand.Marokko:
                        return "MA";
                    case EnumLand.Marshallinseln:
                        return "MH";
                    case EnumLand.Martinique:
                        return "MQ";
                    case EnumLand.Mauretanien:
                        return "MR";
                    case EnumLand.Mauritius:
                        return "MU";
                    case EnumLand.Mayotte:
                        return "YT";
                    case EnumLand.Mazedonien:
                        return "MK";
                    case EnumLand.Mexiko:
                        return "MX";
                    case EnumLand.Mikronesien:
                        return "FM";
                    case EnumLand.Moldawien:
                        return "MD";
                    case EnumLand.Monaco:
                        return "MC";
                    case EnumLand.Mongolei:
                        return "MN";
                    case EnumLand.Montenegro:
                        return "ME";
                    case EnumLand.Montserrat:
                        return "MS";
                    case EnumLand.Mosambik:
                        return "MZ";
                    case EnumLand.Myanmar:
                        return "MM";
                    case EnumLand.Namibia:
                        return "NA";
                    case EnumLand.Nauru:
                        return "NR";
                    case EnumLand.Nepal:
                        return "NP";
                    case EnumLand.Neukaledonien:
                        return "NC";
                    case EnumLand.Neuseeland:
                        return "NZ";
                    case EnumLand.Nicaragua:
                        return "NI";
                    case EnumLand.Niederlande:
                        return "NL";
                    case EnumLand.Niger:
                        return "NE";
                    case EnumLand.Nigeria:
                        return "NG";
                    case EnumLand.Niue:
                        return "NU";
                    case EnumLand.NoerdlicheMarianen:
                        return "MP";
                    case EnumLand.Norwegen:
                        return "NO";
                    case EnumLand.Oman:
                        return "OM";
                    case EnumLand.Oesterreich:
                        return "AT";
                    case EnumLand.Osttimor:
                        return "TL";
                    case EnumLand.Pakistan:
                        return "PK";
                    case EnumLand.Palaestina:
                        return "PS";
                    case EnumLand.Palau:
                        return "PW";
                    case EnumLand.Panama:
                        return "PA";
                    case EnumLand.PapuaNeuguinea:
                        return "PG";
                    case EnumLand.Paraguay:
                        return "PY";
                    case EnumLand.Peru:
                        return "PE";
                    case EnumLand.Philippinen:
                        return "PH";
                    case EnumLand.Pitcairninseln:
                        return "PN";
                    case EnumLand.Polen:
                        return "PL";
                    case EnumLand.Portugal:
                        return "PT";
                    case EnumLand.PuertoRico:
                        return "PR";
                    case EnumLand.Reunion:
                        return "RE";
                    case EnumLand.Ruanda:
                        return "RW";
                    case EnumLand.Rumaenien:
                        return "RO";
                    case EnumLand.Russland:
                        return "RU";
                    case EnumLand.Salomonen:
                        return "SB";
                    case EnumLand.SaintBarthelemy:
                        return "BL";
                    case EnumLand.SaintMartin:
                        return "MF";
                    case EnumLand.Sambia:
                        return "ZM";
                    case EnumLand.Samoa:
                        return "WS";
                    case EnumLand.SanMarino:
                        return "SM";
                    case EnumLand.SaoTomePrincipe:
                        return "ST";
                    case EnumLand.SaudiArabien:
                        return "SA";
                    case EnumLand.Schweden:
                        return "SE";
                    case EnumLand.Schweiz:
                        return "CH";
                    case EnumLand.Senegal:
                        return "SN";
                    case EnumLand.Serbien:
                        return "RS";
                    case EnumLand.Seychellen:
                        return "SC";
                    case EnumLand.SierraLeone:
                        return "SL";
                    case EnumLand.Simbabwe:
                        return "ZW";
                    case EnumLand.Singapur:
                        return "SG";
                    case EnumLand.SintMaarten:
                        return "SX";
                    case EnumLand.Slowakei:
                        return "SK";
                    case EnumLand.Slowenien:
                        return "SI";
                    case EnumLand.Somalia:
                        return "SO";
                    case EnumLand.Spanien:
                        return "ES";
                    case EnumLand.SriLanka:
                        return "LK";
                    case EnumLand.StHelena:
                        return "SH";
                    case EnumLand.StKittsNevis:
                        return "KN";
                    case EnumLand.StLucia:
                        return "LC";
                    case EnumLand.SaintPierreMiquelon:
                        return "PM";
                    case EnumLand.StVincentGrenadinen:
                        return "VC";
                    case EnumLand.Suedafrika:
                        return "ZA";
                    case EnumLand.Sudan:
                        return "SD";
                    case EnumLand.Suedkorea:
                        return "KR";
                    case EnumLand.Suedsudan:
                        return "SS";
                    case EnumLand.Suriname:
                        return "SR";
                    case EnumLand.Spitzbergen:
                        return "SJ";
                    case EnumLand.Swasiland:
                        return "SZ";
                    case EnumLand.Syrien:
                        return "SY";
                    case EnumLand.Tadschikistan:
                        return "TJ";
                    case EnumLand.Taiwan:
                        return "TW";
                    case EnumLand.Tansania:
                        return "TZ";
                    case EnumLand.Thailand:
                        return "TH";
                    case EnumLand.Togo:
                        return "TG";
                    case EnumLand.Tokelau:
                        return "TK";
                    case EnumLand.Tonga:
                        return "TO";
                    case EnumLand.TrinidadTobago:
                        return "TT";
                    case EnumLand.Tschad:
                        return "TD";
                    case EnumLand.Tschechien:
                        return "CZ";
                    case EnumLand.Tunesien:
                        return "TN";
                    case EnumLand.Tuerkei:
                        return "TR";
                    case EnumLand.Turkmenistan:
                        return "TM";
                    case EnumLand.TurksCaicosinseln:
                        return "TC";
                    case EnumLand.Tuvalu:
                        return "TV";
                    case EnumLand.Uganda:
                        return "UG";
                    case EnumLand.Ukraine:
                        return "UA";
                    case EnumLand.Ungarn:
                        return "HU";
                    case EnumLand.Urugay:
                        return "UY";
                    case EnumLand.Usbekistan:
                        return "UZ";
                    case EnumLand.Vanuatu:
                        return "VU";
                    case EnumLand.Vatikanstadt:
                        return "VA";
                    case EnumLand.Venezuela:
                        return "VE";
                    case EnumLand.VereinigteArabischeEmirate:
                        return "AE";
                    case EnumLand.VereinigteStaatenVonAmerika:
                        return "US";
                    case EnumLand.VereinigtesKoenigreich:
                        return "GB";
                    case EnumLand.Vietnam:
                        return "VN";
                    case EnumLand.WallisFutuna:
                        return "WF";
                    case EnumLand.Weihnachtsinsel:
                        return "CX";
                    case EnumLand.Westsahara:
                        return "EH";
                    case EnumLand.ZentralafrikanischeRepublik:
                        return "CF";
                    case EnumLand.Zypern:
                        return "CY";
                    // Any value without a case lands here, including an integer cast to EnumLand
                    // that is not a declared member. Such values quietly become "DE" and no error
                    // is raised.
                    default:
                        return "DE";
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Passes the error details to the logging call: an empty first argument, the
                // assembly label, the runtime type name, the current method name, the message and
                // the stack trace.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The same details, without the assembly label, go to the e-mail error call. That
                // call runs after the logging call.
                Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The bare throw rethrows the original exception with its stack trace intact, so
                // callers still see the failure after it has been reported.
                throw;
            }
        }

        /// <summary>
        /// Gegenstueck zu Get_Land(EnumLand): liefert zum ISO-Laendercode (zwei- oder dreistellig)
        /// das Land. Leere oder unbekannte Codes ergeben wie dort Deutschland.
        /// </summary>
        public EnumLand Get_Land(string sLand)
        {
            // The same logging-and-rethrow handling as the enum overload wraps the whole lookup,
            // including the culture scan.
            try
            {
                // A null input becomes an empty string, and surrounding blanks are removed.
                // Upper-casing with the invariant culture makes the match case-insensitive in
                // every locale. For example, " at " becomes "AT".
                string sCode = (sLand ?? "").Trim().ToUpperInvariant();

                // Dreistellige Codes (z.B. HRS) auf den zweistelligen Code umsetzen
                if (sCode.Length == 3)
                {
                    // This scan only runs for a three-letter input and is repeated on every call;
                    // nothing is cached. It walks the specific cultures of the runtime, such as
                    // de-AT, and the set of cultures available can differ between platforms.
                    foreach (System.Globalization.CultureInfo Culture in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures))
                    {
                        // The inner try keeps one culture that cannot yield a region from ending
                        // the scan, so the search simply goes on with the next culture.
                        try
                        {
                            // The RegionInfo is built from the culture name, and its region part
                            // supplies both the two-letter and the three-letter ISO names compared
                            // below.
                            System.Globalization.RegionInfo Region = new System.Globalization.RegionInfo(Culture.Name);
                            // ThreeLetterISORegionName is uppercase, so it compares directly with
                            // the normalised input. For example, "AUT" matches the region of
                            // de-AT.
                            if (Region.ThreeLetterISORegionName == sCode)
                            {
                                // The input is replaced by the region's two-letter name, so "AUT"
                                // becomes "AT". If no culture matches, sCode stays three letters
                                // long. No case in the switch returns three letters, so such input
                                // ends up as Deutschland.
                                sCode = Region.TwoLetterISORegionName;
                                // The first matching culture is enough, because every culture of
                                // the same region reports the same pair of ISO names.
                                break;
                            }
                        }
                        catch (ArgumentException)
                        {
                        }
                    }
                }

                // "DE" is answered directly without searching. Otherwise the first enum value
                // whose code is "DE" would win, and that could be a member that only falls through
                // to the default branch rather than Deutschland.
                if (sCode != "DE")
                {
                    // Enum.GetValues yields the values in ascending numeric order. If two members
                    // ever mapped to the same code, the one with the lower value would be
                    // returned.
                    foreach (EnumLand enumLand in Enum.GetValues(typeof(EnumLand)))
                    {
                        // Runs the whole switch once per enum value, so the cost grows with the
                        // number of members. Empty input and inputs of one or four or more letters
                        // never match, because every code in the switch has exactly two letters.
                        if (Get_Land(enumLand) == sCode)
                        {
                            // Example: "AT" matches when the loop reaches Oesterreich, and that
                            // member is returned at once.
                            return enumLand;
                        }
                    }
                }

                // The shared fallback for "DE", empty or null input, unknown two-letter codes and
                // three-letter codes that no region matched. Callers cannot tell a real "DE" apart
                // from an unrecognised code.
                return EnumLand.Deutschland;
            }
            catch (Exception ex)
            {
                // Reports the failure with the same arguments as the enum overload; the method
                // name here resolves to Get_Land as well.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Sends the same error details as an e-mail report after the logging call.
                Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows the original exception unchanged, so the caller does not receive
                // Deutschland after a failure.
                throw;
            }
        }
    }
}

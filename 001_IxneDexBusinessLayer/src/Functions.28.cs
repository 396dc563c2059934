/*
 * Maps a country value of EnumLand to its display text from Translation.Admin.Beschriftung, using
 * one switch with a separate case for each listed country or territory. Get_LandBezeichnung
 * belongs to the partial Functions class and reports errors through that class's
 * Write_ProtokollFehler and Write_EmailFehler. An enum value without a case of its own gets the
 * Germany label instead of an error. Any exception raised while a label is read is logged, sent by
 * email and then rethrown, so the caller still sees the failure.
 */
using System;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Takes a country value and returns its label text. Because enumLand is an enum, which is
        /// a value type, it can never be null, but any integer cast to EnumLand can still arrive.
        /// Such a value is caught by the default branch. Worked example: EnumLand.Schweiz matches
        /// its own case and returns Beschriftung.CH, while a number with no matching member returns
        /// Beschriftung.DE. The method never formats or changes the text it returns; the label is
        /// exactly what the Beschriftung member yields.
        /// </summary>
        public string Get_LandBezeichnung(Admin.Konfiguration.Allgemein.EnumLand enumLand)
        {
            // Inside this try, only reading a Beschriftung member can throw. Matching an enum
            // value against constant case labels raises no exception, so the catch below is about
            // label lookup and nothing else.
            try
            {
                // Every case ends in a return, so no case falls through and the switch always
                // leaves with a result. C# rejects a case label that appears twice, so adding a
                // country that is already listed breaks the build rather than hiding the earlier
                // case.
                switch (enumLand)
                {
                    // The order of the cases has no effect on the result, because each label is a
                    // distinct constant. The cases run close to German alphabetical order of the
                    // member names, so search for a country by its German name, not by its label
                    // key.
                    case Admin.Konfiguration.Allgemein.EnumLand.Afghanistan:
                        {
                            return Translation.Admin.Beschriftung.AF;
                        }
                    // Here the label key begins with E while the member name begins with A. The
                    // key therefore cannot be worked out from the German member name; each pairing
                    // has to be kept by hand.
                    case Admin.Konfiguration.Allgemein.EnumLand.Aegypten:
                        {
                            return Translation.Admin.Beschriftung.EG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Albanien:
                        {
                            return Translation.Admin.Beschriftung.AL;
                        }
                    // Another pair whose letters do not line up: Algerien returns the DZ label.
                    // When adding or checking a case, compare against the key table, not the
                    // member's initial letters.
                    case Admin.Konfiguration.Allgemein.EnumLand.Algerien:
                        {
                            return Translation.Admin.Beschriftung.DZ;
                        }
                    // AmerikanischSamoa and the next member, AmerikanischeJungferninseln, differ
                    // only in a few letters of spelling, yet they return different labels (AS and
                    // VI). Check the exact member name when you pick one of them.
                    case Admin.Konfiguration.Allgemein.EnumLand.AmerikanischSamoa:
                        {
                            return Translation.Admin.Beschriftung.AS;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.AmerikanischeJungferninseln:
                        {
                            return Translation.Admin.Beschriftung.VI;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Andorra:
                        {
                            return Translation.Admin.Beschriftung.AD;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Angola:
                        {
                            return Translation.Admin.Beschriftung.AO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Anguilla:
                        {
                            return Translation.Admin.Beschriftung.AI;
                        }
                    // The enum is not limited to sovereign states. Antarktika here, and later
                    // entries such as Guam, Jersey, Gibraltar and Westsahara, each have their own
                    // case and their own label.
                    case Admin.Konfiguration.Allgemein.EnumLand.Antarktika:
                        {
                            return Translation.Admin.Beschriftung.AQ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.AntiguaBarbuda:
                        {
                            return Translation.Admin.Beschriftung.AG;
                        }
                    // In this list an umlaut written as Ae is sorted as a plain A. That is why
                    // Aequatorialguinea sits after AntiguaBarbuda, Aegypten sits just after
                    // Afghanistan, and Aethiopien follows Aserbaidschan.
                    case Admin.Konfiguration.Allgemein.EnumLand.Aequatorialguinea:
                        {
                            return Translation.Admin.Beschriftung.GQ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Argentinien:
                        {
                            return Translation.Admin.Beschriftung.AR;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Armenien:
                        {
                            return Translation.Admin.Beschriftung.AM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Aruba:
                        {
                            return Translation.Admin.Beschriftung.AW;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Aserbaidschan:
                        {
                            return Translation.Admin.Beschriftung.AZ;
                        }
                    // Aethiopien returns the ET label, another case where the key's first letter
                    // differs from the German name's first letter.
                    case Admin.Konfiguration.Allgemein.EnumLand.Aethiopien:
                        {
                            return Translation.Admin.Beschriftung.ET;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Australien:
                        {
                            return Translation.Admin.Beschriftung.AU;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Bahamas:
                        {
                            return Translation.Admin.Beschriftung.BS;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Bahrain:
                        {
                            return Translation.Admin.Beschriftung.BH;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Bangladesch:
                        {
                            return Translation.Admin.Beschriftung.BD;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Barbados:
                        {
                            return Translation.Admin.Beschriftung.BB;
                        }
                    // Belarus maps to BY rather than to any pair of letters taken from its own
                    // name. This is one of several keys in the B block that cannot be read off the
                    // member name.
                    case Admin.Konfiguration.Allgemein.EnumLand.Belarus:
                        {
                            return Translation.Admin.Beschriftung.BY;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Belgien:
                        {
                            return Translation.Admin.Beschriftung.BE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Belize:
                        {
                            return Translation.Admin.Beschriftung.BZ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Benin:
                        {
                            return Translation.Admin.Beschriftung.BJ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Bermuda:
                        {
                            return Translation.Admin.Beschriftung.BM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Bhutan:
                        {
                            return Translation.Admin.Beschriftung.BT;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Bolivien:
                        {
                            return Translation.Admin.Beschriftung.BO;
                        }
                    // The combined name BosnienHerzogowina is a single member with a single label,
                    // BA. The two parts of the name do not get separate entries.
                    case Admin.Konfiguration.Allgemein.EnumLand.BosnienHerzogowina:
                        {
                            return Translation.Admin.Beschriftung.BA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Botswana:
                        {
                            return Translation.Admin.Beschriftung.BW;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Brasilien:
                        {
                            return Translation.Admin.Beschriftung.BR;
                        }
                    // BritischeJungferninseln returns VG, while the earlier
                    // AmerikanischeJungferninseln returns VI. The two are separate members whose
                    // labels differ only in the second letter of the key.
                    case Admin.Konfiguration.Allgemein.EnumLand.BritischeJungferninseln:
                        {
                            return Translation.Admin.Beschriftung.VG;
                        }
                    // BritischesTerritoriumIndischerOzean is the longest member name in the B
                    // block and maps to the IO label.
                    case Admin.Konfiguration.Allgemein.EnumLand.BritischesTerritoriumIndischerOzean:
                        {
                            return Translation.Admin.Beschriftung.IO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.BruneiDarussalam:
                        {
                            return Translation.Admin.Beschriftung.BN;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Bulgarien:
                        {
                            return Translation.Admin.Beschriftung.BG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.BurkinaFaso:
                        {
                            return Translation.Admin.Beschriftung.BF;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Burundi:
                        {
                            return Translation.Admin.Beschriftung.BI;
                        }
                    // The C block is short because most countries with C keys have German names
                    // starting with K. Kamerun, Kanada, Kolumbien, Kongo and Kuba all appear later
                    // under K.
                    case Admin.Konfiguration.Allgemein.EnumLand.Chile:
                        {
                            return Translation.Admin.Beschriftung.CL;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.China:
                        {
                            return Translation.Admin.Beschriftung.CN;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Cookinseln:
                        {
                            return Translation.Admin.Beschriftung.CK;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.CostaRica:
                        {
                            return Translation.Admin.Beschriftung.CR;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Curacao:
                        {
                            return Translation.Admin.Beschriftung.CW;
                        }
                    // Daenemark returns DK. The ae in the member name stands in for an umlaut and
                    // plays no part in the key.
                    case Admin.Konfiguration.Allgemein.EnumLand.Daenemark:
                        {
                            return Translation.Admin.Beschriftung.DK;
                        }
                    // This case and the default branch both return the DE label. A DE result
                    // therefore does not show the caller whether Deutschland was passed or the
                    // value simply had no case.
                    case Admin.Konfiguration.Allgemein.EnumLand.Deutschland:
                        {
                            return Translation.Admin.Beschriftung.DE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Dominica:
                        {
                            return Translation.Admin.Beschriftung.DM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.DominikanischeRepublik:
                        {
                            return Translation.Admin.Beschriftung.DO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Dschibuti:
                        {
                            return Translation.Admin.Beschriftung.DJ;
                        }
                    // Ecuador and the next entry, ElSalvador, show that neighbouring German names
                    // can have unrelated keys: EC here, SV for ElSalvador.
                    case Admin.Konfiguration.Allgemein.EnumLand.Ecuador:
                        {
                            return Translation.Admin.Beschriftung.EC;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.ElSalvador:
                        {
                            return Translation.Admin.Beschriftung.SV;
                        }
                    // Elfenbeinkueste returns CI. The German name and the key share no letters in
                    // this position.
                    case Admin.Konfiguration.Allgemein.EnumLand.Elfenbeinkueste:
                        {
                            return Translation.Admin.Beschriftung.CI;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Eritrea:
                        {
                            return Translation.Admin.Beschriftung.ER;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Estland:
                        {
                            return Translation.Admin.Beschriftung.EE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Falklandinseln:
                        {
                            return Translation.Admin.Beschriftung.FK;
                        }
                    // Faeroeer follows Falklandinseln because the oe is sorted as an umlaut, which
                    // places it after Fal. It returns the FO label.
                    case Admin.Konfiguration.Allgemein.EnumLand.Faeroeer:
                        {
                            return Translation.Admin.Beschriftung.FO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Fidschi:
                        {
                            return Translation.Admin.Beschriftung.FJ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Finnland:
                        {
                            return Translation.Admin.Beschriftung.FI;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Frankreich:
                        {
                            return Translation.Admin.Beschriftung.FR;
                        }
                    // Frankreich and FranzoesischesMutterland are separate members with separate
                    // labels, FR and FX. Choosing between them changes the text the caller gets
                    // back.
                    case Admin.Konfiguration.Allgemein.EnumLand.FranzoesischesMutterland:
                        {
                            return Translation.Admin.Beschriftung.FX;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.FranzoesischGuayana:
                        {
                            return Translation.Admin.Beschriftung.GF;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.FranzoesischPolynesien:
                        {
                            return Translation.Admin.Beschriftung.PF;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Gabun:
                        {
                            return Translation.Admin.Beschriftung.GA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Gambia:
                        {
                            return Translation.Admin.Beschriftung.GM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Georgien:
                        {
                            return Translation.Admin.Beschriftung.GE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Ghana:
                        {
                            return Translation.Admin.Beschriftung.GH;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Gibraltar:
                        {
                            return Translation.Admin.Beschriftung.GI;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Grenada:
                        {
                            return Translation.Admin.Beschriftung.GD;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Griechenland:
                        {
                            return Translation.Admin.Beschriftung.GR;
                        }
                    // This member name contains a literal ö, unlike the ae and oe spellings used
                    // everywhere else. Code that refers to it must use that exact character.
                    case Admin.Konfiguration.Allgemein.EnumLand.Grönland:
                        {
                            return Translation.Admin.Beschriftung.GL;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Guadeloupe:
                        {
                            return Translation.Admin.Beschriftung.GP;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Guam:
                        {
                            return Translation.Admin.Beschriftung.GU;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Guatemala:
                        {
                            return Translation.Admin.Beschriftung.GT;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Guernsey:
                        {
                            return Translation.Admin.Beschriftung.GG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Guinea:
                        {
                            return Translation.Admin.Beschriftung.GN;
                        }
                    // GuinesBissau is used exactly as the enum spells it and returns the GW label.
                    // Note that it is a different member from Guinea just above, which returns GN.
                    case Admin.Konfiguration.Allgemein.EnumLand.GuinesBissau:
                        {
                            return Translation.Admin.Beschriftung.GW;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Guyana:
                        {
                            return Translation.Admin.Beschriftung.GY;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Haiti:
                        {
                            return Translation.Admin.Beschriftung.HT;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Honduras:
                        {
                            return Translation.Admin.Beschriftung.HN;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Hongkong:
                        {
                            return Translation.Admin.Beschriftung.HK;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Indien:
                        {
                            return Translation.Admin.Beschriftung.IN;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Indonesien:
                        {
                            return Translation.Admin.Beschriftung.ID;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.InselMan:
                        {
                            return Translation.Admin.Beschriftung.IM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Irak:
                        {
                            return Translation.Admin.Beschriftung.IQ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Iran:
                        {
                            return Translation.Admin.Beschriftung.IR;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Irland:
                        {
                            return Translation.Admin.Beschriftung.IE;
                        }
                    // Island and Irland differ by one letter in their member names but return
                    // different labels, IS and IE. A typo between the two compiles without
                    // complaint and shows the wrong country.
                    case Admin.Konfiguration.Allgemein.EnumLand.Island:
                        {
                            return Translation.Admin.Beschriftung.IS;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Israel:
                        {
                            return Translation.Admin.Beschriftung.IL;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Italien:
                        {
                            return Translation.Admin.Beschriftung.IT;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Jamaika:
                        {
                            return Translation.Admin.Beschriftung.JM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Japan:
                        {
                            return Translation.Admin.Beschriftung.JP;
                        }
                    // Jemen returns YE. This is one of the few keys starting with Y, together with
                    // Mayotte further down.
                    case Admin.Konfiguration.Allgemein.EnumLand.Jemen:
                        {
                            return Translation.Admin.Beschriftung.YE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Jersey:
                        {
                            return Translation.Admin.Beschriftung.JE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Jordanien:
                        {
                            return Translation.Admin.Beschriftung.JO;
                        }
                    // Kamaininseln is used as the enum spells it and returns KY. Its key keeps the
                    // K initial while the neighbouring Kamerun and Kanada switch to C.
                    case Admin.Konfiguration.Allgemein.EnumLand.Kamaininseln:
                        {
                            return Translation.Admin.Beschriftung.KY;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Kambodscha:
                        {
                            return Translation.Admin.Beschriftung.KH;
                        }
                    // Kamerun returns CM and Kanada, just below, returns CA. Both are K members
                    // with C keys, which is why the C block above is so short.
                    case Admin.Konfiguration.Allgemein.EnumLand.Kamerun:
                        {
                            return Translation.Admin.Beschriftung.CM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Kanada:
                        {
                            return Translation.Admin.Beschriftung.CA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.KapVerde:
                        {
                            return Translation.Admin.Beschriftung.CV;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Kasachstan:
                        {
                            return Translation.Admin.Beschriftung.KZ;
                        }
                    // Katar returns QA. It is the only key in this switch that starts with Q.
                    case Admin.Konfiguration.Allgemein.EnumLand.Katar:
                        {
                            return Translation.Admin.Beschriftung.QA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Kenia:
                        {
                            return Translation.Admin.Beschriftung.KE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Kirgisistan:
                        {
                            return Translation.Admin.Beschriftung.KG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Kiribati:
                        {
                            return Translation.Admin.Beschriftung.KI;
                        }
                    // Kokosinseln returns CC, a key made of a repeated letter that has no link to
                    // the K of the German name.
                    case Admin.Konfiguration.Allgemein.EnumLand.Kokosinseln:
                        {
                            return Translation.Admin.Beschriftung.CC;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Kolumbien:
                        {
                            return Translation.Admin.Beschriftung.CO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Komoren:
                        {
                            return Translation.Admin.Beschriftung.KM;
                        }
                    // Kongo and KongoDemokratischeRepublik are separate members with separate
                    // labels, CG and CD. The shorter name does not cover the longer one.
                    case Admin.Konfiguration.Allgemein.EnumLand.Kongo:
                        {
                            return Translation.Admin.Beschriftung.CG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.KongoDemokratischeRepublik:
                        {
                            return Translation.Admin.Beschriftung.CD;
                        }
                    // Nordkorea sits inside the K block although its name starts with N, next to
                    // the other Korea-related entries. Its label is KP, and Suedkorea further down
                    // returns KR.
                    case Admin.Konfiguration.Allgemein.EnumLand.Nordkorea:
                        {
                            return Translation.Admin.Beschriftung.KP;
                        }
                    // Kosovo returns XK. It is the only key here starting with X.
                    case Admin.Konfiguration.Allgemein.EnumLand.Kosovo:
                        {
                            return Translation.Admin.Beschriftung.XK;
                        }
                    // Kroatien returns HR. The key's initial H matches neither the German member
                    // name nor its place in the list.
                    case Admin.Konfiguration.Allgemein.EnumLand.Kroatien:
                        {
                            return Translation.Admin.Beschriftung.HR;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Kuba:
                        {
                            return Translation.Admin.Beschriftung.CU;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Kuweit:
                        {
                            return Translation.Admin.Beschriftung.KW;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Laos:
                        {
                            return Translation.Admin.Beschriftung.LA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Lesotho:
                        {
                            return Translation.Admin.Beschriftung.LS;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Lettland:
                        {
                            return Translation.Admin.Beschriftung.LV;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Libanon:
                        {
                            return Translation.Admin.Beschriftung.LB;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Liberia:
                        {
                            return Translation.Admin.Beschriftung.LR;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Libyen:
                        {
                            return Translation.Admin.Beschriftung.LY;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Liechtenstein:
                        {
                            return Translation.Admin.Beschriftung.LI;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Litauen:
                        {
                            return Translation.Admin.Beschriftung.LT;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Luxemburg:
                        {
                            return Translation.Admin.Beschriftung.LU;
                        }
                    // Macau returns MO rather than a pair of letters from its own spelling. Its
                    // neighbour Madagaskar, just below, returns MG.
                    case Admin.Konfiguration.Allgemein.EnumLand.Macau:
                        {
                            return Translation.Admin.Beschriftung.MO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Madagaskar:
                        {
                            return Translation.Admin.Beschriftung.MG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Malawi:
                        {
                            return Translation.Admin.Beschriftung.MW;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Malaysia:
                        {
                            return Translation.Admin.Beschriftung.MY;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Malediven:
                        {
                            return Translation.Admin.Beschriftung.MV;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Mali:
                        {
                            return Translation.Admin.Beschriftung.ML;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Malta:
                        {
                            return Translation.Admin.Beschriftung.MT;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Marokko:
                        {
                            return Translation.Admin.Beschriftung.MA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Marshallinseln:
                        {
                            return Translation.Admin.Beschriftung.MH;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Martinique:
                        {
                            return Translation.Admin.Beschriftung.MQ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Mauretanien:
                        {
                            return Translation.Admin.Beschriftung.MR;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Mauritius:
                        {
                            return Translation.Admin.Beschriftung.MU;
                        }
                    // Mayotte returns YT. Like Jemen, it is listed under its German initial while
                    // its key starts with Y.
                    case Admin.Konfiguration.Allgemein.EnumLand.Mayotte:
                        {
                            return Translation.Admin.Beschriftung.YT;
                        }
                    // Mazedonien is listed under this member name and returns MK. The switch only
                    // compares enum values, so renaming the enum member would require changing
                    // this case as well.
                    case Admin.Konfiguration.Allgemein.EnumLand.Mazedonien:
                        {
                            return Translation.Admin.Beschriftung.MK;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Mexiko:
                        {
                            return Translation.Admin.Beschriftung.MX;
                        }
                    // Mikronesien returns FM, a key with no letter in common with the German
                    // name's start.
                    case Admin.Konfiguration.Allgemein.EnumLand.Mikronesien:
                        {
                            return Translation.Admin.Beschriftung.FM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Moldawien:
                        {
                            return Translation.Admin.Beschriftung.MD;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Monaco:
                        {
                            return Translation.Admin.Beschriftung.MC;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Mongolei:
                        {
                            return Translation.Admin.Beschriftung.MN;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Montenegro:
                        {
                            return Translation.Admin.Beschriftung.ME;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Montserrat:
                        {
                            return Translation.Admin.Beschriftung.MS;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Mosambik:
                        {
                            return Translation.Admin.Beschriftung.MZ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Myanmar:
                        {
                            return Translation.Admin.Beschriftung.MM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Namibia:
                        {
                            return Translation.Admin.Beschriftung.NA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Nauru:
                        {
                            return Translation.Admin.Beschriftung.NR;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Nepal:
                        {
                            return Translation.Admin.Beschriftung.NP;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Neukaledonien:
                        {
                            return Translation.Admin.Beschriftung.NC;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Neuseeland:
                        {
                            return Translation.Admin.Beschriftung.NZ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Nicaragua:
                        {
                            return Translation.Admin.Beschriftung.NI;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Niederlande:
                        {
                            return Translation.Admin.Beschriftung.NL;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Niger:
                        {
                            return Translation.Admin.Beschriftung.NE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Nigeria:
                        {
                            return Translation.Admin.Beschriftung.NG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Niue:
                        {
                            return Translation.Admin.Beschriftung.NU;
                        }
                    // NoerdlicheMarianen returns MP. Its place under N comes from the German
                    // spelling, while the key starts with M.
                    case Admin.Konfiguration.Allgemein.EnumLand.NoerdlicheMarianen:
                        {
                            return Translation.Admin.Beschriftung.MP;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Norwegen:
                        {
                            return Translation.Admin.Beschriftung.NO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Oman:
                        {
                            return Translation.Admin.Beschriftung.OM;
                        }
                    // Oesterreich returns AT, so a search for an A key will not find it in the A
                    // block. It sits under O because of the German spelling with oe.
                    case Admin.Konfiguration.Allgemein.EnumLand.Oesterreich:
                        {
                            return Translation.Admin.Beschriftung.AT;
                        }
                    // Osttimor returns TL. It is listed under O even though its key starts with T.
                    case Admin.Konfiguration.Allgemein.EnumLand.Osttimor:
                        {
                            return Translation.Admin.Beschriftung.TL;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Pakistan:
                        {
                            return Translation.Admin.Beschriftung.PK;
                        }
                    // Palaestina returns PS. The ae in the member name stands in for an umlaut, as
                    // elsewhere in this enum.
                    case Admin.Konfiguration.Allgemein.EnumLand.Palaestina:
                        {
                            return Translation.Admin.Beschriftung.PS;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Palau:
                        {
                            return Translation.Admin.Beschriftung.PW;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Panama:
                        {
                            return Translation.Admin.Beschriftung.PA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.PapuaNeuguinea:
                        {
                            return Translation.Admin.Beschriftung.PG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Paraguay:
                        {
                            return Translation.Admin.Beschriftung.PY;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Peru:
                        {
                            return Translation.Admin.Beschriftung.PE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Philippinen:
                        {
                            return Translation.Admin.Beschriftung.PH;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Pitcairninseln:
                        {
                            return Translation.Admin.Beschriftung.PN;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Polen:
                        {
                            return Translation.Admin.Beschriftung.PL;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Portugal:
                        {
                            return Translation.Admin.Beschriftung.PT;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.PuertoRico:
                        {
                            return Translation.Admin.Beschriftung.PR;
                        }
                    // Reunion returns RE. The member name is written without accents, as all
                    // member names in this switch are except Grönland.
                    case Admin.Konfiguration.Allgemein.EnumLand.Reunion:
                        {
                            return Translation.Admin.Beschriftung.RE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Ruanda:
                        {
                            return Translation.Admin.Beschriftung.RW;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Rumaenien:
                        {
                            return Translation.Admin.Beschriftung.RO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Russland:
                        {
                            return Translation.Admin.Beschriftung.RU;
                        }
                    // Salomonen appears before SaintBarthelemy and SaintMartin, which breaks
                    // strict alphabetical order. Because case order has no effect, the result is
                    // unchanged, but a search by position can miss it.
                    case Admin.Konfiguration.Allgemein.EnumLand.Salomonen:
                        {
                            return Translation.Admin.Beschriftung.SB;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.SaintBarthelemy:
                        {
                            return Translation.Admin.Beschriftung.BL;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.SaintMartin:
                        {
                            return Translation.Admin.Beschriftung.MF;
                        }
                    // Sambia returns ZM. Sambia, Simbabwe and Suedafrika all have S member names
                    // and Z keys.
                    case Admin.Konfiguration.Allgemein.EnumLand.Sambia:
                        {
                            return Translation.Admin.Beschriftung.ZM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Samoa:
                        {
                            return Translation.Admin.Beschriftung.WS;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.SanMarino:
                        {
                            return Translation.Admin.Beschriftung.SM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.SaoTomePrincipe:
                        {
                            return Translation.Admin.Beschriftung.ST;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.SaudiArabien:
                        {
                            return Translation.Admin.Beschriftung.SA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Schweden:
                        {
                            return Translation.Admin.Beschriftung.SE;
                        }
                    // Schweiz returns CH, one more member whose key letters do not appear in its
                    // German name.
                    case Admin.Konfiguration.Allgemein.EnumLand.Schweiz:
                        {
                            return Translation.Admin.Beschriftung.CH;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Senegal:
                        {
                            return Translation.Admin.Beschriftung.SN;
                        }
                    // Serbien returns RS. The first letter of the key differs from the member's
                    // initial.
                    case Admin.Konfiguration.Allgemein.EnumLand.Serbien:
                        {
                            return Translation.Admin.Beschriftung.RS;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Seychellen:
                        {
                            return Translation.Admin.Beschriftung.SC;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.SierraLeone:
                        {
                            return Translation.Admin.Beschriftung.SL;
                        }
                    // Simbabwe returns ZW, matching the Z-for-S pattern of Sambia above and
                    // Suedafrika below.
                    case Admin.Konfiguration.Allgemein.EnumLand.Simbabwe:
                        {
                            return Translation.Admin.Beschriftung.ZW;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Singapur:
                        {
                            return Translation.Admin.Beschriftung.SG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.SintMaarten:
                        {
                            return Translation.Admin.Beschriftung.SX;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Slowakei:
                        {
                            return Translation.Admin.Beschriftung.SK;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Slowenien:
                        {
                            return Translation.Admin.Beschriftung.SI;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Somalia:
                        {
                            return Translation.Admin.Beschriftung.SO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Spanien:
                        {
                            return Translation.Admin.Beschriftung.ES;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.SriLanka:
                        {
                            return Translation.Admin.Beschriftung.LK;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.StHelena:
                        {
                            return Translation.Admin.Beschriftung.SH;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.StKittsNevis:
                        {
                            return Translation.Admin.Beschriftung.KN;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.StLucia:
                        {
                            return Translation.Admin.Beschriftung.LC;
                        }
                    // SaintPierreMiquelon is placed among the St entries rather than next to
                    // SaintBarthelemy and SaintMartin. It returns the PM label.
                    case Admin.Konfiguration.Allgemein.EnumLand.SaintPierreMiquelon:
                        {
                            return Translation.Admin.Beschriftung.PM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.StVincentGrenadinen:
                        {
                            return Translation.Admin.Beschriftung.VC;
                        }
                    // Suedafrika returns ZA. The ue spelling in the member name plays no part in
                    // the key.
                    case Admin.Konfiguration.Allgemein.EnumLand.Suedafrika:
                        {
                            return Translation.Admin.Beschriftung.ZA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Sudan:
                        {
                            return Translation.Admin.Beschriftung.SD;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Suedkorea:
                        {
                            return Translation.Admin.Beschriftung.KR;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Suedsudan:
                        {
                            return Translation.Admin.Beschriftung.SS;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Suriname:
                        {
                            return Translation.Admin.Beschriftung.SR;
                        }
                    // Spitzbergen comes after Suriname instead of in alphabetical position. It
                    // returns SJ.
                    case Admin.Konfiguration.Allgemein.EnumLand.Spitzbergen:
                        {
                            return Translation.Admin.Beschriftung.SJ;
                        }
                    // Swasiland returns SZ and is the last of the S members before the T block
                    // starts.
                    case Admin.Konfiguration.Allgemein.EnumLand.Swasiland:
                        {
                            return Translation.Admin.Beschriftung.SZ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Syrien:
                        {
                            return Translation.Admin.Beschriftung.SY;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Tadschikistan:
                        {
                            return Translation.Admin.Beschriftung.TJ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Taiwan:
                        {
                            return Translation.Admin.Beschriftung.TW;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Tansania:
                        {
                            return Translation.Admin.Beschriftung.TZ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Thailand:
                        {
                            return Translation.Admin.Beschriftung.TH;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Togo:
                        {
                            return Translation.Admin.Beschriftung.TG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Tokelau:
                        {
                            return Translation.Admin.Beschriftung.TK;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Tonga:
                        {
                            return Translation.Admin.Beschriftung.TO;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.TrinidadTobago:
                        {
                            return Translation.Admin.Beschriftung.TT;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Tschad:
                        {
                            return Translation.Admin.Beschriftung.TD;
                        }
                    // Tschechien returns CZ. Both Tsch members, Tschad and Tschechien, have keys
                    // that do not start with T for Tschechien.
                    case Admin.Konfiguration.Allgemein.EnumLand.Tschechien:
                        {
                            return Translation.Admin.Beschriftung.CZ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Tunesien:
                        {
                            return Translation.Admin.Beschriftung.TN;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Tuerkei:
                        {
                            return Translation.Admin.Beschriftung.TR;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Turkmenistan:
                        {
                            return Translation.Admin.Beschriftung.TM;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.TurksCaicosinseln:
                        {
                            return Translation.Admin.Beschriftung.TC;
                        }
                    // The key here is TV1 rather than a two-letter name, so a search for a TV key
                    // will not find it. Keep it exactly as written when editing this case.
                    case Admin.Konfiguration.Allgemein.EnumLand.Tuvalu:
                        {
                            return Translation.Admin.Beschriftung.TV1;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Uganda:
                        {
                            return Translation.Admin.Beschriftung.UG;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Ukraine:
                        {
                            return Translation.Admin.Beschriftung.UA;
                        }
                    // Ungarn returns HU. It is listed under U from its German name, while its key
                    // starts with H.
                    case Admin.Konfiguration.Allgemein.EnumLand.Ungarn:
                        {
                            return Translation.Admin.Beschriftung.HU;
                        }
                    // Urugay is used exactly as the enum spells it, so any caller must use this
                    // spelling. It returns the UY label.
                    case Admin.Konfiguration.Allgemein.EnumLand.Urugay:
                        {
                            return Translation.Admin.Beschriftung.UY;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Usbekistan:
                        {
                            return Translation.Admin.Beschriftung.UZ;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Vanuatu:
                        {
                            return Translation.Admin.Beschriftung.VU;
                        }
                    // Vatikanstadt returns VA, one of the cases where the key does follow the
                    // German name's first letters.
                    case Admin.Konfiguration.Allgemein.EnumLand.Vatikanstadt:
                        {
                            return Translation.Admin.Beschriftung.VA;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Venezuela:
                        {
                            return Translation.Admin.Beschriftung.VE;
                        }
                    // The three Vereinigte members are separate values with labels AE, US and GB.
                    // Only the full member name tells them apart.
                    case Admin.Konfiguration.Allgemein.EnumLand.VereinigteArabischeEmirate:
                        {
                            return Translation.Admin.Beschriftung.AE;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.VereinigteStaatenVonAmerika:
                        {
                            return Translation.Admin.Beschriftung.US;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.VereinigtesKoenigreich:
                        {
                            return Translation.Admin.Beschriftung.GB;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.Vietnam:
                        {
                            return Translation.Admin.Beschriftung.VN;
                        }
                    case Admin.Konfiguration.Allgemein.EnumLand.WallisFutuna:
                        {
                            return Translation.Admin.Beschriftung.WF;
                        }
                    // Weihnachtsinsel returns CX. It is listed under W from its German name, while
                    // its key starts with C.
                    case Admin.Konfiguration.Allgemein.EnumLand.Weihnachtsinsel:
                        {
                            return Translation.Admin.Beschriftung.CX;
                        }
                    // Westsahara returns EH, another key whose first letter differs from the
                    // German name.
                    case Admin.Konfiguration.Allgemein.EnumLand.Westsahara:
                        {
                            return Translation.Admin.Beschriftung.EH;
                        }
                    // ZentralafrikanischeRepublik returns CF. It is listed under Z because of the
                    // German word order.
                    case Admin.Konfiguration.Allgemein.EnumLand.ZentralafrikanischeRepublik:
                        {
                            return Translation.Admin.Beschriftung.CF;
                        }
                    // Zypern is the last explicit case; it returns CY. Any value after this point
                    // reaches the default branch.
                    case Admin.Konfiguration.Allgemein.EnumLand.Zypern:
                        {
                            return Translation.Admin.Beschriftung.CY;
                        }
                    // This branch is reached by a member that has no case above and by any integer
                    // cast to EnumLand that is not a defined member. Both give the same result.
                    default:
                        {
                            // Because this branch returns a label rather than throwing, an enum
                            // member added without a matching case still produces text. The gap
                            // then shows only as the wrong country name, never as an exception.
                            return Translation.Admin.Beschriftung.DE; // in der Standardszenario das Deutschland waehlen
                        }
                }               
            }
            catch (Exception ex)
            {
                // The empty first argument, the literal layer name, the runtime type name and the
                // reflected method name (Get_LandBezeichnung) are passed together with the
                // exception's message and stack trace. GetType() reports the object's actual type,
                // which would be a subclass name if Functions were derived from.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The same details, without the layer name, go to the email error report. This
                // call runs only after the log entry above has been written without throwing.
                Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw rethrows the original exception with its stack trace intact, so the
                // caller sees the real failure instead of a label. If either reporting call above
                // throws, that new exception replaces the original one and this line is never
                // reached.
                throw;
            }
        }
    }
}

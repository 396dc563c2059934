/*
 * Loads and stores one hotel's Hobex settings in table SCHNITTSTELLE_HOBEX. Each row is found by
 * HOTEL_ID and holds two flags (AKTIV and ZAHLUNG_PFLICHT), an entity id, a bearer value and one
 * true/false column per payment method. Get_Hobex copies the matching row into a Hobex object, or
 * builds a default object when no row exists. InsertOrUpdateData writes such an object back: it
 * updates the existing row by its ID, or inserts a new row with a fresh Guid, then writes a change
 * log entry. Save_Schnellzugriff records a quick-access entry, and every method creates its own
 * Functions and SqlFunctions helpers and reports errors through Write_ProtokollFehler.
 */
using System;
using IxneDex.Database;
using System.Data;
using System.Xml.Serialization;
using System.Reflection;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls in any order. The only
    /// dependency between calls is that the update path of InsertOrUpdateData needs an Id that
    /// Get_Hobex read for the same hotel.
    /// </summary>
    public class HobexFunctions
    {
        /// <summary>
        /// Nothing to initialise; every method builds the helpers it needs when it runs.
        /// </summary>
        public HobexFunctions()
        {
        }

        /// <summary>
        /// Schnellzugriff speichern
        /// </summary>
        /// <param name="sHotelId">Hotel_Id</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Created before the try so the catch block can still use the same helper to log a
            // failure of Set_Schnellzugriff.
            Functions oFunctions = new Functions();
            // Only the single Set_Schnellzugriff call is guarded; there is no database access of
            // its own in this method.
            try
            {
                // Passes the hotel id and the user together with fixed arguments: "Hobex", "Edit",
                // two empty strings and "Hobex" twice, handed through exactly as written. Nothing
                // is read back, so the caller cannot tell from here whether an entry was stored.
                oFunctions.Set_Schnellzugriff(sHotelId, "Hobex", "Edit", "", "", sUser, "Hobex", "Hobex");
            }
            catch (Exception ex)
            {
                // The exception is logged and then dropped, not rethrown, so a failing
                // quick-access save never reaches the caller. The method name in the log comes
                // from reflection at run time, so renaming the method changes the logged text.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Hobex Daten holen
        /// </summary>
        /// <param name="sHotelId">Hotel_Id</param>
        /// <returns>Hobex</returns>
        public Hobex Get_Hobex(string sHotelId)
        {
            // Both helpers are created outside the try so that the catch block can log through
            // oFunctions whatever fails inside.
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            // Everything from the query to the return is guarded, so database errors, a missing
            // column, a failed cast and a failed bool parse all end in the same log-and-rethrow
            // path.
            try
            {
                // One object is created up front so both branches fill the same instance and the
                // single return at the end serves both the found and the not-found case.
                Hobex Hobex_Temp = new Hobex();

                // The hotel id goes through Check_Eingaben and is then placed between single
                // quotes in the SQL text. InsertOrUpdateData builds its lookup the same way, so
                // both methods select the same rows for a given id.
                string sSql = "select * from SCHNITTSTELLE_HOBEX where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'";

                // All columns of the matching rows are returned. Every column name read below must
                // exist in this result, or the DataRow indexer throws ArgumentException, which the
                // catch logs and rethrows.
                DataTable dt = oSqlFunctions.Get_DataFromDatabase(sSql);
                // If Get_DataFromDatabase hands back null, reading Rows raises
                // NullReferenceException, which also ends in the catch. An empty table takes the
                // else branch and yields the default object.
                if (dt.Rows.Count > 0)
                {
                    // Every row writes into the same object, so if several rows carry this hotel
                    // id, the values of the last row in the result are returned. With exactly one
                    // row, that row is returned.
                    for (int iCount = 0; iCount < dt.Rows.Count; iCount++)
                    {
                        // The cast needs Check_NullValues to return a boxed Guid for the ID
                        // column; any other runtime type raises InvalidCastException.
                        Hobex_Temp.Id = (Guid)oFunctions.Check_NullValues(dt.Rows[iCount]["ID"], "GUID");
                        // String columns come back as object and are turned into text with
                        // ToString; the hotel id here is the stored value, not the argument.
                        Hobex_Temp.sHotelId = oFunctions.Check_NullValues(dt.Rows[iCount]["HOTEL_ID"], "STRING").ToString();
                        // Each flag goes object, then string, then bool. Convert.ToBoolean accepts
                        // "True" or "False" in any letter case and with surrounding spaces, and
                        // throws FormatException for other text such as "1". Example: if
                        // Check_NullValues hands back a boxed true, ToString gives "True" and the
                        // parse gives true.
                        Hobex_Temp.bAktiv = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["AKTIV"], "BOOL").ToString());
                        // ZAHLUNG_PFLICHT is read exactly like AKTIV; these two are also the only
                        // flags the empty-row branch sets explicitly.
                        Hobex_Temp.bZahlungPflicht = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                        // ENTITY_ID and BEARER are taken as stored. InsertOrUpdateData trims the
                        // result of Check_Eingaben before saving, so a value with outer spaces
                        // loses them after one save-and-load round trip.
                        Hobex_Temp.sEntityId = oFunctions.Check_NullValues(dt.Rows[iCount]["ENTITY_ID"], "STRING").ToString();
                        Hobex_Temp.sBearer = oFunctions.Check_NullValues(dt.Rows[iCount]["BEARER"], "STRING").ToString();
                        // From here to the end of the loop, each payment-method column maps to one
                        // bool property. The same columns appear in the update SET list and in
                        // both insert lists of InsertOrUpdateData, so adding or removing a method
                        // means changing all four places.
                        Hobex_Temp.bAffirm = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["AFFIRM"], "BOOL").ToString());
                        Hobex_Temp.bAfterPay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["AFTERPAY"], "BOOL").ToString());
                        Hobex_Temp.bAirplus = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["AIRPLUS"], "BOOL").ToString());
                        Hobex_Temp.bAlia = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ALIA"], "BOOL").ToString());
                        // ALIA and ALIADEBIT are separate columns with separate properties;
                        // enabling one says nothing about the other in this code.
                        Hobex_Temp.bAliaDebit = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ALIADEBIT"], "BOOL").ToString());
                        Hobex_Temp.bAliPay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ALIPAY"], "BOOL").ToString());
                        Hobex_Temp.bAmex = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["AMEX"], "BOOL").ToString());
                        Hobex_Temp.bApostar = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["APOSTAR"], "BOOL").ToString());
                        Hobex_Temp.bApplePay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["APPLEPAY"], "BOOL").ToString());
                        Hobex_Temp.bArgencard = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ARGENCARD"], "BOOL").ToString());
                        // Columns with underscores map to properties without them. The pairing
                        // exists only through these explicit lines; nothing is matched by name
                        // automatically.
                        Hobex_Temp.bAstropayStreamlineCash = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ASTROPAY_STREAMLINE_CASH"], "BOOL").ToString());
                        Hobex_Temp.bAstropayStreamlineOT = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ASTROPAY_STREAMLINE_OT"], "BOOL").ToString());
                        Hobex_Temp.bBaloto = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["BALOTO"], "BOOL").ToString());
                        Hobex_Temp.bBancolombia = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["BANCOLOMBIA"], "BOOL").ToString());
                        Hobex_Temp.bBbvaContinental = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["BBVA_CONTINENTAL"], "BOOL").ToString());
                        Hobex_Temp.bBcmc = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["BCMC"], "BOOL").ToString());
                        Hobex_Temp.bBcp = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["BCP"], "BOOL").ToString());
                        Hobex_Temp.bBevalida = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["BEVALIDA"], "BOOL").ToString());
                        Hobex_Temp.bBitcoin = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["BITCOIN"], "BOOL").ToString());
                        Hobex_Temp.bBoleto = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["BOLETO"], "BOOL").ToString());
                        // BOTON_PSE is read into bBotonPse; as everywhere here, the property name
                        // is not derived from the column name, so both must be kept in step by
                        // hand.
                        Hobex_Temp.bBotonPse = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["BOTON_PSE"], "BOOL").ToString());
                        Hobex_Temp.bCajaArequipa = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CAJA_AREQUIPA"], "BOOL").ToString());
                        Hobex_Temp.bCajaCusco = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CAJA_CUSCO"], "BOOL").ToString());
                        Hobex_Temp.bCajaHuancayo = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CAJA_HUANCAYO"], "BOOL").ToString());
                        Hobex_Temp.bCajaIca = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CAJA_ICA"], "BOOL").ToString());
                        Hobex_Temp.bCajaPiura = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CAJA_PIURA"], "BOOL").ToString());
                        Hobex_Temp.bCajaTacna = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CAJA_TACNA"], "BOOL").ToString());
                        Hobex_Temp.bCajaTrujillo = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CAJA_TRUJILLO"], "BOOL").ToString());
                        Hobex_Temp.bCarnet = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CARNET"], "BOOL").ToString());
                        Hobex_Temp.bCarteBancaire = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CARTEBANCAIRE"], "BOOL").ToString());
                        Hobex_Temp.bCarteBleue = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CARTEBLEUE"], "BOOL").ToString());
                        Hobex_Temp.bCashu = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CASHU"], "BOOL").ToString());
                        // Property bCencosud reads column CENSOSUD. The update and the insert also
                        // write to CENSOSUD, so that spelling is the one the table has to carry.
                        Hobex_Temp.bCencosud = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CENSOSUD"], "BOOL").ToString());
                        Hobex_Temp.bChinaUnionPay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["CHINAUNIONPAY"], "BOOL").ToString());
                        Hobex_Temp.bDankort = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["DANKORT"], "BOOL").ToString());
                        Hobex_Temp.bDaoPay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["DAOPAY"], "BOOL").ToString());
                        Hobex_Temp.bDimonex = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["DIMONEX"], "BOOL").ToString());
                        Hobex_Temp.bDiners = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["DINERS"], "BOOL").ToString());
                        // DIRECTDEBIT_SEPA and the SEPA column further down are two independent
                        // flags.
                        Hobex_Temp.bDirectDebitSepa = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["DIRECTDEBIT_SEPA"], "BOOL").ToString());
                        Hobex_Temp.bDiscover = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["DISCOVER"], "BOOL").ToString());
                        Hobex_Temp.bEfecty = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["EFECTY"], "BOOL").ToString());
                        Hobex_Temp.bElo = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ELO"], "BOOL").ToString());
                        Hobex_Temp.bEntercash = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ENTERCASH"], "BOOL").ToString());
                        Hobex_Temp.bEnterpay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ENTERPAY"], "BOOL").ToString());
                        Hobex_Temp.bEps = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["EPS"], "BOOL").ToString());
                        // The four FACILYPAY columns (3X, 3XSANSFRAIS, 4X, 4XSANSFRAIS) each fill
                        // their own property and are not linked to one another here.
                        Hobex_Temp.bFacilyPay3x = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["FACILYPAY_3X"], "BOOL").ToString());
                        Hobex_Temp.bFacilyPay3xSansFrais = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["FACILYPAY_3XSANSFRAIS"], "BOOL").ToString());
                        Hobex_Temp.bFacilyPay4x = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["FACILYPAY_4X"], "BOOL").ToString());
                        Hobex_Temp.bFacilyPay4xSansFrais = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["FACILYPAY_4XSANSFRAIS"], "BOOL").ToString());
                        Hobex_Temp.bGana = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["GANA"], "BOOL").ToString());
                        Hobex_Temp.bGiropay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["GIROPAY"], "BOOL").ToString());
                        Hobex_Temp.bGooglePay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["GOOGLEPAY"], "BOOL").ToString());
                        Hobex_Temp.bHipercard = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["HIPERCARD"], "BOOL").ToString());
                        Hobex_Temp.bIdeal = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["IDEAL"], "BOOL").ToString());
                        Hobex_Temp.bIkanooiSe = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["IKANOOI_SE"], "BOOL").ToString());
                        Hobex_Temp.bInicis = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["INICIS"], "BOOL").ToString());
                        Hobex_Temp.bInteracOnline = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["INTERAC_ONLINE"], "BOOL").ToString());
                        Hobex_Temp.bInterbank = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["INTERBANK"], "BOOL").ToString());
                        Hobex_Temp.bJcb = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["JCB"], "BOOL").ToString());
                        // The four KLARNA_PAYMENTS columns are likewise read into four independent
                        // properties.
                        Hobex_Temp.bKlarnaPaymentsBillpay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["KLARNA_PAYMENTS_BILLPAY"], "BOOL").ToString());
                        Hobex_Temp.bKlarnaPaymentsPayLater = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["KLARNA_PAYMENTS_PAYLATER"], "BOOL").ToString());
                        Hobex_Temp.bKlarnaPaymentsPayNow = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["KLARNA_PAYMENTS_PAYNOW"], "BOOL").ToString());
                        Hobex_Temp.bKlarnaPaymentsSliceIt = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["KLARNA_PAYMENTS_SLICEIT"], "BOOL").ToString());
                        Hobex_Temp.bMada = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["MADA"], "BOOL").ToString());
                        Hobex_Temp.bMaestro = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["MAESTRO"], "BOOL").ToString());
                        // MASTER, MASTERDEBIT and MASTERPASS are three distinct columns, each with
                        // its own property.
                        Hobex_Temp.bMaster = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["MASTER"], "BOOL").ToString());
                        Hobex_Temp.bMasterDebit = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["MASTERDEBIT"], "BOOL").ToString());
                        Hobex_Temp.bMasterpass = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["MASTERPASS"], "BOOL").ToString());
                        Hobex_Temp.bMbway = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["MBWAY"], "BOOL").ToString());
                        // bMercadolivre reads column MERCADODOLIVRE, and both write statements use
                        // that same column name.
                        Hobex_Temp.bMercadolivre = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["MERCADODOLIVRE"], "BOOL").ToString());
                        // bMoneyBooker reads column MONEYBOOKERS, and the write statements match
                        // that name.
                        Hobex_Temp.bMoneyBooker = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["MONEYBOOKERS"], "BOOL").ToString());
                        Hobex_Temp.bMoneysafe = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["MONEYSAFE"], "BOOL").ToString());
                        Hobex_Temp.bNaranja = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["NARANJA"], "BOOL").ToString());
                        Hobex_Temp.bNativa = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["NATIVA"], "BOOL").ToString());
                        Hobex_Temp.bNequi = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["NEQUI"], "BOOL").ToString());
                        Hobex_Temp.bOneCard = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["ONECARD"], "BOOL").ToString());
                        Hobex_Temp.bOxxo = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["OXXO"], "BOOL").ToString());
                        Hobex_Temp.bPagoEfectivo = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAGO_EFECTIVO"], "BOOL").ToString());
                        Hobex_Temp.bPagoFacil = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAGO_FACIL"], "BOOL").ToString());
                        Hobex_Temp.bPayBox = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAYBOX"], "BOOL").ToString());
                        Hobex_Temp.bPayDirekt = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAYDIREKT"], "BOOL").ToString());
                        Hobex_Temp.bPayNet = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAYNET"], "BOOL").ToString());
                        Hobex_Temp.bPayolutionElv = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAYOLUTION_ELV"], "BOOL").ToString());
                        Hobex_Temp.bPayolutionIns = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAYOLUTION_INS"], "BOOL").ToString());
                        Hobex_Temp.bPayolutionInvoice = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAYOLUTION_INVOICE"], "BOOL").ToString());
                        Hobex_Temp.bPaypal = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAYPAL"], "BOOL").ToString());
                        Hobex_Temp.bPaySafeCard = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAYSAFECARD"], "BOOL").ToString());
                        Hobex_Temp.bPayTrail = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PAYTRAIL"], "BOOL").ToString());
                        Hobex_Temp.bPfKarteDirect = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PF_KARTE_DIRECT"], "BOOL").ToString());
                        // bPoli reads column PLI. Both SQL statements in InsertOrUpdateData also
                        // write bPoli into PLI, so a rename has to change all three places.
                        Hobex_Temp.bPoli = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PLI"], "BOOL").ToString());
                        Hobex_Temp.bPrePayment = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PREPAYMENT"], "BOOL").ToString());
                        Hobex_Temp.bPrzelewy = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PRZELEWY"], "BOOL").ToString());
                        Hobex_Temp.bPuntoRed = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["PUNTO_RED"], "BOOL").ToString());
                        Hobex_Temp.bQiwi = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["QIWI"], "BOOL").ToString());
                        Hobex_Temp.bRapiPago = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["RAPI_PAGO"], "BOOL").ToString());
                        Hobex_Temp.bRatenkauf = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["RATENKAUF"], "BOOL").ToString());
                        Hobex_Temp.bRedServi = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["RED_SERVI"], "BOOL").ToString());
                        Hobex_Temp.bSadad = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SADAD"], "BOOL").ToString());
                        Hobex_Temp.bScotiabank = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SCOTIABANK"], "BOOL").ToString());
                        Hobex_Temp.bSencillito = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SENCILLITO"], "BOOL").ToString());
                        // SEPA is independent of DIRECTDEBIT_SEPA read above.
                        Hobex_Temp.bSepa = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SEPA"], "BOOL").ToString());
                        Hobex_Temp.bServired = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SERVIRED"], "BOOL").ToString());
                        Hobex_Temp.bShetab = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SHETAB"], "BOOL").ToString());
                        Hobex_Temp.bSibsMultibanco = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SIBS_MULTIBANCO"], "BOOL").ToString());
                        Hobex_Temp.bSistemaClave = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SISTEMACLAVE"], "BOOL").ToString());
                        Hobex_Temp.bSofinco = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SOFINCO"], "BOOL").ToString());
                        // SOFINCO and SOFINCOSANSFRAIS follow the same split as the FACILYPAY
                        // pairs: one flag each.
                        Hobex_Temp.bSofincoSansFrais = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SOFINCOSANSFRAIS"], "BOOL").ToString());
                        Hobex_Temp.bSofortueberweisung = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SOFORTUEBERWEISUNG"], "BOOL").ToString());
                        Hobex_Temp.bStcPay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["STC_PAY"], "BOOL").ToString());
                        Hobex_Temp.bSuRed = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SU_RED"], "BOOL").ToString());
                        Hobex_Temp.bSuSuerte = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["SU_SUERTE"], "BOOL").ToString());
                        Hobex_Temp.bTarjetaShopping = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["TARJETASHOPPING"], "BOOL").ToString());
                        Hobex_Temp.bTCard = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["TCARD"], "BOOL").ToString());
                        Hobex_Temp.bTCardDebit = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["TCARDDEBIT"], "BOOL").ToString());
                        Hobex_Temp.bTenPay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["TENPAY"], "BOOL").ToString());
                        Hobex_Temp.bTrustly = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["TRUSTLY"], "BOOL").ToString());
                        Hobex_Temp.bTrustpayVa = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["TRUSTPAY_VA"], "BOOL").ToString());
                        // UNIONPAY, UNIONPAY_SMS and CHINAUNIONPAY above are three distinct
                        // columns and properties.
                        Hobex_Temp.bUnionPay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["UNIONPAY"], "BOOL").ToString());
                        Hobex_Temp.bUnionPaySms = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["UNIONPAY_SMS"], "BOOL").ToString());
                        // VISA, VISADEBIT and VISAELECTRON are read separately; there is no
                        // grouping between them in this code.
                        Hobex_Temp.bVisa = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["VISA"], "BOOL").ToString());
                        Hobex_Temp.bVisaDebit = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["VISADEBIT"], "BOOL").ToString());
                        Hobex_Temp.bVisaElectron = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["VISAELECTRON"], "BOOL").ToString());
                        Hobex_Temp.bVPay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["VPAY"], "BOOL").ToString());
                        Hobex_Temp.bWechatPay = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["WECHAT_PAY"], "BOOL").ToString());
                        Hobex_Temp.bWesternUnion = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["WESTERN_UNION"], "BOOL").ToString());
                        // This is the last flag read. An exception on any single column, for
                        // example a FormatException, abandons the whole object, because the catch
                        // rethrows instead of returning a partly filled result.
                        Hobex_Temp.bYandex = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[iCount]["YANDEX"], "BOOL").ToString());
                    }
                }
                else
                {
                    // When no row exists, Guid.Empty marks the object as not yet stored.
                    // InsertOrUpdateData does not use the Id to choose between update and insert;
                    // it looks for a row by hotel id and assigns a new Guid when inserting.
                    Hobex_Temp.Id = Guid.Empty;
                    // The argument is copied as given, without Check_Eingaben, so a later save
                    // looks up rows by this same value.
                    Hobex_Temp.sHotelId = sHotelId;
                    // Both flags start as false for a hotel without a stored row.
                    Hobex_Temp.bAktiv = false;
                    Hobex_Temp.bZahlungPflicht = false;
                    // Empty strings rather than null, so callers and the later
                    // Check_Eingaben(...).Trim() in InsertOrUpdateData get a string. The payment
                    // flags are not set here and keep whatever values the Hobex constructor gives
                    // them.
                    Hobex_Temp.sEntityId = "";
                    Hobex_Temp.sBearer = "";
                }

                // The result is never null: it is either the last matching row or the default
                // built above.
                return Hobex_Temp;
            }
            catch (Exception ex)
            {
                // The error is logged with the hotel id from the argument, before rethrowing.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace, so callers receive the database,
                // cast or conversion exception itself and must handle it.
                throw;
            }
        }

        /// <summary>
        /// speichert die Stammdaten der Hobex
        /// </summary>
        /// <param name="Hobex_Temp">alle Daten der Hobex</param>
        public void InsertOrUpdateData(Hobex Hobex_Temp, string sUser)
        {
            // Both helpers are created outside the try so the catch block can log through
            // oFunctions.
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            // The lookup, the write and the log entry all run inside one try. A failure at any
            // step skips the remaining steps and goes to the log-and-rethrow path.
            try
            {
                // A null argument makes the method return silently, with no database access and no
                // log entry.
                if (Hobex_Temp != null)
                {
                    DataTable dt;

                    // Looks for an existing row by hotel id alone. The result only decides between
                    // update and insert; its contents are not read.
                    dt = oSqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_HOBEX where HOTEL_ID='" + oFunctions.Check_Eingaben(Hobex_Temp.sHotelId) + "'");

                    // Unlike Get_Hobex, a null table is handled here: it counts as "no row" and
                    // leads to the insert path.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Rewrites every column except ID and HOTEL_ID, and picks the row by the
                        // object's Id, not by hotel id. The Id must therefore be the one Get_Hobex
                        // read for this hotel; an object carrying another Id, such as Guid.Empty,
                        // updates no row of this hotel. Flags are written as bool.ToString(),
                        // "True" or "False", which Convert.ToBoolean in Get_Hobex reads back
                        // unchanged. GEAENDERT_DATUM receives DateTime.Now as text in the current
                        // culture's format.
                        string sSql = "update SCHNITTSTELLE_HOBEX set AKTIV='" + Hobex_Temp.bAktiv.ToString() + "', ZAHLUNG_PFLICHT='" + Hobex_Temp.bZahlungPflicht.ToString() + "', ENTITY_ID='" + oFunctions.Check_Eingaben(Hobex_Temp.sEntityId).Trim() + "', BEARER='" + oFunctions.Check_Eingaben(Hobex_Temp.sBearer).Trim() + "', GEAENDERT_VON='" + oFunctions.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "', AFFIRM='" + Hobex_Temp.bAffirm.ToString() + "', AFTERPAY='" + Hobex_Temp.bAfterPay.ToString() + "', AIRPLUS='" + Hobex_Temp.bAirplus.ToString() + "', ALIA='" + Hobex_Temp.bAlia.ToString() + "', ALIADEBIT='" + Hobex_Temp.bAliaDebit.ToString() + "', ALIPAY='" + Hobex_Temp.bAliPay.ToString() + "', AMEX='" + Hobex_Temp.bAmex.ToString() + "', APOSTAR='" + Hobex_Temp.bApostar.ToString() + "', APPLEPAY='" + Hobex_Temp.bApplePay.ToString() + "', ARGENCARD='" + Hobex_Temp.bArgencard.ToString() + "', ASTROPAY_STREAMLINE_CASH='" + Hobex_Temp.bAstropayStreamlineCash.ToString() + "', ASTROPAY_STREAMLINE_OT='" + Hobex_Temp.bAstropayStreamlineOT.ToString() + "', BALOTO='" + Hobex_Temp.bBaloto.ToString() + "', BANCOLOMBIA='" + Hobex_Temp.bBancolombia.ToString() + "', BBVA_CONTINENTAL='" + Hobex_Temp.bBbvaContinental.ToString() + "', BCMC='" + Hobex_Temp.bBcmc.ToString() + "', BCP='" + Hobex_Temp.bBcp.ToString() + "', BEVALIDA='" + Hobex_Temp.bBevalida.ToString() + "', BITCOIN='" + Hobex_Temp.bBitcoin.ToString() + "', BOLETO='" + Hobex_Temp.bBoleto.ToString() + "', BOTON_PSE='" + Hobex_Temp.bBotonPse.ToString() + "', CAJA_AREQUIPA='" + Hobex_Temp.bCajaArequipa.ToString() + "', CAJA_CUSCO='" + Hobex_Temp.bCajaCusco.ToString() + "', CAJA_HUANCAYO='" + Hobex_Temp.bCajaHuancayo.ToString() + "', CAJA_ICA='" + Hobex_Temp.bCajaIca.ToString() + "', CAJA_PIURA='" + Hobex_Temp.bCajaPiura.ToString() + "', CAJA_TACNA='" + Hobex_Temp.bCajaTacna.ToString() + "', CAJA_TRUJILLO='" + Hobex_Temp.bCajaTrujillo.ToString() + "', CARNET='" + Hobex_Temp.bCarnet.ToString() + "', CARTEBANCAIRE='" + Hobex_Temp.bCarteBancaire.ToString() + "', CARTEBLEUE='" + Hobex_Temp.bCarteBleue.ToString() + "', CASHU='" + Hobex_Temp.bCashu.ToString() + "', CENSOSUD='" + Hobex_Temp.bCencosud.ToString() + "', CHINAUNIONPAY='" + Hobex_Temp.bChinaUnionPay.ToString() + "', DANKORT='" + Hobex_Temp.bDankort.ToString() + "', DAOPAY='" + Hobex_Temp.bDaoPay.ToString() + "', DIMONEX='" + Hobex_Temp.bDimonex.ToString() + "', DINERS='" + Hobex_Temp.bDiners.ToString() + "', DIRECTDEBIT_SEPA='" + Hobex_Temp.bDirectDebitSepa.ToString() + "', DISCOVER='" + Hobex_Temp.bDiscover.ToString() + "', EFECTY='" + Hobex_Temp.bEfecty.ToString() + "', ELO='" + Hobex_Temp.bElo.ToString() + "', ENTERCASH='" + Hobex_Temp.bEntercash.ToString() + "', ENTERPAY='" + Hobex_Temp.bEnterpay.ToString() + "', EPS='" + Hobex_Temp.bEps.ToString() + "', FACILYPAY_3X='" + Hobex_Temp.bFacilyPay3x.ToString() + "', FACILYPAY_3XSANSFRAIS='" + Hobex_Temp.bFacilyPay3xSansFrais.ToString() + "', FACILYPAY_4X='" + Hobex_Temp.bFacilyPay4x.ToString() + "', FACILYPAY_4XSANSFRAIS='" + Hobex_Temp.bFacilyPay4xSansFrais.ToString() + "', GANA='" + Hobex_Temp.bGana.ToString() + "', GIROPAY='" + Hobex_Temp.bGiropay.ToString() + "', GOOGLEPAY='" + Hobex_Temp.bGooglePay.ToString() + "', HIPERCARD='" + Hobex_Temp.bHipercard.ToString() + "', IDEAL='" + Hobex_Temp.bIdeal.ToString() + "', IKANOOI_SE='" + Hobex_Temp.bIkanooiSe.ToString() + "', INICIS='" + Hobex_Temp.bInicis.ToString() + "', INTERAC_ONLINE='" + Hobex_Temp.bInteracOnline.ToString() + "', INTERBANK='" + Hobex_Temp.bInterbank.ToString() + "', JCB='" + Hobex_Temp.bJcb.ToString() + "', KLARNA_PAYMENTS_BILLPAY='" + Hobex_Temp.bKlarnaPaymentsBillpay.ToString() + "', KLARNA_PAYMENTS_PAYLATER='" + Hobex_Temp.bKlarnaPaymentsPayLater.ToString() + "', KLARNA_PAYMENTS_PAYNOW='" + Hobex_Temp.bKlarnaPaymentsPayNow.ToString() + "', KLARNA_PAYMENTS_SLICEIT='" + Hobex_Temp.bKlarnaPaymentsSliceIt.ToString() + "', MADA='" + Hobex_Temp.bMada.ToString() + "', MAESTRO='" + Hobex_Temp.bMaestro.ToString() + "', MASTER='" + Hobex_Temp.bMaster.ToString() + "', MASTERDEBIT='" + Hobex_Temp.bMasterDebit.ToString() + "', MASTERPASS='" + Hobex_Temp.bMasterpass.ToString() + "', MBWAY='" + Hobex_Temp.bMbway.ToString() + "', MERCADODOLIVRE='" + Hobex_Temp.bMercadolivre.ToString() + "', MONEYBOOKERS='" + Hobex_Temp.bMoneyBooker.ToString() + "', MONEYSAFE='" + Hobex_Temp.bMoneysafe.ToString() + "', NARANJA='" + Hobex_Temp.bNaranja.ToString() + "', NATIVA='" + Hobex_Temp.bNativa.ToString() + "', NEQUI='" + Hobex_Temp.bNequi.ToString() + "', ONECARD='" + Hobex_Temp.bOneCard.ToString() + "', OXXO='" + Hobex_Temp.bOxxo.ToString() + "', PAGO_EFECTIVO='" + Hobex_Temp.bPagoEfectivo.ToString() + "', PAGO_FACIL='" + Hobex_Temp.bPagoFacil.ToString() + "', PAYBOX='" + Hobex_Temp.bPayBox.ToString() + "', PAYDIREKT='" + Hobex_Temp.bPayDirekt.ToString() + "', PAYNET='" + Hobex_Temp.bPayNet.ToString() + "', PAYOLUTION_ELV='" + Hobex_Temp.bPayolutionElv.ToString() + "', PAYOLUTION_INS='" + Hobex_Temp.bPayolutionIns.ToString() + "', PAYOLUTION_INVOICE='" + Hobex_Temp.bPayolutionInvoice.ToString() + "', PAYPAL='" + Hobex_Temp.bPaypal.ToString() + "', PAYSAFECARD='" + Hobex_Temp.bPaySafeCard.ToString() + "', PAYTRAIL='" + Hobex_Temp.bPayTrail.ToString() + "', PF_KARTE_DIRECT='" + Hobex_Temp.bPfKarteDirect.ToString() + "', PLI='" + Hobex_Temp.bPoli.ToString() + "', PREPAYMENT='" + Hobex_Temp.bPrePayment.ToString() + "', PRZELEWY='" + Hobex_Temp.bPrzelewy.ToString() + "', PUNTO_RED='" + Hobex_Temp.bPuntoRed.ToString() + "', QIWI='" + Hobex_Temp.bQiwi.ToString() + "', RAPI_PAGO='" + Hobex_Temp.bRapiPago.ToString() + "', RATENKAUF='" + Hobex_Temp.bRatenkauf.ToString() + "', RED_SERVI='" + Hobex_Temp.bRedServi.ToString() + "', SADAD='" + Hobex_Temp.bSadad.ToString() + "', SCOTIABANK='" + Hobex_Temp.bScotiabank.ToString() + "', SENCILLITO='" + Hobex_Temp.bSencillito.ToString() + "', SEPA='" + Hobex_Temp.bSepa.ToString() + "', SERVIRED='" + Hobex_Temp.bServired.ToString() + "', SHETAB='" + Hobex_Temp.bShetab.ToString() + "', SIBS_MULTIBANCO='" + Hobex_Temp.bSibsMultibanco.ToString() + "', SISTEMACLAVE='" + Hobex_Temp.bSistemaClave.ToString() + "', SOFINCO='" + Hobex_Temp.bSofinco.ToString() + "', SOFINCOSANSFRAIS='" + Hobex_Temp.bSofincoSansFrais.ToString() + "', SOFORTUEBERWEISUNG='" + Hobex_Temp.bSofortueberweisung.ToString() + "', STC_PAY='" + Hobex_Temp.bStcPay.ToString() + "', SU_RED='" + Hobex_Temp.bSuRed.ToString() + "', SU_SUERTE='" + Hobex_Temp.bSuSuerte.ToString() + "', TARJETASHOPPING='" + Hobex_Temp.bTarjetaShopping.ToString() + "', TCARD='" + Hobex_Temp.bTCard.ToString() + "', TCARDDEBIT='" + Hobex_Temp.bTCardDebit.ToString() + "', TENPAY='" + Hobex_Temp.bTenPay.ToString() + "', TRUSTLY='" + Hobex_Temp.bTrustly.ToString() + "', TRUSTPAY_VA='" + Hobex_Temp.bTrustpayVa.ToString() + "', UNIONPAY='" + Hobex_Temp.bUnionPay.ToString() + "', UNIONPAY_SMS='" + Hobex_Temp.bUnionPaySms.ToString() + "', VISA='" + Hobex_Temp.bVisa.ToString() + "', VISADEBIT='" + Hobex_Temp.bVisaDebit.ToString() + "', VISAELECTRON='" + Hobex_Temp.bVisaElectron.ToString() + "', VPAY='" + Hobex_Temp.bVPay.ToString() + "', WECHAT_PAY='" + Hobex_Temp.bWechatPay.ToString() + "', WESTERN_UNION='" + Hobex_Temp.bWesternUnion.ToString() + "', YANDEX='" + Hobex_Temp.bYandex.ToString() + "' where ID='" + Hobex_Temp.Id.ToString() + "'";
                        // The second argument, false, is passed as it stands. If this call throws,
                        // the log entry below is not written.
                        oSqlFunctions.Save_DataToDatabase(sSql, false);

                        // Written only after the update call returned, with action "BEARBEITEN",
                        // the user, the hotel id and the row's Id. The whole object is handed over
                        // together with an XmlSerializer for the Hobex type.
                        oFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Hobex)), Hobex_Temp, "BEARBEITEN", "Schnittstelle_Hobex", sUser, Hobex_Temp.sHotelId, Hobex_Temp.Id.ToString());
                    }
                    else
                    {
                        // The new Id is set on the passed object before the SQL is built, so the
                        // inserted row and the log entry below carry the same Id.
                        Hobex_Temp.Id = System.Guid.NewGuid();
                        // The column list and the value list are positional: the n-th value fills
                        // the n-th column, so both lists must be edited together and in the same
                        // order. For example, ID comes first and receives Hobex_Temp.Id, and
                        // HOTEL_ID comes second and receives the checked hotel id. The audit
                        // columns GEAENDERT_VON and GEAENDERT_DATUM come last in both lists, and
                        // the insert writes them just as the update does.
                        string sSql = "insert SCHNITTSTELLE_HOBEX (ID, HOTEL_ID, AKTIV, ZAHLUNG_PFLICHT, ENTITY_ID, BEARER, AFFIRM, AFTERPAY, AIRPLUS, ALIA, ALIADEBIT, ALIPAY, AMEX, APOSTAR, APPLEPAY, ARGENCARD, ASTROPAY_STREAMLINE_CASH, ASTROPAY_STREAMLINE_OT, BALOTO, BANCOLOMBIA, BBVA_CONTINENTAL, BCMC, BCP, BEVALIDA, BITCOIN, BOLETO, BOTON_PSE, CAJA_AREQUIPA, CAJA_CUSCO, CAJA_HUANCAYO, CAJA_ICA, CAJA_PIURA, CAJA_TACNA, CAJA_TRUJILLO, CARNET, CARTEBANCAIRE, CARTEBLEUE, CASHU, CENSOSUD, CHINAUNIONPAY, DANKORT, DAOPAY, DIMONEX, DINERS, DIRECTDEBIT_SEPA, DISCOVER, EFECTY, ELO, ENTERCASH, ENTERPAY, EPS, FACILYPAY_3X, FACILYPAY_3XSANSFRAIS, FACILYPAY_4X, FACILYPAY_4XSANSFRAIS, GANA, GIROPAY, GOOGLEPAY, HIPERCARD, IDEAL, IKANOOI_SE, INICIS, INTERAC_ONLINE, INTERBANK, JCB, KLARNA_PAYMENTS_BILLPAY, KLARNA_PAYMENTS_PAYLATER, KLARNA_PAYMENTS_PAYNOW, KLARNA_PAYMENTS_SLICEIT, MADA, MAESTRO, MASTER, MASTERDEBIT, MASTERPASS, MBWAY, MERCADODOLIVRE, MONEYBOOKERS, MONEYSAFE, NARANJA, NATIVA, NEQUI, ONECARD, OXXO, PAGO_EFECTIVO, PAGO_FACIL, PAYBOX, PAYDIREKT, PAYNET, PAYOLUTION_ELV, PAYOLUTION_INS, PAYOLUTION_INVOICE, PAYPAL, PAYSAFECARD, PAYTRAIL, PF_KARTE_DIRECT, PLI, PREPAYMENT, PRZELEWY, PUNTO_RED, QIWI, RAPI_PAGO, RATENKAUF, RED_SERVI, SADAD, SCOTIABANK, SENCILLITO, SEPA, SERVIRED, SHETAB, SIBS_MULTIBANCO, SISTEMACLAVE, SOFINCO, SOFINCOSANSFRAIS, SOFORTUEBERWEISUNG, STC_PAY, SU_RED, SU_SUERTE, TARJETASHOPPING, TCARD, TCARDDEBIT, TENPAY, TRUSTLY, TRUSTPAY_VA, UNIONPAY, UNIONPAY_SMS, VISA, VISADEBIT, VISAELECTRON, VPAY, WECHAT_PAY, WESTERN_UNION, YANDEX, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Hobex_Temp.Id.ToString() + "', '" + oFunctions.Check_Eingaben(Hobex_Temp.sHotelId) + "', '" + Hobex_Temp.bAktiv.ToString() + "', '" + Hobex_Temp.bZahlungPflicht.ToString() + "', '" + oFunctions.Check_Eingaben(Hobex_Temp.sEntityId).Trim() + "', '" + oFunctions.Check_Eingaben(Hobex_Temp.sBearer).Trim() + "', '" + Hobex_Temp.bAffirm.ToString() + "', '" + Hobex_Temp.bAfterPay.ToString() + "', '" + Hobex_Temp.bAirplus.ToString() + "', '" + Hobex_Temp.bAlia.ToString() + "', '" + Hobex_Temp.bAliaDebit.ToString() + "', '" + Hobex_Temp.bAliPay.ToString() + "', '" + Hobex_Temp.bAmex.ToString() + "', '" + Hobex_Temp.bApostar.ToString() + "', '" + Hobex_Temp.bApplePay.ToString() + "', '" + Hobex_Temp.bArgencard.ToString() + "', '" + Hobex_Temp.bAstropayStreamlineCash.ToString() + "', '" + Hobex_Temp.bAstropayStreamlineOT.ToString() + "', '" + Hobex_Temp.bBaloto.ToString() + "', '" + Hobex_Temp.bBancolombia.ToString() + "', '" + Hobex_Temp.bBbvaContinental.ToString() + "', '" + Hobex_Temp.bBcmc.ToString() + "', '" + Hobex_Temp.bBcp.ToString() + "', '" + Hobex_Temp.bBevalida.ToString() + "', '" + Hobex_Temp.bBitcoin.ToString() + "', '" + Hobex_Temp.bBoleto.ToString() + "', '" + Hobex_Temp.bBotonPse.ToString() + "', '" + Hobex_Temp.bCajaArequipa.ToString() + "', '" + Hobex_Temp.bCajaCusco.ToString() + "', '" + Hobex_Temp.bCajaHuancayo.ToString() + "', '" + Hobex_Temp.bCajaIca.ToString() + "', '" + Hobex_Temp.bCajaPiura.ToString() + "', '" + Hobex_Temp.bCajaTacna.ToString() + "', '" + Hobex_Temp.bCajaTrujillo.ToString() + "', '" + Hobex_Temp.bCarnet.ToString() + "', '" + Hobex_Temp.bCarteBancaire.ToString() + "', '" + Hobex_Temp.bCarteBleue.ToString() + "', '" + Hobex_Temp.bCashu.ToString() + "', '" + Hobex_Temp.bCencosud.ToString() + "', '" + Hobex_Temp.bChinaUnionPay.ToString() + "', '" + Hobex_Temp.bDankort.ToString() + "', '" + Hobex_Temp.bDaoPay.ToString() + "', '" + Hobex_Temp.bDimonex.ToString() + "', '" + Hobex_Temp.bDiners.ToString() + "', '" + Hobex_Temp.bDirectDebitSepa.ToString() + "', '" + Hobex_Temp.bDiscover.ToString() + "', '" + Hobex_Temp.bEfecty.ToString() + "', '" + Hobex_Temp.bElo.ToString() + "', '" + Hobex_Temp.bEntercash.ToString() + "', '" + Hobex_Temp.bEnterpay.ToString() + "', '" + Hobex_Temp.bEps.ToString() + "', '" + Hobex_Temp.bFacilyPay3x.ToString() + "', '" + Hobex_Temp.bFacilyPay3xSansFrais.ToString() + "', '" + Hobex_Temp.bFacilyPay4x.ToString() + "', '" + Hobex_Temp.bFacilyPay4xSansFrais.ToString() + "', '" + Hobex_Temp.bGana.ToString() + "', '" + Hobex_Temp.bGiropay.ToString() + "', '" + Hobex_Temp.bGooglePay.ToString() + "', '" + Hobex_Temp.bHipercard.ToString() + "', '" + Hobex_Temp.bIdeal.ToString() + "', '" + Hobex_Temp.bIkanooiSe.ToString() + "', '" + Hobex_Temp.bInicis.ToString() + "', '" + Hobex_Temp.bInteracOnline.ToString() + "', '" + Hobex_Temp.bInterbank.ToString() + "', '" + Hobex_Temp.bJcb.ToString() + "', '" + Hobex_Temp.bKlarnaPaymentsBillpay.ToString() + "', '" + Hobex_Temp.bKlarnaPaymentsPayLater.ToString() + "', '" + Hobex_Temp.bKlarnaPaymentsPayNow.ToString() + "', '" + Hobex_Temp.bKlarnaPaymentsSliceIt.ToString() + "', '" + Hobex_Temp.bMada.ToString() + "', '" + Hobex_Temp.bMaestro.ToString() + "', '" + Hobex_Temp.bMaster.ToString() + "', '" + Hobex_Temp.bMasterDebit.ToString() + "', '" + Hobex_Temp.bMasterpass.ToString() + "', '" + Hobex_Temp.bMbway.ToString() + "', '" + Hobex_Temp.bMercadolivre.ToString() + "', '" + Hobex_Temp.bMoneyBooker.ToString() + "', '" + Hobex_Temp.bMoneysafe.ToString() + "', '" + Hobex_Temp.bNaranja.ToString() + "', '" + Hobex_Temp.bNativa.ToString() + "', '" + Hobex_Temp.bNequi.ToString() + "', '" + Hobex_Temp.bOneCard.ToString() + "', '" + Hobex_Temp.bOxxo.ToString() + "', '" + Hobex_Temp.bPagoEfectivo.ToString() + "', '" + Hobex_Temp.bPagoFacil.ToString() + "', '" + Hobex_Temp.bPayBox.ToString() + "', '" + Hobex_Temp.bPayDirekt.ToString() + "', '" + Hobex_Temp.bPayNet.ToString() + "', '" + Hobex_Temp.bPayolutionElv.ToString() + "', '" + Hobex_Temp.bPayolutionIns.ToString() + "', '" + Hobex_Temp.bPayolutionInvoice.ToString() + "', '" + Hobex_Temp.bPaypal.ToString() + "', '" + Hobex_Temp.bPaySafeCard.ToString() + "', '" + Hobex_Temp.bPayTrail.ToString() + "', '" + Hobex_Temp.bPfKarteDirect.ToString() + "', '" + Hobex_Temp.bPoli.ToString() + "', '" + Hobex_Temp.bPrePayment.ToString() + "', '" + Hobex_Temp.bPrzelewy.ToString() + "', '" + Hobex_Temp.bPuntoRed.ToString() + "', '" + Hobex_Temp.bQiwi.ToString() + "', '" + Hobex_Temp.bRapiPago.ToString() + "', '" + Hobex_Temp.bRatenkauf.ToString() + "', '" + Hobex_Temp.bRedServi.ToString() + "', '" + Hobex_Temp.bSadad.ToString() + "', '" + Hobex_Temp.bScotiabank.ToString() + "', '" + Hobex_Temp.bSencillito.ToString() + "', '" + Hobex_Temp.bSepa.ToString() + "', '" + Hobex_Temp.bServired.ToString() + "', '" + Hobex_Temp.bShetab.ToString() + "', '" + Hobex_Temp.bSibsMultibanco.ToString() + "', '" + Hobex_Temp.bSistemaClave.ToString() + "', '" + Hobex_Temp.bSofinco.ToString() + "', '" + Hobex_Temp.bSofincoSansFrais.ToString() + "', '" + Hobex_Temp.bSofortueberweisung.ToString() + "', '" + Hobex_Temp.bStcPay.ToString() + "', '" + Hobex_Temp.bSuRed.ToString() + "', '" + Hobex_Temp.bSuSuerte.ToString() + "', '" + Hobex_Temp.bTarjetaShopping.ToString() + "', '" + Hobex_Temp.bTCard.ToString() + "', '" + Hobex_Temp.bTCardDebit.ToString() + "', '" + Hobex_Temp.bTenPay.ToString() + "', '" + Hobex_Temp.bTrustly.ToString() + "', '" + Hobex_Temp.bTrustpayVa.ToString() + "', '" + Hobex_Temp.bUnionPay.ToString() + "', '" + Hobex_Temp.bUnionPaySms.ToString() + "', '" + Hobex_Temp.bVisa.ToString() + "', '" + Hobex_Temp.bVisaDebit.ToString() + "', '" + Hobex_Temp.bVisaElectron.ToString() + "', '" + Hobex_Temp.bVPay.ToString() + "', '" + Hobex_Temp.bWechatPay.ToString() + "', '" + Hobex_Temp.bWesternUnion.ToString() + "', '" + Hobex_Temp.bYandex.ToString() + "', '" + oFunctions.Check_Eingaben(sUser) + "', '" + System.DateTime.Now.ToString() + "')";
                        // Same write call as the update path; if it throws, no creation log entry
                        // is written.
                        oSqlFunctions.Save_DataToDatabase(sSql, false);

                        // Logged with action "ERSTELLEN" and the newly assigned Id, after the
                        // insert call has returned.
                        oFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Hobex)), Hobex_Temp, "ERSTELLEN", "Schnittstelle_Hobex", sUser, Hobex_Temp.sHotelId, Hobex_Temp.Id.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Uses the object's hotel id for the error log. A null argument never gets here,
                // because the guard above skips all work inside the try.
                oFunctions.Write_ProtokollFehler(Hobex_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The exception is rethrown after logging, so a failed save is visible to the
                // caller. An insert or update that already ran is not undone here.
                throw;
            }
        }
    }
}

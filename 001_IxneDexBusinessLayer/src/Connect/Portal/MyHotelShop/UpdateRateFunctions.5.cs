/*
 * Reads a hotel's advance-booking setting from its general configuration and converts it into a
 * whole number of days before arrival. Only the first row's VORAUSBUCHUNGSFRIST value counts, and
 * every same-day option, unknown value or exception yields 0.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.Data;
using System.Reflection;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    public partial class UpdateRateFunctions
    {
        #region Private Functions

        /// <summary>
        /// Ermittlung der Vorausbuchungsfrist.
        /// </summary>
        /// <param name="sHotelId">Hotel Id und Schema-Name der Datanbank.</param>
        private int Get_Vorausbuchungsfrist(string sHotelId)
        {
            // Created outside the try block so the catch handler can use it for logging.
            Functions fFunctions = new Functions();

            try
            {
                AllgemeinFunctions allgemeinFunctions = new AllgemeinFunctions();
                // The hotel id selects the hotel and the database schema to read from.
                DataTable dt = allgemeinFunctions.Get_AllgemeinDataTable(sHotelId, "VORAUSBUCHUNGSFRIST");

                // Used when no table or no row comes back, so a missing setting is treated like a
                // same-day cutoff and gives 0.
                Allgemein.EnumVorausbuchungsfrist Vorausbuchungsfrist = EnumVorausbuchungsfrist.AmAnk18Uhr;

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first row is read; the integer is cast to the enum without a range
                    // check, so a value outside the enum reaches the default branch.
                    Vorausbuchungsfrist = (EnumVorausbuchungsfrist)fFunctions.Check_NullValues(dt.Rows[0]["VORAUSBUCHUNGSFRIST"], "INT");
                }

                switch (Vorausbuchungsfrist)
                {
                    case EnumVorausbuchungsfrist.VorAnk10Tage:
                        return 10;
                    case EnumVorausbuchungsfrist.VorAnk9Tage:
                        return 9;
                    case EnumVorausbuchungsfrist.VorAnk8Tage:
                        return 8;
                    case EnumVorausbuchungsfrist.VorAnk7Tage:
                        return 7;
                    case EnumVorausbuchungsfrist.VorAnk6Tage:
                        return 6;
                    case EnumVorausbuchungsfrist.VorAnk5Tage:
                        return 5;
                    case EnumVorausbuchungsfrist.VorAnk4Tage:
                        return 4;
                    case EnumVorausbuchungsfrist.VorAnk3Tage:
                        return 3;
                    case EnumVorausbuchungsfrist.VorAnk2Tage:
                        return 2;
                    case EnumVorausbuchungsfrist.VorAnk1Tage:
                        return 1;
                    // The hour of a same-day cutoff is not used here; all of these give 0 days,
                    // just like an undefined value.
                    case EnumVorausbuchungsfrist.AmAnk11Uhr:
                    case EnumVorausbuchungsfrist.AmAnk12Uhr:
                    case EnumVorausbuchungsfrist.AmAnk13Uhr:
                    case EnumVorausbuchungsfrist.AmAnk14Uhr:
                    case EnumVorausbuchungsfrist.AmAnk15Uhr:
                    case EnumVorausbuchungsfrist.AmAnk16Uhr:
                    case EnumVorausbuchungsfrist.AmAnk17Uhr:
                    case EnumVorausbuchungsfrist.AmAnk18Uhr:
                    case EnumVorausbuchungsfrist.AmAnk19Uhr:
                    case EnumVorausbuchungsfrist.AmAnk20Uhr:
                    case EnumVorausbuchungsfrist.AmAnk21Uhr:
                    case EnumVorausbuchungsfrist.AmAnk22Uhr:
                    case EnumVorausbuchungsfrist.AmAnk23Uhr:
                    case EnumVorausbuchungsfrist.AmAnk24Uhr:
                        return 0;
                    default:
                        return 0;
                }
            }
            catch (Exception ex)
            {
                // The error is written to the log first and then sent by email; neither call
                // rethrows, so the method falls through to the final return.
                fFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            // Reached only after an exception, so a failed lookup also gives 0 days.
            return 0;
        }
        #endregion
    }
}

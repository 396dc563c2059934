/*
 * Offers font sizes from 9 to 30 pixels as 22 members, each with a literal Display name such as
 * "16px".
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// Enum für Schriftgroesse
    /// </summary>
    public enum EnumSchriftgroesse
    {
        /// <summary>
        /// Members take the default values 0 to 21 in declaration order, so each underlying value
        /// is the size minus 9: Px16 is 7 and Px30 is 21. Removing or reordering a member shifts
        /// every value after it.
        /// </summary>
        [Display (Name = "9px")]
        Px9,
        [Display (Name = "10px")]
        Px10,
        [Display (Name = "11px")]
        Px11,
        [Display (Name = "12px")]
        Px12,
        [Display (Name = "13px")]
        Px13,
        [Display (Name = "14px")]
        Px14,
        [Display (Name = "15px")]
        Px15,
        [Display (Name = "16px")]
        Px16,
        [Display (Name = "17px")]
        Px17,
        [Display (Name = "18px")]
        Px18,
        [Display (Name = "19px")]
        Px19,
        [Display (Name = "20px")]
        Px20,
        [Display (Name = "21px")]
        Px21,
        [Display (Name = "22px")]
        Px22,
        [Display (Name = "23px")]
        Px23,
        [Display (Name = "24px")]
        Px24,
        [Display (Name = "25px")]
        Px25,
        [Display (Name = "26px")]
        Px26,
        [Display (Name = "27px")]
        Px27,
        [Display (Name = "28px")]
        Px28,
        [Display (Name = "29px")]
        Px29,
        [Display (Name = "30px")]
        Px30
    }
}

using System;
using System.Linq;

namespace IxneDex.BusinessLayer.Admin
{
    /// <summary>
    /// Erweiterungen für Enums
    /// </summary>
    public static class EnumErweiterungen
    {
        /// <summary>
        /// Gibt das Attribut T (z.B. DisplayAttribute) des Enum-Werts zurück, null wenn der Wert
        /// keines hat
        /// </summary>
        public static T GetAttribute<T>(this Enum enumWert) where T : Attribute
        {
            System.Reflection.FieldInfo FieldInfo_Temp = enumWert.GetType().GetField(enumWert.ToString());
            if (FieldInfo_Temp == null)
            {
                return null;
            }
            return FieldInfo_Temp.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }
    }
}

/*
 * Declares a class with only an empty constructor and no members.
 */
using IxneDex.Database;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    public class Hobex
    {
        public Hobex()
        {

        }
    }
}

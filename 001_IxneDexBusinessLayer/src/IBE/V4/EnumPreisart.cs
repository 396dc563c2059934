/*
 * Price basis values; ProPerson is 0, the default, and ProZimmer is 1.
 */
namespace IxneDex.BusinessLayer.IBE.V4
{
    public enum EnumPreisArt
    {
        ProPerson,

        ProZimmer
    }
}

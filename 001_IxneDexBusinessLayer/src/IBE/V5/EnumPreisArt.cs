/*
 * Same members and numbers as the V4 EnumPreisArt, but a separate type needing a cast.
 */
namespace IxneDex.BusinessLayer.IBE.V5
{
    public enum EnumPreisArt
    {
        ProPerson,

        ProZimmer
    }
}

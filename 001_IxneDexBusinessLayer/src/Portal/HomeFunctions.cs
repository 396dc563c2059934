/*
 * Declares HomeFunctions, a class with no fields, properties or methods.
 */
namespace IxneDex.BusinessLayer.Portal
{
    public class HomeFunctions
    {
    }
}

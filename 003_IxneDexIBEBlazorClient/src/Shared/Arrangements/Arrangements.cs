// Namespace of the arrangement components. Index imports it; no component of it is in use.
namespace IxneDex.IBE.Blazor.Client.Shared.Arrangements
{
}

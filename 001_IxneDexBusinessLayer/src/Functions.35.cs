namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {

    }
}

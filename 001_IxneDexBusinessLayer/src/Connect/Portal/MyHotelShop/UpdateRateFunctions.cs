namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    public partial class UpdateRateFunctions
    {
    }
}

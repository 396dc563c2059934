using IxneDex.Database.HotelDisponent;
using IxneDex.Database.Translation.Admin;
using IxneDex.FastConnect.Debugging;
using IxneDex.FastConnect.MyHotelShop;
using IxneDex.FastConnect.MyHotelShop.Models;
using IxneDex.FastConnect.MyHotelShop.ObjectTypes;
namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    public partial class UpdateRateFunctions
    {
    }
}

/*
 * Carries a single file name string, with no behavior of its own.
 */
namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
	public class ProtokollDatei
	{
		public string sDateiname { get; set; }
	}
}

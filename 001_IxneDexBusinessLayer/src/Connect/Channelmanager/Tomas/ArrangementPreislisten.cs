/*
 * Pairs an arrangement's Guid with one Preislisten object and carries no logic.
 */
using System;
using IxneDex.BusinessLayer.Admin.Arrangements;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Tomas
{
	public class ArrangementPreislisten
	{
		public Guid ArrangementId { get; set; }
		public Preislisten Preisliste { get; set; }
	}
}

/*
 * Pairs an arrangement id with a Preislisten value in one plain data holder.
 */
namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    using System;
    using global::IxneDex.BusinessLayer.Admin.Arrangements;

    public class ArrangementPreislisten
    {
        public Guid ArrangementId { get; set; }
        public Preislisten Preisliste { get; set; }
    }
}

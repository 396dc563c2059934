namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Open Hospitality (Schnittstelle Hotelpartner): der Aufpreis der Verpflegung
    /// (Hotelpartner.enumPreisart) hat die allgemeine EnumPreisart.
    /// </summary>
    public static class Open_Hospitality
    {
        public static class EnumPreisart
        {
            public const IxneDex.BusinessLayer.EnumPreisart Prozent = IxneDex.BusinessLayer.EnumPreisart.Prozent;
            public const IxneDex.BusinessLayer.EnumPreisart Betrag = IxneDex.BusinessLayer.EnumPreisart.Betrag;
        }
    }
}

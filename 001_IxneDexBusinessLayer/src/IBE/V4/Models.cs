namespace IxneDex.BusinessLayer.IBE.V4
{
    /// <summary>
    /// Klasse zur Weitergabe der vom Gast eingegebenen  Kreditkartendaten
    /// </summary>
    public class CheckKreditkarte
    {
        /// <summary>
        /// The constructor creates the card object, so callers can set card fields without a null
        /// check on card.
        /// </summary>
        public CheckKreditkarte()
        {
            // A replaced card property may still be null, so this only covers a freshly built
            // instance.
            card = new Kreditkarte();
        }

        /// <summary>
        /// Währung
        /// </summary>
        public string currency { get; set; }

        /// <summary>
        /// Referenznummer
        /// </summary>
        public string refno { get; set; }

        /// <summary>
        /// Kreditkartendaten
        /// </summary>
        public Kreditkarte card { get; set; }
    }

    /// <summary>
    /// Klasse mit den Daten der Kreditkarte
    /// </summary>
    public class Kreditkarte
    {
        /// <summary>
        /// Kartennummer
        /// </summary>
        public string alias { get; set; }

        /// <summary>
        /// Ablaufmonat. Muss immer 2 Zeichen lang sein (Bsp.: '09' statt einfach '9')
        /// </summary>
        public string expiryMonth { get; set; }

        /// <summary>
        /// Ablaufjahr. Muss immer 4 Zeichen lang sein.
        /// </summary>
        public string expiryYear { get; set; }
    }
}

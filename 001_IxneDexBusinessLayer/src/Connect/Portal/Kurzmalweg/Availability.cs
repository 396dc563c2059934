/*
 * Plain data holders: one hotel and room pair carries a list of per-date entries, each with a
 * contingent count, status text and stop-sale flag.
 */
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Connect.Portal.Kurzmalweg
{
    public class Verfuegbarkeiten
    {
        #region Constructors
        public Verfuegbarkeiten()
        {
            // Starts with an empty list, so callers can add entries straight after construction.
            contingentArray = new List<Kontingent>();
        }
        #endregion

        #region Accessors
        public int hotelId { get; set; }
        public int roomId { get; set; }
        public List<Kontingent> contingentArray { get; set; }
        #endregion
    }

    public class Kontingent
    {
        #region Constructors
        public Kontingent()
        {
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Kept as text; nothing here checks its format.
        /// </summary>
        public string Date { get; set; }
        public int Contingent { get; set; }
        public string Status { get; set; }
        public bool StopSale { get; set; }
        #endregion
    }
}

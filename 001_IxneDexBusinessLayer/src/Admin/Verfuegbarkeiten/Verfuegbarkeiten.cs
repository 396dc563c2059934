/*
 * Plain data containers that form a three-level tree: a list object for one year holds groups, and
 * each group holds dated integer entries. No logic runs here. The DataAnnotations attributes mark
 * the key and the mandatory values for any code that validates or maps the model.
 */
using System;
using System.Collections.Generic;
using System.Web;
using IxneDex.Database;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Verfuegbarkeiten
{
    #region Klassen

    #region Verfuegbarkeitenliste
    public class Verfuegbarkeitenliste : Ausfuellhilfe
    {
        private int _Jahr;
        public int iJahr { get { return _Jahr; } set { _Jahr = value; ; } }

        /// <summary>
        /// Null until a caller assigns a list, because no constructor or field initializer creates
        /// one.
        /// </summary>
        private List<Verfuegbarkeiten> _L_V;
        public List<Verfuegbarkeiten> L_V { get { return _L_V; } set { _L_V = value; } }

        private bool _bSchnittstelleAktiv;
        public bool bSchnittstelleAktiv { get { return _bSchnittstelleAktiv; } set { _bSchnittstelleAktiv = value; } }

        #region Konstruktoren
        #endregion
    }
    #endregion

    #region Verfuegbarkeiten
    public class Verfuegbarkeiten
    {
        private Guid _Id;
        [Key]
        public Guid Id { get { return _Id; } set { _Id = value; } }

        private string _HotelId;
        public string sHotelId { get { return _HotelId; } set { _HotelId = value; } }

        private Guid _KId;
        [Required]
        public Guid KId { get { return _KId; } set { _KId = value; } }

        private string _Bez;
        public string sBez { get { return _Bez; } set { _Bez = value; } }

        private string _Anz;
        public string sAnz { get { return _Anz; } set { _Anz = value; } }

        /// <summary>
        /// Also null until assigned, so callers must create the list before adding entries.
        /// </summary>
        private List<Verfuegbarkeit> _L_V;
        public List<Verfuegbarkeit> L_V { get { return _L_V; } set { _L_V = value; } }
        #region Konstruktoren
        #endregion
    }
    #endregion

    #region Verfuegbarkeit
    public class Verfuegbarkeit
    {
        // für die Listen
        private DateTime _Datum;
        [Required]
        public DateTime Datum { get { return _Datum; } set { _Datum = value; } }

        /// <summary>
        /// A whole number per date, whereas the group's sAnz is held as text.
        /// </summary>
        private int _iAnz;
        [Required]
        public int iAnz { get { return _iAnz; } set { _iAnz = value; } }
    }
    #endregion

    #endregion
}

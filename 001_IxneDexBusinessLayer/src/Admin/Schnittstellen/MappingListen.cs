/*
 * Plain data containers with no behaviour of their own. MappingListen groups seven lists of
 * Mapping records under one hotel id string. Each Mapping carries Guid and string keys, code and
 * description strings, three enum selections and a boolean flag.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen
{
    public class MappingListen
    {
        #region Properties
        public string sHotelId { get; set; }
        /// <summary>
        /// The list properties have no initializer, so each one is null until a caller assigns it;
        /// readers must check for null before iterating.
        /// </summary>
        public List<Mapping> L_K { get; set; }
        public List<Mapping> L_A { get; set; }
        public List<Mapping> L_E { get; set; }
        public List<Mapping> L_V { get; set; }
        public List<Mapping> L_R { get; set; }
        public List<Mapping> L_Z { get; set; }
        public List<Mapping> L_MHS { get; set; }
        #endregion
    }

    public class Mapping
    {
        #region Properties
        /// <summary>
        /// Guid properties that are never set hold Guid.Empty, not null, so a missing key is
        /// recognised by comparing with Guid.Empty.
        /// </summary>
        public Guid Id { get; set; }
        public Guid AId { get; set; }
        public Guid EId { get; set; }
        public Guid VId { get; set; }
        public Guid KId { get; set; }
        public Guid RId { get; set; }
        /// <summary>
        /// ZId is a string, unlike the neighbouring Guid ids, so when it is unset it is null rather
        /// than Guid.Empty.
        /// </summary>
        public string ZId { get; set; }
        public Guid HdId { get; set; }
        public Guid FId { get; set; }
        public Guid BId { get; set; }
        public Guid KzId { get; set; }
        public string sAccountId { get; set; }
        public string sHotelId { get; set; }
        public string sMapCD { get; set; }
        public string sMapSys { get; set; }
        public string sBez { get; set; }
        // HRS
        public EnumMappingKategorienHrs enumMapKHrs { get; set; }
        // SERVICES BOOKING
        public EnumMappingServicesBookingCom enumMapSBooking { get; set; }
        // SMARTHOTEL
        public EnumMappingVerpflegungSmarthotel enumMapVSmarthotel { get; set; }
        // PREISE SENDEN
        public bool bPreiseSenden { get; set; }
        #endregion
    }
}

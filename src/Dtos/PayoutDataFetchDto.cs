/*
 * Shape of the JSON payload that Plugin reads from the previous plugin's output: a list of
 * requesters with their targets, payout accounts and classification ids, plus a list of
 * cycle-and-schema pairs to pay out.
 */
using System;
using System.Collections.Generic;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Dtos
{
    public class PayoutDataFetchDto
    {
        public List<RequesterDto> Requesters { get; set; }
        /// <summary>
        /// Plugin treats a null or empty list as nothing to pay and reports MarkAsComplete.
        /// </summary>
        public List<DitinctCycleTrasactionsDto> DitinctCycleTrasactions { get; set; }
    }

    public class RequesterDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public int RegionID { get; set; }
        public int RequesterClassId { get; set; }
        public int DistributerId { get; set; }
        public int SegmentId { get; set; }
        public int ProcessRequesterID { get; set; }
        public int RequesterPayoutId { get; set; }
        public int PostpaidTarget { get; set; }
        public int PrepaidTarget { get; set; }
        public DateTime PrepaidTargetStartDate { get; set; }
        public DateTime PrepaidTargetEndDate { get; set; }
        public string CommissionPrepaidMSISDN { get; set; }
        public string EReloadAccountNumber { get; set; }
        public string RefillMSISDN { get; set; }
        public bool IsMonthlyCommission { get; set; }
    }
}

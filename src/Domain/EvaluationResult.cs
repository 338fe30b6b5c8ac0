using System;

namespace EVBERO.CommissionEngine.Domain.OT
{
    /// <summary>
    /// A calculated commission result of one dealer in one cycle and schema, locked while the payout
    /// step works on it and linked to its payout transaction once paid.
    /// </summary>
    public class EvaluationResult
    {
        public long ID { get; set; }
        public double Amount { get; set; }
        public long CycleTransactionID { get; set; }
        public long? SchemaID { get; set; }
        public string Dealer { get; set; }
        public long StatusID { get; set; }
        public bool IsPaymentTransfered { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsLocked { get; set; }
        public DateTime? LockExpiration { get; set; }
        public PayoutTransaction PayoutTransaction { get; set; }
    }
}

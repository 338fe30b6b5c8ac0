/*
 * Flat record of one calculated commission item: its amount and dealer, the cycle, schema and
 * element it belongs to, its status, whether payment was transferred, and optional links to an
 * instant commission request, a reference id and a payout transaction.
 */
using System;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Dtos
{
    public class CalculatedItemsReadyForPayout
    {
        public long ID { get; set; }
        public long MasterDatumID { get; set; }
        public double Amount { get; set; }

        public long? ElementID { get; set; }
        public long? SchemaID { get; set; }

        public DateTime CreationDate { get; set; }
        public DateTime? UpdateDate { get; set; }

        public string Dealer { get; set; }
        public long StatusID { get; set; }
        public long CycleTransactionID { get; set; }
        public bool IsPaymentTransfered { get; set; }

        public string UpdatedBy { get; set; }
        public long? InstantCommissionRequestID { get; set; }
        public Guid? ReferenceId { get; set; }
        public long? PayoutTransactionID { get; set; }
    }
}

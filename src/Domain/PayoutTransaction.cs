/*
 * A plain data row: the dealer paid, the gross amount and amount, the cycle and schema it pays
 * for, when it was created and its payment status.
 */
using System;

namespace EVBERO.CommissionEngine.Domain.OT
{
    /// <summary>
    /// The payment written for one calculated result.
    /// </summary>
    public class PayoutTransaction
    {
        public long ID { get; set; }
        public string DealerCode { get; set; }
        public double GrossAmount { get; set; }
        public double Amount { get; set; }
        public long CycleTransactionID { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Holds a PaymentStatusConstant value narrowed to a byte.
        /// </summary>
        public byte PaymentStatusId { get; set; }
        public long SchemaID { get; set; }
        public string SalesPersonCode { get; set; }
    }
}

namespace EVBERO.CommissionEngine.Domain.OT
{
    /// <summary>
    /// Payment status of a payout transaction.
    /// </summary>
    public enum PaymentStatusConstant
    {
        Ready_For_Payment = 1,
        Instant_Wallet_Suspend = 2
    }
}

namespace EVBERO.CommissionEngine.Domain.OT
{
    /// <summary>
    /// Status of a calculated result; only approved and suspended results are paid out.
    /// </summary>
    public enum CalculationItemStatusConstant
    {
        Approved = 1,
        Suspended = 2
    }
}

namespace EVBERO.CommissionEngine.Domain.OT
{
    /// <summary>
    /// A commission schema; results and payouts name it by ID.
    /// </summary>
    public class Schema
    {
        public long ID { get; set; }
    }
}

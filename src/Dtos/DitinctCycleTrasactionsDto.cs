/*
 * Identifies one cycle run and schema whose results Plugin pays out together.
 */
namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Dtos
{
    public class DitinctCycleTrasactionsDto
    {
        public long CycleRunId { get; set; }
        public long SchemaId { get; set; }
    }
}

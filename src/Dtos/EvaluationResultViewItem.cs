/*
 * Pairs a dealer code and schema id with the evaluation results that EvaluationResultView assigned
 * to that pair.
 */
using EVBERO.CommissionEngine.Domain.OT;
using System.Collections.Generic;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Dtos
{
    public class EvaluationResultViewItem
    {
        public string dealerCode { get; set; }
        public long? schemaID { get; set; }
        public List<EvaluationResult> EvaluationResults { get; set; }
    }
}

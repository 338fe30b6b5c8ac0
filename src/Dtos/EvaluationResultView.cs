/*
 * Groups evaluation results into one item per dealer code and schema pair, keeping only positive
 * amounts; items follow the order in which each pair first appears, and the results inside an item
 * keep their input order.
 */
using EVBERO.CommissionEngine.Domain.OT;
using System.Collections.Generic;
using System.Linq;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Dtos
{
    public class EvaluationResultView
    {
        private readonly bool _GroupPayoutByDealer = true;
        /// <summary>
        /// A null list throws a NullReferenceException at the ForEach call.
        /// </summary>
        public EvaluationResultView(List<EvaluationResult> evaluationResults)
        {
            Items = new List<EvaluationResultViewItem>();

            //Group by dealer code and schema
            if (_GroupPayoutByDealer)
            {
                evaluationResults.ForEach(item =>
                {
                    // Results with zero or negative amounts are dropped here, whereas the
                    // ungrouped branch below keeps every result.
                    if (item.Amount > 0)
                    {
                        // Linear search over the groups built so far: for example, the inputs
                        // (D1,S1,10), (D2,S1,4), (D1,S1,5) give D1/S1 holding 10 and 5, followed
                        // by D2/S1 holding 4.
                        var viewItem = Items.FirstOrDefault(x => x.dealerCode == item.Dealer && x.schemaID == item.SchemaID );
                        if (viewItem == null)
                            Items.Add(new EvaluationResultViewItem()
                            {
                                dealerCode = item.Dealer,
                                schemaID = item.SchemaID,
                                EvaluationResults = new List<EvaluationResult>() { item },
                            });
                        else
                            viewItem.EvaluationResults.Add(item);
                    }
                });
            }
            //One item per result
            else
            {
                //For staff we don't need to group
                evaluationResults.ForEach(item =>
                Items.Add(new EvaluationResultViewItem()
                {
                    dealerCode = item.Dealer,
                    schemaID = item.SchemaID,
                    EvaluationResults = new List<EvaluationResult>() { item }
                })
                );
            }
        }


        public List<EvaluationResultViewItem> Items { get; set; }
    }
}

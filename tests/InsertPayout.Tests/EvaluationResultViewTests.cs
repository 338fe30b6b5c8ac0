/*
 * Checks how EvaluationResultView groups results: one item per dealer and schema pair, holding
 * that pair's result IDs, with zero and negative amounts left out.
 */
using EVBERO.CommissionEngine.Domain.OT;
using EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Dtos;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Tests
{
    public class EvaluationResultViewTests
    {
        [Fact]
        public void GroupsResultsByDealerAndSchemaAndDropsNonPositiveAmounts()
        {
            // D2 has one zero amount and D3 only a negative one, so D3 gets no item and D2/7 keeps
            // only ID 2.
            var view = new EvaluationResultView(new List<EvaluationResult>
            {
                new EvaluationResult { ID = 1, Dealer = "D1", SchemaID = 7, Amount = 10 },
                new EvaluationResult { ID = 2, Dealer = "D2", SchemaID = 7, Amount = 20 },
                new EvaluationResult { ID = 3, Dealer = "D1", SchemaID = 7, Amount = 30 },
                new EvaluationResult { ID = 4, Dealer = "D1", SchemaID = 8, Amount = 40 },
                new EvaluationResult { ID = 5, Dealer = "D2", SchemaID = 7, Amount = 0 },
                new EvaluationResult { ID = 6, Dealer = "D3", SchemaID = 7, Amount = -5 },
            });

            // Items follow first appearance (D1/7 at ID 1, D2/7 at ID 2, D1/8 at ID 4), and IDs
            // within an item keep input order.
            Assert.Equal(new[] { "D1/7: 1,3", "D2/7: 2", "D1/8: 4" },
                view.Items.Select(item => $"{item.dealerCode}/{item.schemaID}: {string.Join(",", item.EvaluationResults.Select(result => result.ID))}"));
        }
    }
}

/*
 * Turns calculated commission results into payout transactions. RunAsync reads cycle-and-schema
 * pairs from the previous plugin's JSON output and handles each pair in turn. For each pair,
 * InsertPayoutTransactionsPerCycle fetches and locks the eligible results, groups them per dealer
 * with EvaluationResultView, and marks each approved or suspended result as transferred with a new
 * PayoutTransaction attached. All reads and writes go through one unit of work, which is committed
 * after each result, and the outcome is reported as a status entry in the result context data.
 */
using AutoMapper;
using EVBERO.CommissionEngine.Domain.OT;
using EVBERO.CommissionEngine.Persistence.Interfaces.OT.Tables.Data;
using EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Dtos;
using EVBERO.PluginHost.Common.DataContract;
using EVBERO.PluginHost.Common.DataContract.Adapter;
using EVBERO.PluginHost.Common.DataContract.Plugin;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT
{
    public class Plugin : IBasePluginAsync
    {

        /// <summary>
        /// Shared by every step; each CompleteAsync call commits whatever updates were queued on
        /// it, including locks and payout links.
        /// </summary>
        private readonly IUnitOfWork unitOfWork;

        public int PluginID { get; set; }

        public ILogger Logger { get; }

        public Plugin(IUnitOfWork unitOfWork, ILogger<Plugin> logger, IMapper mapper)
        {
            this.unitOfWork = unitOfWork;
            Logger = logger;
        }

        /// <summary>
        /// Does not throw: any exception from deserialization or from processing a cycle is caught
        /// and reported as a failed status with the exception message, while cycles processed
        /// before it keep their committed changes.
        /// </summary>
        public async Task<AdapterResult> RunAsync(DataBag<object> adapterDataBag)
        {
            AdapterResult result = new AdapterResult();

            try
            {
                PayoutDataFetchDto payoutDataFetch = JsonConvert.DeserializeObject<PayoutDataFetchDto>(adapterDataBag[Constant.Previous_Plugin_Input][Constant.Plugin_Process_Key_PayoutDataFetch]);

                if (payoutDataFetch != null)
                {
                    // A null or empty list yields MarkAsComplete with the same reason as a null
                    // payload, and nothing is written to the database.
                    if (payoutDataFetch.DitinctCycleTrasactions != null && payoutDataFetch.DitinctCycleTrasactions.Count > 0)
                    {
                        foreach (var item in payoutDataFetch.DitinctCycleTrasactions)
                        {
                            // Pairs run one after another, and awaiting each one keeps all work on
                            // the single unit of work sequential.
                            await InsertPayoutTransactionsPerCycle(item.CycleRunId, item.SchemaId);
                        }

                        // The unchanged pair list becomes this plugin's output, so the next step
                        // can act on the same cycles.
                        string jsonString = JsonConvert.SerializeObject(payoutDataFetch.DitinctCycleTrasactions);

                        result.ResultBag.ContextData.Add(Constant.Plugin_Process_Key_InsertPayout, jsonString);
                        result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_Success);
                    }
                    else
                    {

                        result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_MarkAsComplete);
                        result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status_Faild_Reason, "Empty Payout Data Fetch");
                    }
                }
                else
                {
                    result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_MarkAsComplete);
                    result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status_Faild_Reason, "Empty Payout Data Fetch");
                }
            }
            catch (Exception ex)
            {
                result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_Faild);
                result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status_Faild_Reason, ex.Message);
            }


            return result;
        }


        private async Task InsertPayoutTransactionsPerCycle(long cycleTransactionId, long schemaId)
        {
            // Taken once, so every result updated in this call shares one UpdateDate, while each
            // PayoutTransaction's CreatedDate reads the clock again and can be slightly later.
            DateTime currentDate = DateTime.Now;

            int approvedStatus = (int)CalculationItemStatusConstant.Approved;
            int suspendedStatus = (int)CalculationItemStatusConstant.Suspended;

            // Results come back already locked for five minutes; a result whose status is neither
            // approved nor suspended is left unpaid and stays locked until that lock lapses.
            List<EvaluationResult> evaluationResults = await GetCalculatedItemsReadyForPayout(cycleTransactionId, schemaId,null);


           // All fetched results share this cycle and schema, so grouping by dealer and schema
           // gives one group per dealer; zero or negative amounts were already excluded by the
           // query.
           var  groupedByDealer = new EvaluationResultView(evaluationResults);
            foreach (var dealer in groupedByDealer.Items) // group by dealer and schema
            {

                // The status decides the payment status of each new transaction: approved results
                // become Ready_For_Payment and suspended ones become Instant_Wallet_Suspend.
                List<EvaluationResult> SuspendedPayments = dealer.EvaluationResults.Where(p => p.StatusID == suspendedStatus).ToList();
                List<EvaluationResult> pendingPayments = dealer.EvaluationResults.Where(p => p.StatusID == approvedStatus).ToList();


                await unitOfWork.Schemas.GetSchemaIncludeSchemaHandlerType(schemaId);

                //Pending Payments
                if (pendingPayments.Count() > 0)
                {

                    var EvaluationResultsDealer = dealer.EvaluationResults.Where(x => x.StatusID == approvedStatus).ToList();

                    foreach (var item in EvaluationResultsDealer)
                    {
                        //get currentitem 
                        var evaluationResultItem = await unitOfWork.EvaluationResults.GetByIdAsync(item.ID);
                        // Setting this flag keeps the result out of later selections, because
                        // GetCalculatedItemsReadyForPayout picks only results not yet transferred.
                        evaluationResultItem.IsPaymentTransfered = true;
                        evaluationResultItem.UpdateDate = currentDate;

                        // Gross and net amounts both equal the result's amount, so no deduction is
                        // applied; for example, an amount of 120.5 gives GrossAmount 120.5 and
                        // Amount 120.5.
                        evaluationResultItem.PayoutTransaction = new PayoutTransaction()
                        {
                            DealerCode = dealer.dealerCode,
                            GrossAmount = item.Amount,
                            Amount = item.Amount,
                            CycleTransactionID = cycleTransactionId,
                            CreatedDate = DateTime.Now,
                            PaymentStatusId = (byte)PaymentStatusConstant.Ready_For_Payment,
                            SchemaID = schemaId,
                            SalesPersonCode = ""
                        };

                        await unitOfWork.EvaluationResults.UpdateAsync(evaluationResultItem);
                        // Committing per result means a failure partway through a dealer leaves
                        // that dealer's earlier results already marked and paid out.
                        await unitOfWork.CompleteAsync();
                    }

                }

                //Suspended
                if (SuspendedPayments.Count() > 0)
                {

                    var EvaluationResultsDealer = dealer.EvaluationResults.Where(x => x.StatusID == suspendedStatus).ToList();

                    foreach (var item in EvaluationResultsDealer)
                    {
                        //get currentitem 
                        var evaluationResultItem = await unitOfWork.EvaluationResults.GetByIdAsync(item.ID);
                        evaluationResultItem.IsPaymentTransfered = true;
                        evaluationResultItem.UpdateDate = currentDate;

                        // Same transaction shape as for approved results, differing only in the
                        // suspended payment status.
                        evaluationResultItem.PayoutTransaction = new PayoutTransaction()
                        {
                            DealerCode = dealer.dealerCode,
                            GrossAmount = item.Amount,
                            Amount = item.Amount,
                            CycleTransactionID = cycleTransactionId,
                            CreatedDate = DateTime.Now,
                            PaymentStatusId = (byte)PaymentStatusConstant.Instant_Wallet_Suspend,
                            SchemaID = schemaId,
                            SalesPersonCode = ""
                        };

                        await unitOfWork.EvaluationResults.UpdateAsync(evaluationResultItem);
                        await unitOfWork.CompleteAsync();
                    }
                }
            }
        }



        /// <summary>
        /// Selects unpaid positive results of one cycle and schema that are unlocked or whose lock has
        /// lapsed, and locks them for five minutes so a parallel run skips them.
        /// </summary>
        private async Task<List<EvaluationResult>> GetCalculatedItemsReadyForPayout(long? cycleTransactionId, long? schemaId, int? instantCommissionRequest)
        {
            //Find unlocked, unpaid calculated items with a positive amount
            var evaluationResults = await unitOfWork.EvaluationResults.ListAllAsync(p => p.Amount > 0 && !p.IsPaymentTransfered &&
                                                                                         p.CycleTransactionID == cycleTransactionId && p.SchemaID == schemaId &&
                                                                                      (!p.IsLocked || (p.LockExpiration != null && p.LockExpiration < DateTime.Now)));

            //Go for lock it 
            foreach (var result in evaluationResults)
            {
                // The lock and its expiry, five minutes from now in local time, make a concurrent
                // run's query skip these rows until the expiry passes.
                result.IsLocked = true;
                result.LockExpiration = DateTime.Now.AddMinutes(5);
                await unitOfWork.EvaluationResults.UpdateAsync(result);
            }



            // One commit saves all the locks before any payout work starts, and the returned list
            // is a new copy of the fetched results.
            await unitOfWork.CompleteAsync();
            return new List<EvaluationResult>(evaluationResults);


        }
    }
}

/*
 * Runs the payout step end to end on a SQLite file: each test seeds evaluation results, runs the
 * step on a data bag built by Program.CreateDataBag, then reads the rows back with their payouts.
 * Seed, Run and StoredResults each open their own PayoutDbContext, so assertions see only what was
 * saved to the file. The tests pin which results get paid and what status and reason the step
 * reports for empty, missing or malformed input and for a database error.
 */
using EVBERO.CommissionEngine.Domain.OT;
using EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Dtos;
using EVBERO.PluginHost;
using EVBERO.PluginHost.Common.DataContract;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT.Tests
{
    /// <summary>
    /// Runs the payout step as the host joins it, on a SQLite file of its own per test.
    /// </summary>
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// Cycle 100 and schema 7 match the defaults of Result, so seeded results belong to this
        /// run unless given another cycle.
        /// </summary>
        private const string CycleJson = "{\"DitinctCycleTrasactions\":[{\"CycleRunId\":100,\"SchemaId\":7}]}";
        private readonly string databasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public PluginTests()
        {
            using var context = new PayoutDbContext(databasePath);
            // Creates the tables from the context's model before any Seed or Run; Dispose deletes
            // the file afterwards.
            context.Database.EnsureCreated();
        }

        public void Dispose()
        {
            File.Delete(databasePath);
        }

        [Fact]
        public async Task PaysApprovedAndSuspendedResultsOfTheCycle()
        {
            // Three payable results in cycle 100, one with status 3, which is neither approved nor
            // suspended, and one in cycle 101.
            Seed(Result("D1", CalculationItemStatusConstant.Approved, 250),
                Result("D1", CalculationItemStatusConstant.Suspended, 40),
                Result("D1", (CalculationItemStatusConstant)3, 10),
                Result("D2", CalculationItemStatusConstant.Approved, 60),
                Result("D2", CalculationItemStatusConstant.Approved, 70, cycleTransactionId: 101));

            var contextData = await Run(Program.CreateDataBag(CycleJson));

            Assert.Equal(Constant.Plugin_Process_Status_Success, contextData[Constant.Plugin_Process_Status]);
            // The step hands the cycle list on under InsertPayout as JSON, in the same shape it
            // was read.
            Assert.Equal("[{\"CycleRunId\":100,\"SchemaId\":7}]", contextData[Constant.Plugin_Process_Key_InsertPayout]);
            var results = StoredResults();
            AssertPaid(results[0], "D1", 250, PaymentStatusConstant.Ready_For_Payment);
            AssertPaid(results[1], "D1", 40, PaymentStatusConstant.Instant_Wallet_Suspend);
            // Status 3 is locked by the step but neither paid nor linked to a payout.
            Assert.True(results[2].IsLocked);
            Assert.False(results[2].IsPaymentTransfered);
            Assert.Null(results[2].PayoutTransaction);
            AssertPaid(results[3], "D2", 60, PaymentStatusConstant.Ready_For_Payment);
            // Cycle 101 is not in the input list, so this row is left untouched.
            Assert.False(results[4].IsLocked);
            Assert.Null(results[4].PayoutTransaction);
            // Three distinct payouts for three paid results: D1's two results get one payout each,
            // not one summed payout. Distinct works because one context returns one object per
            // row.
            Assert.Equal(3, results.Select(result => result.PayoutTransaction).Distinct().Count(payout => payout != null));
        }

        [Fact]
        public async Task PaysOnlyUnpaidPositiveResultsThatAreUnlockedOrWhoseLockHasLapsed()
        {
            var locked = Result("D1", CalculationItemStatusConstant.Approved, 100);
            locked.IsLocked = true;
            // The lock runs three more minutes, so this result must be skipped.
            locked.LockExpiration = DateTime.Now.AddMinutes(3);
            var lockedWithoutExpiration = Result("D1", CalculationItemStatusConstant.Approved, 100);
            // A lock with a null expiration is skipped too (false at index 1).
            lockedWithoutExpiration.IsLocked = true;
            var lapsed = Result("D1", CalculationItemStatusConstant.Approved, 100);
            lapsed.IsLocked = true;
            // The lock ran out a minute ago, so this result is treated as unlocked and paid.
            lapsed.LockExpiration = DateTime.Now.AddMinutes(-1);
            var paidWithLapsedLock = Result("D1", CalculationItemStatusConstant.Approved, 100);
            paidWithLapsedLock.IsPaymentTransfered = true;
            paidWithLapsedLock.IsLocked = true;
            paidWithLapsedLock.LockExpiration = DateTime.Now.AddMinutes(-1);
            // Already paid and linked; its lapsed lock must not get it paid again.
            paidWithLapsedLock.PayoutTransaction = new PayoutTransaction { DealerCode = "D1", Amount = 100, CycleTransactionID = 100, SchemaID = 7 };
            Seed(locked, lockedWithoutExpiration, lapsed,
                Result("D1", CalculationItemStatusConstant.Approved, 0),
                Result("D1", CalculationItemStatusConstant.Approved, -5),
                paidWithLapsedLock);

            await Run(Program.CreateDataBag(CycleJson));

            var results = StoredResults();
            Assert.Equal(new[] { false, false, true, false, false, true },
                results.Select(result => result.PayoutTransaction != null));
            // SaveChanges in Seed filled in the seeded payout's ID, so equal IDs show the row
            // still links to its original payout.
            Assert.Equal(paidWithLapsedLock.PayoutTransaction.ID, results[5].PayoutTransaction.ID);
        }

        /// <summary>
        /// JSON null gives no object and the second case an empty list; both count as empty input.
        /// </summary>
        [Theory]
        [InlineData("null")]
        [InlineData("{\"DitinctCycleTrasactions\":[]}")]
        public async Task EmptyInputMarksTheRunCompleteAndWritesNothing(string json)
        {
            Seed(Result("D1", CalculationItemStatusConstant.Approved, 100));

            var contextData = await Run(Program.CreateDataBag(json));

            // An empty run reports MarkAsComplete, yet its reason is still written under the
            // Faild_Reason key.
            Assert.Equal(Constant.Plugin_Process_Status_MarkAsComplete, contextData[Constant.Plugin_Process_Status]);
            Assert.Equal("Empty Payout Data Fetch", contextData[Constant.Plugin_Process_Status_Faild_Reason]);
            Assert.False(contextData.ContainsKey(Constant.Plugin_Process_Key_InsertPayout));
            // The payable seeded result is left unlocked, so nothing was locked on empty input.
            Assert.False(StoredResults().Single().IsLocked);
        }

        [Fact]
        public async Task BadInputOrDatabaseErrorFailsWithTheExceptionMessage()
        {
            var missingKey = new DataBag<object>();
            // Previous input without the PayoutDataFetch key; the reason is expected to name that
            // key.
            missingKey[Constant.Previous_Plugin_Input] = new Dictionary<string, string>();
            var missingKeyData = await Run(missingKey);
            Assert.Equal(Constant.Plugin_Process_Status_Faild, missingKeyData[Constant.Plugin_Process_Status]);
            Assert.Contains(Constant.Plugin_Process_Key_PayoutDataFetch, missingKeyData[Constant.Plugin_Process_Status_Faild_Reason]);

            const string malformed = "{\"DitinctCycleTrasactions\":[";
            var malformedData = await Run(Program.CreateDataBag(malformed));
            Assert.Equal(Constant.Plugin_Process_Status_Faild, malformedData[Constant.Plugin_Process_Status]);
            // The reason must equal the message Json.NET throws for the same text, so the step
            // passes that message through unchanged.
            Assert.Equal(Assert.ThrowsAny<JsonException>(() => JsonConvert.DeserializeObject<PayoutDataFetchDto>(malformed)).Message,
                malformedData[Constant.Plugin_Process_Status_Faild_Reason]);

            using (var context = new PayoutDbContext(databasePath))
            {
                // This case runs last, since the table stays dropped for the rest of the test.
                context.Database.ExecuteSqlRaw("DROP TABLE EvaluationResults");
            }
            var databaseErrorData = await Run(Program.CreateDataBag(CycleJson));
            Assert.Equal(Constant.Plugin_Process_Status_Faild, databaseErrorData[Constant.Plugin_Process_Status]);
            Assert.Contains("no such table: EvaluationResults", databaseErrorData[Constant.Plugin_Process_Status_Faild_Reason]);
        }

        private static EvaluationResult Result(string dealer, CalculationItemStatusConstant status, double amount, long cycleTransactionId = 100)
        {
            return new EvaluationResult { Dealer = dealer, StatusID = (long)status, Amount = amount, CycleTransactionID = cycleTransactionId, SchemaID = 7 };
        }

        private static void AssertPaid(EvaluationResult result, string dealer, double amount, PaymentStatusConstant paymentStatus)
        {
            Assert.True(result.IsPaymentTransfered);
            Assert.Equal(dealer, result.PayoutTransaction.DealerCode);
            Assert.Equal(amount, result.PayoutTransaction.GrossAmount);
            Assert.Equal(amount, result.PayoutTransaction.Amount);
            Assert.Equal((byte)paymentStatus, result.PayoutTransaction.PaymentStatusId);
            Assert.Equal(100, result.PayoutTransaction.CycleTransactionID);
            Assert.Equal(7, result.PayoutTransaction.SchemaID);
        }

        private void Seed(params EvaluationResult[] results)
        {
            // Saved through a context of its own, so the step sees these rows only by reading the
            // database.
            using var context = new PayoutDbContext(databasePath);
            context.EvaluationResults.AddRange(results);
            context.SaveChanges();
        }

        private async Task<Dictionary<string, string>> Run(DataBag<object> dataBag)
        {
            using var context = new PayoutDbContext(databasePath);
            return (await Program.CreatePlugin(context).RunAsync(dataBag)).ResultBag.ContextData;
        }

        private List<EvaluationResult> StoredResults()
        {
            using var context = new PayoutDbContext(databasePath);
            // Include loads each result's payout transaction; without it PayoutTransaction would
            // stay null in the checks.
            return context.EvaluationResults.Include(result => result.PayoutTransaction).OrderBy(result => result.ID).ToList();
        }
    }
}

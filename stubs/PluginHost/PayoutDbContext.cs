// Stand-in for the engine's database, which the host's unit of work talks to: the tables that the
// payout step reads and writes, kept in a SQLite file through Entity Framework Core.
using EVBERO.CommissionEngine.Domain.OT;
using Microsoft.EntityFrameworkCore;

namespace EVBERO.PluginHost
{
    public class PayoutDbContext : DbContext
    {
        private readonly string databasePath;

        public PayoutDbContext(string databasePath)
        {
            this.databasePath = databasePath;
        }

        public DbSet<EvaluationResult> EvaluationResults { get; set; }
        public DbSet<PayoutTransaction> PayoutTransactions { get; set; }
        public DbSet<Schema> Schemas { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite($"Data Source={databasePath}");
        }
    }
}

// Stand-in for the unit of work that the plug-in host hands in, over the SQLite database of
// PayoutDbContext.
using EVBERO.CommissionEngine.Domain.OT;
using EVBERO.CommissionEngine.Persistence.Interfaces.OT.Tables.Data;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace EVBERO.PluginHost
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly PayoutDbContext context;

        public UnitOfWork(PayoutDbContext context)
        {
            this.context = context;
            EvaluationResults = new EvaluationResultRepository(context);
            Schemas = new SchemaRepository(context);
        }

        public IEvaluationResultRepository EvaluationResults { get; }
        public ISchemaRepository Schemas { get; }

        public Task<int> CompleteAsync()
        {
            return context.SaveChangesAsync();
        }
    }

    public class EvaluationResultRepository : IEvaluationResultRepository
    {
        private readonly PayoutDbContext context;

        public EvaluationResultRepository(PayoutDbContext context)
        {
            this.context = context;
        }

        public async Task<EvaluationResult> GetByIdAsync(long id)
        {
            return await context.EvaluationResults.FindAsync(id);
        }

        public async Task<IReadOnlyList<EvaluationResult>> ListAllAsync(Expression<Func<EvaluationResult, bool>> predicate)
        {
            return await context.EvaluationResults.Where(predicate).ToListAsync();
        }

        public Task UpdateAsync(EvaluationResult entity)
        {
            context.EvaluationResults.Update(entity);
            return Task.CompletedTask;
        }
    }

    public class SchemaRepository : ISchemaRepository
    {
        private readonly PayoutDbContext context;

        public SchemaRepository(PayoutDbContext context)
        {
            this.context = context;
        }

        public async Task<Schema> GetSchemaIncludeSchemaHandlerType(long schemaId)
        {
            return await context.Schemas.FindAsync(schemaId);
        }
    }
}

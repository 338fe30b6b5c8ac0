using EVBERO.CommissionEngine.Domain.OT;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace EVBERO.CommissionEngine.Persistence.Interfaces.OT.Tables.Data
{
    public interface IEvaluationResultRepository
    {
        Task<EvaluationResult> GetByIdAsync(long id);

        /// <summary>
        /// Runs the predicate as a query and returns the matching results.
        /// </summary>
        Task<IReadOnlyList<EvaluationResult>> ListAllAsync(Expression<Func<EvaluationResult, bool>> predicate);

        /// <summary>
        /// Marks the result changed; the change is saved by <see cref="IUnitOfWork.CompleteAsync"/>.
        /// </summary>
        Task UpdateAsync(EvaluationResult entity);
    }
}

using System.Threading.Tasks;

namespace EVBERO.CommissionEngine.Persistence.Interfaces.OT.Tables.Data
{
    /// <summary>
    /// The engine's tables as one unit of work; the host hands in the implementation.
    /// </summary>
    public interface IUnitOfWork
    {
        IEvaluationResultRepository EvaluationResults { get; }
        ISchemaRepository Schemas { get; }

        /// <summary>
        /// Saves every change made through the repositories.
        /// </summary>
        Task<int> CompleteAsync();
    }
}

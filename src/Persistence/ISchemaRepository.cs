/*
 * Declares one query: fetch the commission schema with a given ID.
 */
using EVBERO.CommissionEngine.Domain.OT;
using System.Threading.Tasks;

namespace EVBERO.CommissionEngine.Persistence.Interfaces.OT.Tables.Data
{
    public interface ISchemaRepository
    {
        Task<Schema> GetSchemaIncludeSchemaHandlerType(long schemaId);
    }
}

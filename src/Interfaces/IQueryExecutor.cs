/*
 * Declares running a query string asynchronously and answering an integer result.
 */
using System.Threading.Tasks;

namespace CynoTix.Interfaces
{
    public interface IQueryExecutor
    {
        Task<int> ExecuteCustomQuery(string query);
    }
}

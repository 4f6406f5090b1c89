/*
 * Runs a caller-supplied raw SQL command on the application database and returns the number of
 * rows it affected.
 */
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;
using Microsoft.Extensions.Configuration;

namespace CynoTix.Services
{
    public class QueryExecutorServices : IQueryExecutor
    {
        private readonly ApplicationDbContext _dbContext;
        public QueryExecutorServices(ApplicationDbContext dbContext)
        {
            _dbContext = dbContext;
        }
        public async Task<int> ExecuteCustomQuery(string query)
        {
            try
            {
                return await _dbContext.Database.ExecuteSqlRawAsync(query);
            }
            catch (Exception)
            {
                // Any exception yields zero, so to callers a failed command looks the same as one
                // that changed no rows.
                return 0;
            }
        }
    }
}

// Stand-in for EFCore.BulkExtensions (not served here): the two calls the code makes,
// done as a plain AddRange + SaveChanges on the same context.
using Microsoft.EntityFrameworkCore;

namespace EFCore.BulkExtensions
{
    public static class DbContextBulkExtensions
    {
        public static async Task BulkInsertAsync<T>(this DbContext context, IList<T> entities) where T : class
        {
            context.Set<T>().AddRange(entities);
            await context.SaveChangesAsync();
        }

        public static void BulkInsert<T>(this DbContext context, IList<T> entities) where T : class
        {
            context.Set<T>().AddRange(entities);
            context.SaveChanges();
        }
    }
}

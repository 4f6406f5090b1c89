using CynoTix.DatabaseEntity.DatabaseContext;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace CynoTix.Tests
{
    /// <summary>
    /// Starts the real Program on a SQLite file in a temporary folder.
    /// </summary>
    public class AppFactory : WebApplicationFactory<Program>
    {
        public string Folder { get; } = Directory.CreateTempSubdirectory("cynotix-tests").FullName;

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseEnvironment("Development");
            builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={Path.Combine(Folder, "test.db")}");
            builder.UseSetting("ImagePath", Path.Combine(Folder, "AppImages"));
        }

        public void Seed(Action<ApplicationDbContext> seed)
        {
            using var scope = Services.CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
            seed(db);
            db.SaveChanges();
        }

        public T Query<T>(Func<ApplicationDbContext, T> query)
        {
            using var scope = Services.CreateScope();
            return query(scope.ServiceProvider.GetRequiredService<ApplicationDbContext>());
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFactory>
    {
    }
}

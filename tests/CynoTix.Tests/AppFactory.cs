using CynoTix.DatabaseEntity.DatabaseContext;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Quartz;

namespace CynoTix.Tests
{
    /// <summary>
    /// Starts the real Program on a SQLite file in a temporary folder.
    /// </summary>
    public class AppFactory : WebApplicationFactory<Program>
    {
        public string Folder { get; } = Directory.CreateTempSubdirectory("cynotix-tests").FullName;
        public StandIn StandIn { get; private set; }
        public JobRuns JobRuns { get; } = new JobRuns();

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseEnvironment("Development");
            builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={Path.Combine(Folder, "test.db")}");
            StandIn ??= new StandIn(Folder);
            builder.UseSetting("ExternalServers:SmsUrl", StandIn.Url + "api/sms/http2sms/client");
            builder.UseSetting("ExternalServers:MeterPlatformUrl", StandIn.Url);
            builder.UseSetting("ExternalServers:MeterPlatformUsername", StandIn.Username);
            builder.UseSetting("ExternalServers:MeterPlatformPassword", StandIn.Password);
            builder.ConfigureServices(services => services.AddSingleton<IJobListener>(JobRuns));
        }

        protected override IHost CreateHost(IHostBuilder builder)
        {
            var host = base.CreateHost(builder);
            JobRuns.WaitForOne(); // the meter sync run at start, so that it never overlaps a test
            return host;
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

/*
 * Starts the ExternalServers program in-process on a loopback port picked by the OS, and gives
 * tests its base URL and the path of the SMS log it writes. JobRuns is a Quartz job listener that
 * counts finished job runs, so a test can block until one has run.
 */
using Microsoft.AspNetCore.Builder;
using Quartz;
using Quartz.Listener;

namespace CynoTix.Tests
{
    /// <summary>
    /// The outside servers' stand-in (stubs/ExternalServers), listening on a free loopback port.
    /// </summary>
    public class StandIn
    {
        /// <summary>
        /// The external servers are started with these meter platform credentials. They are public
        /// so other test setup can use the same values.
        /// </summary>
        public const string Username = "cynotix";
        public const string Password = "stand-in";

        public StandIn(string folder)
        {
            SmsLog = Path.Combine(folder, "sms-messages.log");
            // Port 0 lets the OS choose a free port. The data file is read from the test output
            // folder.
            var app = CynoTix.Stubs.ExternalServers.ExternalServers.Create(new[]
            {
                "--urls=http://127.0.0.1:0", $"--SmsLog={SmsLog}", $"--DataFile={Path.Combine(AppContext.BaseDirectory, "meter-platform-data.json")}",
                $"--MeterPlatform:Username={Username}", $"--MeterPlatform:Password={Password}"
            });
            // Start is awaited synchronously, because the constructor cannot be async. The Urls
            // list only shows the port that was actually bound once the start has finished.
            app.StartAsync().GetAwaiter().GetResult();
            // The trailing slash lets relative paths be joined onto Url as a base address.
            Url = app.Urls.First() + "/";
        }

        public string Url { get; }
        public string SmsLog { get; }
    }

    /// <summary>
    /// Counts finished runs of the program's Quartz jobs, so a test can wait for one.
    /// </summary>
    public class JobRuns : JobListenerSupport
    {
        /// <summary>
        /// Starts at zero. Each finished run adds one and each wait takes one, so a run that
        /// finishes before the test waits is still counted.
        /// </summary>
        private readonly SemaphoreSlim _finished = new SemaphoreSlim(0);

        public override string Name => "tests";

        /// <summary>
        /// Quartz calls this after every run, including runs that threw, which come with a non-null
        /// jobException. Those runs count as finished too.
        /// </summary>
        public override Task JobWasExecuted(IJobExecutionContext context, JobExecutionException jobException, CancellationToken cancellationToken = default)
        {
            _finished.Release();
            return Task.CompletedTask;
        }

        public void WaitForOne()
        {
            // Fails the test if no run finishes within 60 seconds.
            Assert.True(_finished.Wait(TimeSpan.FromSeconds(60)), "no job run finished");
        }
    }
}

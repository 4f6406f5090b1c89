/*
 * Runs the Quartz meter sync job on demand and compares the three meter tables, flattened into one
 * sorted string, before and after. RunMeterSync triggers the job by its key and blocks on JobRuns
 * until a run ends.
 */
using CynoTix.DatabaseEntity;
using CynoTix.Services;
using Microsoft.Extensions.DependencyInjection;
using Quartz;

namespace CynoTix.Tests
{
    [Collection("App")]
    public class MeterSyncTests
    {
        private readonly AppFactory _app;

        public MeterSyncTests(AppFactory app)
        {
            _app = app;
        }

        private async Task RunMeterSync()
        {
            var scheduler = await _app.Services.GetRequiredService<ISchedulerFactory>().GetScheduler();
            await scheduler.TriggerJob(new JobKey(nameof(SchedulerJobs)));
            _app.JobRuns.WaitForOne();
        }

        private string Tables()
        {
            // Meter numbers, issue ids and reading ids are each ordered and comma-joined, with a
            // bar between tables, so one string equality checks all three.
            return _app.Query(db => string.Join(",", db.AlraLixDatas.OrderBy(m => m.MeterNumber).Select(m => m.MeterNumber))
                + "|" + string.Join(",", db.MeterIssueDatas.OrderBy(i => i.Id).Select(i => i.Id))
                + "|" + string.Join(",", db.MetermoReadingDatas.OrderBy(r => r.Id).Select(r => r.Id)));
        }

        [Fact]
        public async Task S1_MeterSync_ReplacesTheMeterTablesWithThePlatformsLastMonth()
        {
            _app.Seed(db => db.AlraLixDatas.Add(new AlraLixData { MeterNumber = "OLD-1" }));
            await RunMeterSync();
            Assert.Equal("EM-2002,WM-1001|ISS-5001,ISS-5002|70001,70002", Tables());

            // A wrong platform password leaves the tables as they were.
            _app.Seed(db => db.AlraLixDatas.Add(new AlraLixData { MeterNumber = "KEEP-1" }));
            // The password is a static shared with the running host; the finally puts the StandIn
            // password back, so later syncs in other tests use it again.
            CommonURLs.Password = "wrong";
            try
            {
                await RunMeterSync();
            }
            finally
            {
                CommonURLs.Password = StandIn.Password;
            }
            Assert.Equal("EM-2002,KEEP-1,WM-1001|ISS-5001,ISS-5002|70001,70002", Tables());
        }
    }
}

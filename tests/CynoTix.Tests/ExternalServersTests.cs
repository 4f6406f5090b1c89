using System.Net.Http.Json;
using System.Text.Json;
using CynoTix.DatabaseEntity;
using CynoTix.Services;
using Microsoft.Extensions.DependencyInjection;
using Quartz;

namespace CynoTix.Tests
{
    [Collection("App")]
    public class ExternalServersTests
    {
        private readonly AppFactory _app;

        public ExternalServersTests(AppFactory app)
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

        [Fact]
        public async Task P3_HomeOtp_TextsTheOtpStoredForTheNumber()
        {
            _app.Seed(db => db.CustomerDetail.Add(new CustomerDetails { PhoneNumber = "0831110003", FirstName = "P3", CreatedAt = DateTime.UtcNow }));
            var client = _app.CreateClient();
            var answer = await (await client.PostAsync("/Home/GenerateOtpAndSendOtp",
                new FormUrlEncodedContent(new Dictionary<string, string> { ["contactDetails"] = "0831110003" }))).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(200, answer.GetProperty("code").GetInt32());
            string otp = _app.Query(db => db.CustomerDetail.Single(c => c.PhoneNumber == "0831110003").OTP);
            Assert.EndsWith("\t0831110003\tYour registration OTP is " + otp, File.ReadLines(_app.StandIn.SmsLog).Last(line => line.Contains("0831110003")));

            // A number nobody registered gets no text.
            answer = await (await client.PostAsync("/Home/GenerateOtpAndSendOtp",
                new FormUrlEncodedContent(new Dictionary<string, string> { ["contactDetails"] = "0831119999" }))).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(500, answer.GetProperty("code").GetInt32());
            Assert.DoesNotContain(File.ReadLines(_app.StandIn.SmsLog), line => line.Contains("0831119999"));
        }
    }
}

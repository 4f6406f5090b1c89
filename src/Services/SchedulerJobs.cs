/*
 * A Quartz job that runs three weekly refresh steps in turn, passing each one the injected
 * database context and service.
 */
using Microsoft.EntityFrameworkCore;
using Quartz;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;

namespace CynoTix.Services
{
    public class SchedulerJobs : IJob
    {
        private readonly ApplicationDbContext _db;
        private readonly IAlralixServices _service;
        public SchedulerJobs(ApplicationDbContext db,IAlralixServices service)
        {
            _db = db;
            _service = service;
        }
        public async Task Execute(IJobExecutionContext context)
        {
            // Each step is awaited before the next starts, so the steps never overlap on the
            // shared context, and an exception stops the remaining steps.
            await WeeklyMeterRefresh.UpdateAlraLixMeterWeekly(_db,_service);
            await WeeklyMeterRefresh.UpdateMeterIssueWeekly(_db, _service);
            await WeeklyMeterRefresh.UpdateMeterReadingWeekly(_db, _service);
        }
    }
}

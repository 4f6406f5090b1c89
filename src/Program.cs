/*
 * Composes the web host: registers MVC, session, SignalR, the EF Core context, API-key and JWT
 * authentication, the portal and mobile API services and a Quartz job, then points the static
 * outside-server settings at configuration. After building, it creates the database schema if
 * absent and wires the middleware pipeline and routes before running. Service registrations must
 * come before Build, and the static CommonVariables and server settings are set before any request
 * can read them.
 */
using System.Text;
using CynoTix.ChatHubs;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Helper;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.CommonLogic;
using CynoTix.RMSAPIS.Security;
using CynoTix.RMSAPIS.Services;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Services;
using Microsoft.AspNetCore.Authentication;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using Quartz;
using Razor.Templating.Core;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllersWithViews();
builder.Services.AddDistributedMemoryCache();
builder.Services.AddMemoryCache();
// Session state is stored through the distributed memory cache registered above, so it lives in
// process memory and is lost on restart.
builder.Services.AddSession(options =>
{
    options.IdleTimeout = TimeSpan.FromMinutes(30);
    options.Cookie.HttpOnly = true;
    options.Cookie.IsEssential = true;
});
builder.Services.AddHttpContextAccessor();
builder.Services.AddSignalR();
builder.Services.AddScoped<CynoTix.Models.DbChatHistoryLog>();
builder.Services.AddRazorTemplating();

builder.Services.AddDbContext<ApplicationDbContext>(options =>
{
    string connectionString = builder.Configuration.GetConnectionString("DefaultConnection");
    // Any DatabaseProvider value other than "Sqlite", including none, selects SQL Server with the
    // same connection string.
    if (builder.Configuration["DatabaseProvider"] == "Sqlite")
        options.UseSqlite(connectionString);
    else
        options.UseSqlServer(connectionString);
});

var jwt = builder.Configuration.GetSection("Jwt");
builder.Services.AddAuthentication()
    .AddScheme<AuthenticationSchemeOptions, ApiKeyAuthenticationHandler>("ApiKey", null)
    .AddJwtBearer("Bearer", options =>
    {
        // Uses the same Jwt Issuer, Audience and Key that JWTManagerRepository signs with, so its
        // access tokens validate here; a missing Key makes GetBytes throw when these options are
        // built.
        options.TokenValidationParameters = new TokenValidationParameters
        {
            ValidateIssuer = true,
            ValidateAudience = true,
            ValidateLifetime = true,
            ValidateIssuerSigningKey = true,
            ValidIssuer = jwt["Issuer"],
            ValidAudience = jwt["Audience"],
            IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwt["Key"]))
        };
    });
builder.Services.AddAuthorization();

builder.Services.AddScoped<IAlralixServices, AlralixServices>();
builder.Services.AddScoped<IApplicationService, ApplicationService>();
builder.Services.AddScoped<IEmailJsonService, EmailJsonService>();
builder.Services.AddScoped<IHelpdeskService, HelpdeskService>();
builder.Services.AddScoped<IQueryExecutor, QueryExecutorServices>();
builder.Services.AddScoped<ISms, SmsService>();
builder.Services.AddScoped<IUploadFileService, UploadFileService>();
builder.Services.AddSingleton<SessionManager>();
builder.Services.AddScoped<ISelfSerivce, SelfService>();
// The interface and the concrete type are separate registrations, so a scope that resolves both
// gets two StatementService instances.
builder.Services.AddScoped<IStatementService, StatementService>();
builder.Services.AddScoped<StatementService>();
builder.Services.AddScoped<ICommonService, CommonService>();
builder.Services.AddScoped<IAcc_ManagerService, Acc_MangerService>();
builder.Services.AddScoped<IAccountService, AccountService>();
builder.Services.AddScoped<IDashboardService, DashboardService>();
builder.Services.AddScoped<IPOPSerive, POPSerive>();
builder.Services.AddScoped<IPaymentArngService, PaymentArngService>();
builder.Services.AddScoped<IProfileService, ProfileService>();
builder.Services.AddScoped<ISupportService, SupportService>();
builder.Services.AddScoped<JWTManagerRepository>();
builder.Services.AddScoped<IWaterMeterService, WaterMeterService>();

// Mobile app images (BAL.SaveImageAsync) are kept in the ImagePath folder and served at /AppImages.
CommonVariables.ImagePath = Path.Combine(builder.Environment.ContentRootPath, builder.Configuration["ImagePath"] ?? CommonVariables.ImagePath);
// The folder must exist before the PhysicalFileProvider for /AppImages is built, because that
// provider fails on a missing directory.
Directory.CreateDirectory(CommonVariables.ImagePath);

// Outside servers (the stand-in in stubs/ExternalServers in Development); absent settings keep the code's addresses.
var externalServers = builder.Configuration.GetSection("ExternalServers");
SMSHelper.Url = externalServers["SmsUrl"] ?? SMSHelper.Url;
CommonURLs.baseUrl = externalServers["MeterPlatformUrl"] ?? CommonURLs.baseUrl;
CommonURLs.Username = externalServers["MeterPlatformUsername"] ?? CommonURLs.Username;
CommonURLs.Password = externalServers["MeterPlatformPassword"] ?? CommonURLs.Password;

// The weekly meter sync runs once at start, then every seven days.
builder.Services.AddQuartz(q =>
{
    var meterSync = new JobKey(nameof(SchedulerJobs));
    q.AddJob<SchedulerJobs>(j => j.WithIdentity(meterSync));
    q.AddTrigger(t => t.ForJob(meterSync).StartNow().WithSimpleSchedule(s => s.WithInterval(TimeSpan.FromDays(7)).RepeatForever()));
});
builder.Services.AddQuartzHostedService();

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the schema only when the database is missing; it does not update an
    // existing one.
    scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.EnsureCreated();
}

if (!app.Environment.IsDevelopment())
{
    app.UseExceptionHandler("/Home/Error");
}

app.UseStaticFiles();
// Second static-file source: files in ImagePath are served under /AppImages, after the wwwroot
// source.
app.UseStaticFiles(new StaticFileOptions { FileProvider = new Microsoft.Extensions.FileProviders.PhysicalFileProvider(CommonVariables.ImagePath), RequestPath = "/AppImages" });
app.UseRouting();
// Session, then authentication, then authorization: authorization needs the user that
// authentication sets.
app.UseSession();
app.UseAuthentication();
app.UseAuthorization();

app.MapHub<FeatureToggleHub>("/featureToggleHub");
app.MapHub<ChatHub>("/chatHub");
// The areas route is listed first so that URLs naming an existing area match it before the default
// route.
app.MapControllerRoute(name: "areas", pattern: "{area:exists}/{controller=Home}/{action=Index}/{id?}");
app.MapControllerRoute(name: "default", pattern: "{controller=Home}/{action=Index}/{id?}");

app.Run();

public partial class Program { }

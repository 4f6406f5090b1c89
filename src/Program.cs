using System.Text;
using CynoTix.ChatHubs;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Helper;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.Security;
using CynoTix.RMSAPIS.Services;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Services;
using Microsoft.AspNetCore.Authentication;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using Razor.Templating.Core;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllersWithViews();
builder.Services.AddDistributedMemoryCache();
builder.Services.AddMemoryCache();
builder.Services.AddSession(options =>
{
    options.IdleTimeout = TimeSpan.FromMinutes(30);
    options.Cookie.HttpOnly = true;
    options.Cookie.IsEssential = true;
});
builder.Services.AddHttpContextAccessor();
builder.Services.AddSignalR();
builder.Services.AddRazorTemplating();

builder.Services.AddDbContext<ApplicationDbContext>(options =>
{
    string connectionString = builder.Configuration.GetConnectionString("DefaultConnection");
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

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.EnsureCreated();
}

if (!app.Environment.IsDevelopment())
{
    app.UseExceptionHandler("/Home/Error");
}

app.UseStaticFiles();
app.UseRouting();
app.UseSession();
app.UseAuthentication();
app.UseAuthorization();

app.MapHub<FeatureToggleHub>("/featureToggleHub");
app.MapControllerRoute(name: "areas", pattern: "{area:exists}/{controller=Home}/{action=Index}/{id?}");
app.MapControllerRoute(name: "default", pattern: "{controller=Home}/{action=Index}/{id?}");

app.Run();

public partial class Program { }

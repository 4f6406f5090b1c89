/*
 * Entity Framework Core context exposing one DbSet per table the application uses, built from
 * options passed to its constructor. Most mapping comes from conventions and the entities' own
 * attributes. OnModelCreating only configures the sender and receiver links from the two chat
 * tables to CustomerDetails. Other code reaches tables through these property names; for example,
 * the EasyPay controller writes EazyPayPaymentHistories and CustomersEasyPays.
 */
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;

namespace CynoTix.DatabaseEntity.DatabaseContext
{
    public class ApplicationDbContext : DbContext
    {
        /// <summary>
        /// Provider and connection settings come entirely from the options passed in; the
        /// constructor adds nothing.
        /// </summary>
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options)
        {
        }

        public DbSet<CustomerDetails> CustomerDetail { get; set; }
        public DbSet<CustomersEasyPay> CustomersEasyPays { get; set; }
        public DbSet<Bdp92001> Bdp92001s { get; set; }
        public DbSet<Extrtran999> Extrtran999s { get; set; }
        public DbSet<CustomerLog> CustomerLogs { get; set; }
        public DbSet<CustomerInfo> CustomerInfo { get; set; }
        public DbSet<BP752> BP752s { get; set; }
        public DbSet<BulkSms> BulkSms { get; set; }
        public DbSet<Issues> Issues { get; set; }
        public DbSet<MeterReadingRecord> MeterReadingRecord { get; set; }
        public DbSet<TinyLinks> TinyLinkss { get; set; }
        public DbSet<IndigentRegisterRequest> IndigentRegisterRequests { get; set; }
        public DbSet<EmailTinyURL> EmailTinyURLs { get; set; }
        public DbSet<EmailJsonData> EmailJsonDatas { get; set; }
        public DbSet<AlraLixData> AlraLixDatas { get; set; }
        public DbSet<MetermoMeterIssueData> MeterIssueDatas { get; set; }
        public DbSet<MetermoMeterReadingData> MetermoReadingDatas { get; set; }
        public DbSet<BillMonth> BillMonths { get; set; }
        public DbSet<PaymentArrangements> PaymentArrangements { get; set; }
        public DbSet<ApplicationForm> ApplicationForms { get; set; }
        public DbSet<BP102> BP102s { get; set; }
        public DbSet<EmailJson> EmailJsonTemp { get; set; }
        public DbSet<UserEmailAccounts> UserEmailAccounts { get; set; }
        public DbSet<UserChatHistory> UserChatHistorys { get; set; }
        public DbSet<OnlineUsersTbl> OnlineUsers { get; set; }
        public DbSet<UserRecentlyReceivedMessage> UserRecentlyReceivedMessage { get; set; }
        public DbSet<UpdatedAccountDetials> UpdatedAccountDetails { get; set; }
        public DbSet<TarrifData> TarrifData { get; set; }
        public DbSet<ArrangementsData> ArrangementsData { get; set; }
        public DbSet<DebtorType> DebtorTypes { get; set; }
        public DbSet<AccountDetails> AccountDetails { get; set; }
        public DbSet<IndigentRegistration> IndigentRegistrations { get; set; }
        public DbSet<IndigentBussinessRegistration> IndigentBussinessRegistrations { get; set; }
        /// <summary>
        /// The property is spelled EazyPay while the entity type is EasyPayPaymentHistory, so
        /// callers must use the property name as written.
        /// </summary>
        public DbSet<EasyPayPaymentHistory> EazyPayPaymentHistories { get; set; }
        public DbSet<LogHistories> logHistories { get; set; }
        public DbSet<MeterForms> MeterForms { get; set; }
        public DbSet<FeatureToggle> FeatureToggles { get; set; }

        /// <summary>
        /// Each chat entity has two int foreign keys to CustomerDetails, so each link is named
        /// explicitly; by convention alone SenderUser would not be tied to SUser, and shadow keys
        /// would be added instead. Because the keys are non-nullable, each link is required.
        /// NoAction stops a CustomerDetails delete from cascading to messages that reference it,
        /// and WithMany() with no argument gives CustomerDetails no collection back to them.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<UserChatHistory>()
                .HasOne(uh => uh.SUser)
                .WithMany()
                .HasForeignKey(uh => uh.SenderUser)
                .OnDelete(DeleteBehavior.NoAction);

            modelBuilder.Entity<UserChatHistory>()
                .HasOne(uh => uh.RUser)
                .WithMany()
                .HasForeignKey(uh => uh.ReceiverUser)
                .OnDelete(DeleteBehavior.NoAction);

            // The latest-message table gets the same two required links with the same delete rule.
            modelBuilder.Entity<UserRecentlyReceivedMessage>()
                .HasOne(urm => urm.SUser)
                .WithMany()
                .HasForeignKey(urm => urm.SenderUser)
                .OnDelete(DeleteBehavior.NoAction);

            modelBuilder.Entity<UserRecentlyReceivedMessage>()
                .HasOne(urm => urm.RUser)
                .WithMany()
                .HasForeignKey(urm => urm.ReceiverUser)
                .OnDelete(DeleteBehavior.NoAction);
        }
    }
}

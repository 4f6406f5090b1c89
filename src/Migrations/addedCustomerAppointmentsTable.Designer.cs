using System;

using Microsoft.EntityFrameworkCore;

using Microsoft.EntityFrameworkCore.Infrastructure;

using Microsoft.EntityFrameworkCore.Migrations;

using CynoTix.DatabaseEntity.DatabaseContext;


namespace CynoTix.Migrations;

[DbContext(typeof(CynoTix.DatabaseEntity.DatabaseContext.ApplicationDbContext))]
[global::Microsoft.EntityFrameworkCore.Migrations.Migration("20241203132019_addedCustomerAppointmentsTable")]
public class addedCustomerAppointmentsTable : global::Microsoft.EntityFrameworkCore.Migrations.Migration
{
        protected override void Up(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
                migrationBuilder.CreateTable(name: "CustomerAppointments", columns: table => new
{
	Id =
		table.Column<global::System.Int32>(type: "int", nullable: false).Annotation("SqlServer:Identity", "1, 1"), NameSurname =
		table.Column<global::System.String>(type: "nvarchar(max)", nullable: false), Cellphone =
		table.Column<global::System.String>(type: "nvarchar(max)", nullable: false), StreetAddress =
		table.Column<global::System.String>(type: "nvarchar(max)", nullable: false), Suburb =
		table.Column<global::System.String>(type: "nvarchar(max)", nullable: false), Email =
		table.Column<global::System.String>(type: "nvarchar(max)", nullable: false), AccountNumber =
		table.Column<global::System.String>(type: "nvarchar(max)", nullable: false), AppointmentDate =
		table.Column<global::System.DateTime>(type: "datetime2", nullable: false), AppointmentTime =
		table.Column<global::System.DateTime>(type: "datetime2", nullable: false)
}, constraints: table =>
{
	table.PrimaryKey("PK_CustomerAppointments", x => x.Id);
});
    }

    protected override void Down(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropTable(name: "CustomerAppointments");
    }

    protected override void BuildTargetModel(global::Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
#pragma warning disable 612, 618
    {
        modelBuilder.HasAnnotation("ProductVersion", "7.0.10").HasAnnotation("Relational:MaxIdentifierLength", 128);

        global::Microsoft.EntityFrameworkCore.SqlServerModelBuilderExtensions. UseIdentityColumns(modelBuilder);

    modelBuilder.Entity("CynoTix.DatabaseEntity.BP102", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNo").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AcctType").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("CellPhoneNo").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Cycle").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DebtorIndex").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DebtorType").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("EmailAddress").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("EmailInd").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("FaxInd").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("FaxNumber").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("GroupDebtorType").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("HomeTelNo").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IdNo").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IndexDesc").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Initials").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Name").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("OwnerTenant").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddressLine1").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddressLine2").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddressLine3").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddressLine4").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddressLine5").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalCode").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondEmailAddress").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryEmailAddr").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr1").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr2").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr3").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr4").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr5").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalCode").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SmsInd").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StandAddress").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StatementViaPost").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StatementViaSecondaryEmail").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StatementViaSecondaryPost").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StreetAddress").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StreetNo").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ThirdEmailAddress").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TownDescription").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UnitNo").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("WorkTelNo").IsRequired(), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "BP102s");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.BP752", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BC_AlternDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BC_CreateDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BC_OrigDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BC_Tariff"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BC_Value"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("CaptureDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("CompanyRegistrationNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Cycle"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DeedDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DeedNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("EffectDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("EmailAddress"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("EmptyStandInd"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ExempSize"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ExempValue"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("GISLink"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IDNumber"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MainRollNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MarketValue"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MeterBook"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Owner"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("OwnerName"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("OwnerType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PhysicalAddr"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddr1"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddr2"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddr3"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddr4"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddr5"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PropCategory"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("RegisterDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("RegisterNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SGNumber"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SectTitleNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Size"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StandDescrip"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StandNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Status"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StreetNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SuppRollNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TariffCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Township"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UpLevelInd"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UpLevelSize"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UsageCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UsageDescrip"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ValCnt"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ValuationDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ValuationLink"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ValuationType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Ward"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ZoneCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ZoneDescrip"), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "BP752s");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.Bdp92001", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ActInactiveInd"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Address"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AdvanceAmount"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BeBasicElec"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BgBasicGas"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BillMonth"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BillingCycle"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BrRefuse"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BsBasicSewer"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BwBasicWater"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("CelNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("CollCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ConsolidatedBalance"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("CreditCategoryCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("CurrBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DeDeposit"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DebtorType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DeemIndigQual"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DsDepSundry"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ElElectricity"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("GaGas"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("GenComm"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("GroupDebtorType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("HoHousing"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("HomeAreaCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("HomeTelNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Idnumber"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("InInterest"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IndexCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IndigentExpireDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IndigentStatus"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("LastReceiptDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("LegalActionStatus"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("LoLoans"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MasterAcctNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MegaCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MlcCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Name"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("OwnerTenant"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PoAdd1"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PoAdd2"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PoAdd3"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PoAdd4"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PoCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PrevBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ReRental"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("RfRefuseAdd"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SeSewerage"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StUnitNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SuSundries"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SuburbDesc"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TeamCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UnitNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime?>(b.Property<global::System.DateTime?>("UpdatedDate"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("VaRates"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Vat"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("VbAddRates"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("VenusMunicipalId"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("WaWater"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Ward"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("_120DaysBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("_150DaysBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("_180DaysBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("_210DaysBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("_240DaysBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("_270DaysPlusBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("_30daysBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("_60daysBal"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("_90DaysBal"), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "Bdp92001s");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.BulkSms", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Boolean>(b.Property<global::System.Boolean>("IsSent"), "bit");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MobileNumber").IsRequired(), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "BulkSms");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.CustomerAppointments", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNumber").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime>(b.Property<global::System.DateTime>("AppointmentDate"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime>(b.Property<global::System.DateTime>("AppointmentTime"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Cellphone").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Email").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("NameSurname").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StreetAddress").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Suburb").IsRequired(), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "CustomerAppointments");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.CustomerDetails", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNo").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime>(b.Property<global::System.DateTime>("CreatedAt"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DOB"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Email"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("FirstName"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IDNumber"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Boolean>(b.Property<global::System.Boolean>("IsTermsCondApproved"), "bit");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Boolean>(b.Property<global::System.Boolean>("IsVerified"), "bit");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("LastName"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("OTP").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PhoneNumber"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ProfilePic"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Title"), "int");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime?>(b.Property<global::System.DateTime?>("UpdatedAt"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UserName"), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "CustomerDetail");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.CustomerInfo", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("CellPhoneNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Cycle"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("DebtorType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("EmailAddress"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("GroundValuation"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("GroupDebtorType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("HomeTelNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IdNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ImprovementValuation"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("LivingUnits"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Name"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("OwnerOrTenantInd"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddressLine1"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddressLine2"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalAddressLine3"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("PostalCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondEmailAddress"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryEmailAddress"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr1"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr2"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr3"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr4"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalAddr5"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SecondaryPostalCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StUnitNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StandDescription"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StreetAddress"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ThirdEmailAddress"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TownDescription"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UnitNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UnitSize"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UnitType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("WorkTelNo"), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "CustomerInfo");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.CustomerLog", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNo").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BillMonth").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32?>(b.Property<global::System.Int32?>("DownloadCount"), "int");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime>(b.Property<global::System.DateTime>("UpdateDate"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32?>(b.Property<global::System.Int32?>("ViewCount"), "int");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "CustomerLogs");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.CustomersEasyPay", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNo"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int64?>(b.Property<global::System.Int64?>("EasypayNo"), "bigint");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "CustomersEasyPays");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.EmailTinyURL", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNumber").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Email").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime>(b.Property<global::System.DateTime>("InsertedDate"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Tiny").IsRequired(), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "EmailTinyURLs");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.Extrtran999", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNumber"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BillMonth"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Cycle"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("EndReading"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("GroundExemption"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("GroundValuation"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ImproveExemption"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ImproveValuation"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ServiceBase"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ServiceCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("StartReading"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TransactionAmount"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TransactionDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TransactionReference"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TransactionTariffCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TransactionType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UnitNumber"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Units"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime?>(b.Property<global::System.DateTime?>("UpdatedDate"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("VatAmount"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Yyyymm"), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "Extrtran999s");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.IndigentRegisterRequest", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("RowId").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("RowId"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNumber").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Address").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Email").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("FirstName").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IDNumber").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Boolean?>(b.Property<global::System.Boolean?>("IsSMSSent"), "bit");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MiddleName").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Phone").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32?>(b.Property<global::System.Int32?>("Status"), "int");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("SurName").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Title").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime?>(b.Property<global::System.DateTime?>("createdOn"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32?>(b.Property<global::System.Int32?>("municipalityId"), "int");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime?>(b.Property<global::System.DateTime?>("updatedOn"), "datetime2");

	b.HasKey("RowId");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "IndigentRegisterRequests");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.Issues", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNumber").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime>(b.Property<global::System.DateTime>("Date"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Description").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Details").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ImagePath").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("IssuesType").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Boolean>(b.Property<global::System.Boolean>("Status"), "bit");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "Issues");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.MeterReadingRecord", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNumber"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BillMonth"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MeterFactor"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MeterReading"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MeterReference"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("MeterType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ReadFactor"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ReadingDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ReadingTime"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ReadingType"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("RemarkCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("ServiceCode"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Status"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TransactionDate"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("UnitNumber"), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime?>(b.Property<global::System.DateTime?>("UpdatedDate"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("YYYYMM"), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "MeterReadingRecord");
});

modelBuilder.Entity("CynoTix.DatabaseEntity.TinyLinks", b =>
{
	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.Int32>(b.Property<global::System.Int32>("Id").ValueGeneratedOnAdd(), "int");

	global::Microsoft.EntityFrameworkCore.SqlServerPropertyBuilderExtensions. UseIdentityColumn<global::System.Int32>(b.Property<global::System.Int32>("Id"));

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("AccountNumber").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("BillMonth").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("CurrentDeposit").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.DateTime>(b.Property<global::System.DateTime>("InsertedDate"), "datetime2");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("Tiny").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("TinyCode").IsRequired(), "nvarchar(max)");

	global::Microsoft.EntityFrameworkCore.RelationalPropertyBuilderExtensions. HasColumnType<global::System.String>(b.Property<global::System.String>("URL").IsRequired(), "nvarchar(max)");

	b.HasKey("Id");

	global::Microsoft.EntityFrameworkCore.RelationalEntityTypeBuilderExtensions. ToTable(b, "TinyLinkss");
});
    }
#pragma warning restore 612, 618
}

using Microsoft.EntityFrameworkCore.Migrations;
using CynoTix.DatabaseEntity.DatabaseContext;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace CynoTix.Migrations
{
    [DbContext(typeof(ApplicationDbContext))]
    [Migration("20250321070854_add_new_table_indigent_registration")]
    public partial class add_new_table_indigent_registration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "IndigentRegistrations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    FirstName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LastName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AnswerDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IdentityNumber = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccountNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Comments = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccountHolderId = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LatestMunicipalAccount = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProofOfIncome = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Affidavit = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StatementOfIncome = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Title = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FirstNameA = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MiddleNameA = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SurNameA = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DOB = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Gender = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MaritalStatus = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ResidentialAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PostalAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Cellphone = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EmailAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NumberOfPeople = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccountNoB = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TownName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    WardNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NoOfRooms = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StandNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NoOfStructures = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OwnerTenant = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RentPart = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TypeOfDwelling = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Electricity = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MonthlyElectricalSpend = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ElectricityUse = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Water = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TypeWaterAccess = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Sanitation = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SanitationType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IDNo1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Person1Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Person1Employed = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Person2Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Person2Employed = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Person2Income = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AccountHolderIdDocument = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MuncipalAccountDocument = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProofOfIncomeDocument = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AffidavitDocument = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    StatementOfIncomeDocument = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AttachedFile = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Declaration = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Signature = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_IndigentRegistrations", x => x.Id);
                });
        }
    }
}

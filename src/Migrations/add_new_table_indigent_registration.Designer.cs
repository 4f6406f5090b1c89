using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using CynoTix.DatabaseEntity.DatabaseContext;

#nullable disable

namespace CynoTix.Migrations
{
    public partial class add_new_table_indigent_registration : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "IndigentRegistrations");
        }
    }
}

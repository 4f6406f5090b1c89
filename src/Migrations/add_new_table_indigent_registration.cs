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
    }
}

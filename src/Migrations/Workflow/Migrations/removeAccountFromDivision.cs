/*
 * Drops the AccountId column from the Divisions table when applied, and re-adds it as a nullable
 * int when rolled back, as an Entity Framework Core migration for WorkflowContext.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20230719104406_removeAccountFromDivision")]
    public class removeAccountFromDivision : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Any values stored in this column are discarded.
            migrationBuilder.DropColumn(name: "AccountId", table: "Divisions");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Nullable so existing rows can take the column; rolling back restores only an empty
            // column, not the dropped values.
            migrationBuilder.AddColumn<int>(name: "AccountId", table: "Divisions", nullable: true);
        }
    }

}

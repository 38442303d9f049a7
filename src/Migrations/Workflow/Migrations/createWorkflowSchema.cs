/*
 * Creates the workflow tables with one raw SQL batch when this migration is applied.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    /// <summary>
    /// Binds the migration to WorkflowContext; its id orders it before migrations with later ids.
    /// </summary>
    [DbContext(typeof(WorkflowContext))]
    [Migration("20230101000000_createWorkflowSchema")]
    public class createWorkflowSchema : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Column names match the entity properties, so EF Core maps them by convention. Post
            // and OverTimeRequestSource have no DbSet, so their tables carry the class names.
            // RequestStatus holds the enum's integer value, and Divisions has no entity in the
            // context.
            migrationBuilder.Sql("""
CREATE TABLE "Divisions" ("Id" serial PRIMARY KEY, "AccountId" int);
CREATE TABLE "Post" ("Id" serial PRIMARY KEY, "Level" int NOT NULL);
CREATE TABLE "StaffUsers" ("Id" serial PRIMARY KEY, "UserName" text, "UnitId" int, "PositionId" int,
    "PostLevelId" int REFERENCES "Post");
CREATE TABLE "OverTimeRequests" ("OverTimeRequestId" serial PRIMARY KEY, "StatusId" int NOT NULL, "MSalary" numeric,
    "CalculationFactor" numeric, "RequestDate" date NOT NULL, "EmpUnitId" int, "EmpPositionId" int);
CREATE TABLE "OverTimeRequestPosts" ("Id" serial PRIMARY KEY, "OverTimeRequestId" int NOT NULL REFERENCES "OverTimeRequests",
    "PostId" int NOT NULL REFERENCES "Post", "RequestStatus" int NOT NULL);
CREATE TABLE "OverTimeRequestSource" ("Id" serial PRIMARY KEY, "OverTimeRequestId" int NOT NULL REFERENCES "OverTimeRequests",
    "SourceName" text);
""");
        }
    }
}

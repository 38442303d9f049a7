/*
 * Integration tests run against a PostgreSQL database that is rebuilt for each test. The database
 * is seeded with one staff user, one shared post and three requests, and the tests check the
 * service's paged lists, their filters and the filled grid fields. A final test moves the schema
 * back to the first migration.
 */
using BLL.Workflow.AppServices.AdministrativeRequests;
using DAL.Workflow;
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Models.Workflow.AdministrativeRequests;
using SharedKernel.Global.Enums;
using Xunit;

public class WorkflowTests
{
    private readonly WorkflowContext db = new(new DbContextOptionsBuilder<WorkflowContext>().UseNpgsql(
        Environment.GetEnvironmentVariable("WORKFLOW_TEST_DB") ?? "Host=localhost;Username=postgres;Password=postgres;Database=workflow_test").Options);
    private readonly Post post = new() { Level = 2 };
    private readonly OverTimeRequestAppService service;

    public WorkflowTests()
    {
        // xUnit creates a new instance for each test, so every test starts from a freshly
        // migrated, empty database.
        db.Database.EnsureDeleted();
        db.Database.Migrate();
        db.StaffUsers.Add(new StaffUser { UserName = "ali", UnitId = 10, PostLevel = post });
        // The seed holds three requests. The first has status 1, month 1, a Pendding post row and
        // two sources. The second has status 2, month 2, a Success post row and one source. The
        // third has status 1, month 3 and no sources, and its post row points to a separate post
        // of the same level.
        db.AddRange(Request(1, 1, post, RequestStatusEnum.Pendding, "مكافأة", "عمل اضافي"),
            Request(2, 2, post, RequestStatusEnum.Success, "بدل نقل"), Request(1, 3, new Post { Level = 2 }, RequestStatusEnum.Pendding));
        db.SaveChanges();
        // SaveChanges has assigned the post ids, so post.Id is valid in the tests.
        service = new OverTimeRequestAppService(new OverTimeRequestRepository(db, "ali"), db, "ali");
    }

    private static OverTimeRequest Request(int status, int month, Post post, RequestStatusEnum postStatus, params string[] sources) => new()
    {
        StatusId = status, MSalary = 100, CalculationFactor = 1.5m, RequestDate = new(2026, month, 10), EmpUnitId = 10,
        Posts = { new() { Post = post, RequestStatus = postStatus } },
        Sources = sources.Select(s => new OverTimeRequestSource { SourceName = s }).ToList()
    };

    [Fact]
    public async Task PagingAllGivesTotalSourceAndUserNameWithinTheDates()
    {
        // Only the first request has status 1 inside the date range, because the third falls in
        // month 3.
        var row = Assert.Single((await service.GetPagingAllOverTimeRequests(
            new() { RequestStatus = 1, FromDate = new(2026, 1, 1), ToDate = new(2026, 2, 28) })).results);
        // A TotalValue of 150 matches MSalary 100 times CalculationFactor 1.5, and the expected
        // Source is the later of the two source names.
        Assert.Equal((150m, "عمل اضافي", "ali"), (row.TotalValue, row.Source, row.UserName));
    }

    [Fact]
    public async Task GivenUnitNoUserNameOpenEndedDatesFirstOrNoSource()
    {
        Assert.Null(Assert.Single((await service.GetPagingAllOverTimeRequests(new() { EmpUnitId = 10, RequestStatus = 2 })).results).UserName);
        // With only FromDate set, the second and third requests match; the third has no sources,
        // so its Source is null.
        var rows = (await service.GetPagingAllOverTimeRequests(new() { FromDate = new(2026, 2, 1) })).results;
        Assert.Equal(new[] { "بدل نقل", null }, rows.Select(r => r.Source));
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 1)]
    public async Task MusanedAndRaeesListRequestsOfThePostAtTheUserLevel(bool musaned, int requestId)
    {
        // Both lists use the shared post, so the third request, whose post row points to another
        // post, is never expected.
        var result = musaned ? await service.GetMusanedRequestsByPostId(post.Id, new()) : await service.GetRaeesRequestsByPostId(post.Id, new());
        Assert.Equal(requestId, Assert.Single(result.results).OverTimeRequestId);
    }

    [Fact]
    public void MigrationRemovesAccountIdAndRevertingRestoresIt()
    {
        int AccountIdColumns() => db.Database.SqlQuery<int>(
            $"SELECT count(*)::int AS \"Value\" FROM information_schema.columns WHERE column_name = {"AccountId"}").Single();
        Assert.Equal(0, AccountIdColumns());
        // Migrating to a named migration reverts the later ones, so the expected column count goes
        // from 0 to 1.
        db.Database.Migrate("createWorkflowSchema");
        Assert.Equal(1, AccountIdColumns());
    }
}

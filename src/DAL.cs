/*
 * Holds the EF Core context, the paging types and the overtime request repository. Each repository
 * query builds an IQueryable of requests, filtered by search fields or by post row conditions. It
 * then hands that query to Page, which orders it, cuts out one page and projects it to the grid
 * DTO through a single static AutoMapper configuration.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow._IRepositories.AdministrativeRequests;
using DALTATO.ExtensionMethods.Paging;
using Microsoft.EntityFrameworkCore;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;
using SharedKernel.Global.Enums;

namespace DALTATO.ExtensionMethods.Paging
{
    public class PagingParam
    {
        /// <summary>
        /// Pages count from 1: Page skips (PageNumber - 1) * PageSize rows, so page 3 of size 10
        /// starts after row 20.
        /// </summary>
        public int PageNumber { get; set; } = 1;
        public int PageSize { get; set; } = 10;
    }

    public class PagingResult<T>
    {
        public List<T> results { get; set; }
    }
}

namespace DAL.BasicData._IRepositories
{
}

namespace DAL.Workflow.ApplicationContext
{
    public class WorkflowContext(DbContextOptions<WorkflowContext> options) : DbContext(options)
    {
        public DbSet<OverTimeRequest> OverTimeRequests { get; set; }
        public DbSet<OverTimeRequestPost> OverTimeRequestPosts { get; set; }
        public DbSet<StaffUser> StaffUsers { get; set; }
    }
}

namespace DAL.Workflow._IRepositories.AdministrativeRequests
{
    public interface IOverTimeRequestRepository
    {
        Task<PagingResult<OverTimeRequestGridDto>> GetPagingOverTimeRequestElements(RequestSearchDto search);
        Task<PagingResult<T>> GetAllByDto<T>(OverTimeRequestGridDto dto, PagingParam pagingParam);
        IEnumerable<T> FilterRequestDates<T>(List<RequestSearchDto> searches, List<T> rows) where T : OverTimeRequestGridDto;
        int? GetPositionIdFromContextUser();
        int? GetUnitsIdFromContextUser();
        string GetUserNameByReqSts(int requestId, int statusId, byte mode, List<int?> unitsId, List<int?> positions);
    }
}

namespace DAL.Workflow
{
    public class OverTimeRequestRepository(WorkflowContext db, string userName) : IOverTimeRequestRepository
    {
        /// <summary>
        /// All instances share this map. It fills members by matching name, so TotalValue, Source
        /// and UserName, which have no match on OverTimeRequest, stay at their defaults.
        /// </summary>
        private static readonly MapperConfiguration map = new(c => c.CreateMap<OverTimeRequest, OverTimeRequestGridDto>());

        /// <summary>
        /// A null search field adds no condition, and set fields are combined with AND. The search
        /// object also supplies the page number and size.
        /// </summary>
        public Task<PagingResult<OverTimeRequestGridDto>> GetPagingOverTimeRequestElements(RequestSearchDto search) =>
            Page<OverTimeRequestGridDto>(db.OverTimeRequests.Where(r =>
                (search.EmpUnitId == null || r.EmpUnitId == search.EmpUnitId) &&
                (search.EmpPositionId == null || r.EmpPositionId == search.EmpPositionId) &&
                (search.RequestStatus == null || r.StatusId == search.RequestStatus)), search);

        // Every filter applies to the same post row.
        public Task<PagingResult<T>> GetAllByDto<T>(OverTimeRequestGridDto dto, PagingParam pagingParam)
        {
            // With an empty filter list, any request that has at least one post row matches. The
            // subquery is translated into SQL with the rest of the query.
            IQueryable<OverTimeRequestPost> posts = db.OverTimeRequestPosts;
            foreach (var filter in dto.OverTimeRequestPosts)
                posts = posts.Where(filter);
            return Page<T>(db.OverTimeRequests.Where(r => posts.Any(p => p.OverTimeRequestId == r.OverTimeRequestId)), pagingParam);
        }

        /// <summary>
        /// Rows and searches are paired by position, so searches must hold at least as many entries
        /// as rows. A null FromDate or ToDate leaves that end open, and both bounds are inclusive.
        /// </summary>
        public IEnumerable<T> FilterRequestDates<T>(List<RequestSearchDto> searches, List<T> rows) where T : OverTimeRequestGridDto =>
            rows.Where((r, i) => (searches[i].FromDate == null || r.RequestDate >= searches[i].FromDate) &&
                (searches[i].ToDate == null || r.RequestDate <= searches[i].ToDate));

        /// <summary>
        /// The user is looked up on first use and cached. When no user matches, the null result is
        /// not kept, so every later access queries again.
        /// </summary>
        private StaffUser contextUser => field ??= db.StaffUsers.FirstOrDefault(u => u.UserName == userName);

        public int? GetPositionIdFromContextUser() => contextUser?.PositionId;

        public int? GetUnitsIdFromContextUser() => contextUser?.UnitId;

        public string GetUserNameByReqSts(int requestId, int statusId, byte mode, List<int?> unitsId, List<int?> positions)
        {
            // Mode 1 looks for a Pendding post row; any other mode looks for Success.
            var status = mode == 1 ? RequestStatusEnum.Pendding : RequestStatusEnum.Success;
            // Returns the first user whose post level is the post of such a row on this request,
            // limited to the given units and positions; a null list sets no limit, and the result
            // is null when nothing matches.
            return db.StaffUsers.Where(u => (unitsId == null || unitsId.Contains(u.UnitId)) &&
                    (positions == null || positions.Contains(u.PositionId)) &&
                    db.OverTimeRequestPosts.Any(p => p.OverTimeRequestId == requestId && p.PostId == u.PostLevelId && p.RequestStatus == status))
                .Select(u => u.UserName).FirstOrDefault();
        }

        /// <summary>
        /// Ordering by id keeps page contents stable between calls, and ProjectTo runs the mapping
        /// inside the SQL query.
        /// </summary>
        private async Task<PagingResult<T>> Page<T>(IQueryable<OverTimeRequest> requests, PagingParam page) => new PagingResult<T>
        {
            results = await requests.OrderBy(r => r.OverTimeRequestId).Skip((page.PageNumber - 1) * page.PageSize)
                .Take(page.PageSize).ProjectTo<T>(map).ToListAsync()
        };
    }
}

/*
 * Defines the overtime request entities, their post rows and sources, staff users with their post
 * level, and the grid and search DTOs. Repository queries project the entities into the grid DTO,
 * and the search DTO carries both filters and paging.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using System.Text.Json.Serialization;
using SharedKernel.Global.Enums;

namespace Models.Workflow.AdministrativeRequests
{
    public class OverTimeRequest
    {
        public int OverTimeRequestId { get; set; }
        public int StatusId { get; set; }
        public decimal? MSalary { get; set; }
        public decimal? CalculationFactor { get; set; }
        /// <summary>
        /// Stored as a date column, so any time of day is dropped on save.
        /// </summary>
        [Column(TypeName = "date")]
        public DateTime RequestDate { get; set; }
        public int? EmpUnitId { get; set; }
        public int? EmpPositionId { get; set; }
        /// <summary>
        /// These start empty, so a new request can add posts and sources with collection
        /// initialisers, and one SaveChanges stores them with the request.
        /// </summary>
        public List<OverTimeRequestPost> Posts { get; set; } = new();
        public List<OverTimeRequestSource> Sources { get; set; } = new();
    }

    public class OverTimeRequestPost
    {
        public int Id { get; set; }
        public int OverTimeRequestId { get; set; }
        public int PostId { get; set; }
        public Post Post { get; set; }
        /// <summary>
        /// Stored as the enum's integer value, so Pendding is 0 and Success is 1.
        /// </summary>
        public RequestStatusEnum RequestStatus { get; set; }
    }

    public class OverTimeRequestSource
    {
        public int Id { get; set; }
        public int OverTimeRequestId { get; set; }
        public string SourceName { get; set; }
    }

    public class Post
    {
        public int Id { get; set; }
        public int Level { get; set; }
    }

    public class StaffUser
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public int? UnitId { get; set; }
        public int? PositionId { get; set; }
        /// <summary>
        /// The repository compares this with OverTimeRequestPost.PostId when it picks a user name
        /// for a request.
        /// </summary>
        public int? PostLevelId { get; set; }
        public Post PostLevel { get; set; }
    }
}

namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class OverTimeRequestGridDto
    {
        public int OverTimeRequestId { get; set; }
        public int StatusId { get; set; }
        public decimal? MSalary { get; set; }
        public decimal? CalculationFactor { get; set; }
        public decimal TotalValue { get; set; }
        public DateTime RequestDate { get; set; }
        public List<OverTimeRequestSource> Sources { get; set; }
        public string Source { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Kept out of JSON. GetAllByDto applies each expression to the same post row query, so
        /// they combine with AND.
        /// </summary>
        [JsonIgnore]
        public List<Expression<Func<OverTimeRequestPost, bool>>> OverTimeRequestPosts { get; } = new();
    }

    /// <summary>
    /// Inheriting the paging fields lets one object serve as both filter and page. RequestStatus is
    /// compared with OverTimeRequest.StatusId.
    /// </summary>
    public class RequestSearchDto : DALTATO.ExtensionMethods.Paging.PagingParam
    {
        public int? EmpUnitId { get; set; }
        public int? EmpPositionId { get; set; }
        public int? RequestStatus { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }
}

/*
 * Returns one page of overtime request grid rows from the repository and then enriches each row in
 * memory. When the search names no unit, the context user's unit and position fill the gaps, and
 * the request status picks a user-name lookup mode. A date range, if given, narrows the page's
 * rows. Each remaining row then gets its total value, source and, when a mode is set, user name.
 */
using AutoMapper;
using DAL.BasicData._IRepositories;
using DAL.Workflow;
using DAL.Workflow._IRepositories;
using DAL.Workflow._IRepositories.AdministrativeRequests;
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using DALTATO.ExtensionMethods.Paging;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    public partial class OverTimeRequestAppService : WFCommonRequestFunctions, IOverTimeRequestAppService, ILogData, ISendMailData
    {
        public async Task<PagingResult<OverTimeRequestGridDto>> GetPagingAllOverTimeRequests(RequestSearchDto search)
        {
            // A null search becomes an empty one, so every criterion starts unset and the
            // context-user defaults below apply.
            if (search == null)
                search = new RequestSearchDto();

            var result = await _IOverTimeRequestRepository.GetPagingOverTimeRequestElements(search);

            if (result != null)
            {
                // Lookup mode passed to GetUserNameByReqSts: 0 skips the lookup, 1 is chosen for
                // status 1 or 3 and 2 for status 2 or 4, but only when no unit was given.
                byte displayUserName = 0;
                if (search.EmpUnitId == null || search.RequestStatus == null)
                {
                    if (search.EmpUnitId == null)
                    {
                        if (search.RequestStatus == 1 || search.RequestStatus == 3)
                            displayUserName = 1;
                        else if (search.RequestStatus == 2 || search.RequestStatus == 4)
                            displayUserName = 2;

                        if (search.EmpPositionId == null)
                            search.EmpPositionId = _IOverTimeRequestRepository.GetPositionIdFromContextUser();
                    }

                    // Filled after the status check, so the mode above still reflects whether the
                    // caller supplied a unit.
                    if (search.EmpUnitId == null)
                        search.EmpUnitId = _IOverTimeRequestRepository.GetUnitsIdFromContextUser();
                }

                List<int?> positions = null;
                List<int?> unitsId = null;
                // The one-item lists carry the unit and position, often the context user's, into
                // every per-row name lookup.
                if (displayUserName > 0)
                {
                    if (search.EmpUnitId != null)
                        unitsId = new List<int?> { search.EmpUnitId };

                    if (search.EmpPositionId != null)
                        positions = new List<int?> { search.EmpPositionId };
                }

                if (search.FromDate != null || search.ToDate != null)
                {
                    // Builds one copy of the same date range per row for the repository's date
                    // filter, which replaces the page's rows.
                    var rqstsSearch = result.results.Select(q => new RequestSearchDto
                    {
                        FromDate = search.FromDate,
                        ToDate = search.ToDate
                    }).ToList();

                    var filterResult = _IOverTimeRequestRepository.FilterRequestDates<OverTimeRequestGridDto>(rqstsSearch, result.results.ToList());

                    result.results = filterResult.ToList();
                }

                result.results.ForEach(q =>
                {
                    // Example: MSalary 1000 and CalculationFactor 1.5 give TotalValue 1500.
                    q.TotalValue = (decimal)(q.MSalary * q.CalculationFactor);

                    // Prefers the first source whose trimmed, lower-cased name contains either
                    // fixed phrase; otherwise takes the first source, and leaves Source unchanged
                    // when there are none.
                    if (q.Sources.Where(s => s.SourceName.Trim().ToLower().Contains("عمل إضافي") ||
                             s.SourceName.Trim().ToLower().Contains("عمل اضافي"))
                             .FirstOrDefault() != null)
                        q.Source = q.Sources.Where(s => s.SourceName.Trim().ToLower().Contains("عمل إضافي") ||
                             s.SourceName.Trim().ToLower().Contains("عمل اضافي"))
                             .FirstOrDefault().SourceName;
                    else if (q.Sources.Count() > 0)
                        q.Source = q.Sources.FirstOrDefault().SourceName;

                    // Runs one repository call per row, using that row's request id and status.
                    if (displayUserName > 0)
                    {
                        q.UserName = _IOverTimeRequestRepository.GetUserNameByReqSts(q.OverTimeRequestId,
                             q.StatusId, displayUserName, unitsId, positions);
                    }
                });
            }

            // A null repository result is returned as null.
            return result;
        }
    }
}

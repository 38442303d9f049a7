/*
 * Returns paged overtime request grid rows for one post, filtered by request status and by the
 * post level of the current staff user. Each method builds an OverTimeRequestGridDto whose
 * OverTimeRequestPosts collection initializer adds two predicates, then passes it with the paging
 * parameters to the repository's GetAllByDto; the two methods differ only in the status they
 * match.
 */
using System.Threading.Tasks;
using AutoMapper;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow._IRepositories.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;
using DALTATO.ExtensionMethods.Paging;
using SharedKernel.Global;
using SharedKernel.Global.Enums;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    public partial class OverTimeRequestAppService : WFCommonRequestFunctions, BLL.Workflow._IAppServices.AdministrativeRequests.IOverTimeRequestAppService, BLL.Workflow._IAppServices.ILogData, BLL.Workflow._IAppServices.ISendMailData
    {
        /// <summary>
        /// Matches post rows at the staff user's post level whose status is Success, for the given
        /// postId.
        /// </summary>
        public async Task<PagingResult<OverTimeRequestGridDto>> GetMusanedRequestsByPostId(int postId, PagingParam pagingParam)
        {
             return await _IOverTimeRequestRepository.GetAllByDto<OverTimeRequestGridDto>(new OverTimeRequestGridDto()
             {
                OverTimeRequestPosts=
                {
                    x=>x.Post.Level == common.StaffUser.PostLevel.YesIf().Level && x.RequestStatus==RequestStatusEnum.Success,
                    x=>x.PostId==postId,
                }
             
             }, pagingParam);
            
        }
        /// <summary>
        /// Same query as GetMusanedRequestsByPostId, but it matches the Pendding status instead of
        /// Success.
        /// </summary>
        public async Task<PagingResult<OverTimeRequestGridDto>> GetRaeesRequestsByPostId(int postId, PagingParam pagingParam)
        {
             return await _IOverTimeRequestRepository.GetAllByDto<OverTimeRequestGridDto>(new OverTimeRequestGridDto()
             {
                OverTimeRequestPosts=
                {
                    x=>x.Post.Level == common.StaffUser.PostLevel.YesIf().Level && x.RequestStatus==RequestStatusEnum.Pendding,
                       x=>x.PostId==postId,
                }
             }, pagingParam);
            
        }
    }
}

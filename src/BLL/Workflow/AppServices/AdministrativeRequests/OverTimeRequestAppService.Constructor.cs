/*
 * Builds the overtime request service: the context and user name go to the base class, which loads
 * that user, and the repository is kept in a field.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow._IRepositories.AdministrativeRequests;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    public partial class OverTimeRequestAppService(IOverTimeRequestRepository overTimeRequestRepository, WorkflowContext db, string userName)
        : WFCommonRequestFunctions(db, userName)
    {
        private readonly IOverTimeRequestRepository _IOverTimeRequestRepository = overTimeRequestRepository;
    }
}

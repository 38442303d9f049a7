/*
 * Declares empty marker interfaces and a base class that loads the acting staff user, with its
 * post level, once per instance.
 */
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Models.Workflow.AdministrativeRequests;

namespace BLL.Workflow._IAppServices
{
    public interface ILogData { }

    public interface ISendMailData { }
}

namespace BLL.Workflow._IAppServices.AdministrativeRequests
{
    public interface IOverTimeRequestAppService { }
}

namespace BLL.Workflow.AppServices
{
    public record CommonData(StaffUser StaffUser);

    public class WFCommonRequestFunctions(WorkflowContext db, string userName)
    {
        /// <summary>
        /// The query runs in the constructor; with no matching user name, StaffUser in common is
        /// null.
        /// </summary>
        protected readonly CommonData common = new(db.StaffUsers.Include(u => u.PostLevel).FirstOrDefault(u => u.UserName == userName));
    }
}

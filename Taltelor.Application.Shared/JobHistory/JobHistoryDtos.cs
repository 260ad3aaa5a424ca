/*
 * Data shared by the portal and its API: JobHistory.
 */
namespace Taltelor.Application.Shared.JobHistory
{
    public class AddJobPreRequisiteResponse
    {
    }

    public class CreateOrEditJobHistoryDto
    {
    }

    public class JobHistoryDto
    {
    }
}

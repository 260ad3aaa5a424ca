/*
 * Requests and replies of the UpdateApplicant call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Applicants.Commands.UpdateApplicant
{
    public class UpdateApplicantCommand
    {
    }
}

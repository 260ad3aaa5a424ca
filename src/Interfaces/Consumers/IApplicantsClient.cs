/*
 * Applicant records, where each call takes the command or query object from its feature folder
 * rather than loose fields. The calls cover activation, single and list reads, reference lookups,
 * create, update, delete by string id, a FluentValidation call, a PDF export and pre-requisite
 * data. All members return a task of HttpResponseWrapper<object>.
 */
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Commands.CreateApplicant;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Commands.UpdateApplicant;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.ActivateApplicant;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.ExportApplicants;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.GetApplicantForEdit;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.GetApplicants;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.GetApplicantsReferences;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.PreRequisite;
using Taltelor.EnterpriseBlazor.Models;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    public interface IApplicantsClient
    {
        Task<HttpResponseWrapper<object>> ActivateApplicant(GetActivateApplicant request);
        Task<HttpResponseWrapper<object>> GetApplicant(GetApplicantForEditQuery request);
        Task<HttpResponseWrapper<object>> GetApplicantReferences(GetApplicantReferencesQuery request);
        Task<HttpResponseWrapper<object>> GetApplicants(GetApplicantsQuery request);
        Task<HttpResponseWrapper<object>> CreateApplicant(CreateApplicantCommand request);
        Task<HttpResponseWrapper<object>> UpdateApplicant(UpdateApplicantCommand request);
        Task<HttpResponseWrapper<object>> DeleteApplicant(string id);
        /// <summary>
        /// Takes the same CreateApplicantCommand as CreateApplicant, so one built command can be
        /// passed to both.
        /// </summary>
        Task<HttpResponseWrapper<object>> FluentValidation(CreateApplicantCommand request);

        /// <summary>
        /// The NoAuth members repeat the read, create, update and delete calls with the same
        /// request types, so a caller picks between the two sets by method name alone.
        /// </summary>
        Task<HttpResponseWrapper<object>> GetApplicantNoAuth(GetApplicantForEditQuery request);
        Task<HttpResponseWrapper<object>> GetApplicantsNoAuth(GetApplicantsQuery request);
        Task<HttpResponseWrapper<object>> CreateApplicantNoAuth(CreateApplicantCommand request);
        Task<HttpResponseWrapper<object>> UpdateApplicantNoAuth(UpdateApplicantCommand request);
        Task<HttpResponseWrapper<object>> DeleteApplicantNoAuth(string id);
        Task<HttpResponseWrapper<object>> ExportAsPdf(ExportApplicantsQuery request);
        Task<HttpResponseWrapper<object>> GetPreRequisites(GetApplicantPreRequisitesQuery request);
        /// <summary>
        /// Shares GetApplicantForEditQuery with GetApplicant and GetApplicantNoAuth.
        /// </summary>
        Task<HttpResponseWrapper<object>> GetProfileDetailWithId(GetApplicantForEditQuery request);
    }
}

/*
 * Requests and replies of the CreateApplicant call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Applicants.Commands.CreateApplicant
{
    /// <summary>
    /// The request carries an applicant's identity and body measurements. DateOfBirth is nullable,
    /// so it can be left unset. The reply holds only a message to show on success.
    /// </summary>
    public class CreateApplicantCommand
    {
        public int Ssn { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public decimal Height { get; set; }

        public decimal Weight { get; set; }

        public decimal Bmi { get; set; }
    }

    public class CreateApplicantResponse
    {
        public string SuccessMessage { get; set; }
    }
}

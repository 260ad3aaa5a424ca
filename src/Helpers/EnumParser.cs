/*
 * Turns the status values the API sends into the colour and the text the pages show for them.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Enums;

namespace Taltelor.EnterpriseBlazor.Helpers
{
    public static class EnumParser
    {
        public static Color GetCompanyStatusColor(int status) => (CompanyStatus)status switch
        {
            CompanyStatus.Awaiting => Color.Warning,
            CompanyStatus.Pending => Color.Default,
            CompanyStatus.Rejected => Color.Error,
            CompanyStatus.Approved => Color.Success,
            CompanyStatus.InProgress => Color.Info,
            CompanyStatus.Certified => Color.Primary,
            CompanyStatus.Confirmed => Color.Secondary,
            _ => Color.Dark,
        };

        /// <summary>
        /// The status's Display name ("In Progress"), or "Unknown" for a value that names none.
        /// </summary>
        public static string GetCompanyStatusString(int status) =>
            typeof(CompanyStatus).GetField(((CompanyStatus)status).ToString())?.GetCustomAttribute<DisplayAttribute>()?.Name ?? "Unknown";

        public static Color GetJobStatusColor(string status) => status == "Completed" ? Color.Success : Color.Warning;

        public static Color GetAttachmentVerifyColor(bool isVerified) => isVerified ? Color.Success : Color.Default;
    }
}

/*
 * Data shared by the portal and its API: Certificate.
 */
using Taltelor.Application.Shared.Company;

namespace Taltelor.Application.Shared.Certificate
{
    /// <summary>
    /// Carries the company twice: as a nested CompanyDto and as a plain CompanyName string, so
    /// either can be read without the other.
    /// </summary>
    public class CertificateDto
    {
        public CompanyDto CompanyDto { get; set; }

        public string CompanyName { get; set; }

        public DateTime? CreatedDate { get; set; }

        public string DocumentId { get; set; }

        public string DocumentType { get; set; }

        public DateTime? ExpiryDate { get; set; }

        public string FileName { get; set; }

        public string FileUri { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Nullable, so it has three states: true, false, or null when no value was set.
        /// </summary>
        public bool? IsExpired { get; set; }

        public DateTime? IssueDate { get; set; }

        public int Status { get; set; }

        public string UId { get; set; }
    }

    /// <summary>
    /// Points at the company by the int CompanyId instead of nesting a CompanyDto. Id defaults to 0
    /// when it is not set.
    /// </summary>
    public class CreateOrEditCertificateDto
    {
        public int CompanyId { get; set; }

        public string DocumentId { get; set; }

        public DateTime? ExpiryDate { get; set; }

        public int Id { get; set; }

        public DateTime? IssueDate { get; set; }

        public string UId { get; set; }
    }

    public class VerifyCertificateResponse
    {
        public string CompanyName { get; set; }

        public string ServiceCategory { get; set; }

        public string Validity { get; set; }
    }

    /// <summary>
    /// Holds a certificate and a company side by side. The CertificateDto also has its own
    /// CompanyDto property, which is separate from this one.
    /// </summary>
    public class ViewCertificateResponse
    {
        public CertificateDto CertificateDto { get; set; }

        public CompanyDto CompanyDto { get; set; }
    }
}

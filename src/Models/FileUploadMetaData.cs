/*
 * A file picked for upload: its name, its size as text and its content ready for a multipart form.
 */
using System.Net.Http;

namespace Taltelor.EnterpriseBlazor.Models
{
    public class FileUploadMetaData
    {
        public string Name { get; set; }

        public string Size { get; set; }

        public StreamContent StreamContent { get; set; }
    }
}

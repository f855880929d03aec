/*
 * Base of the SailPlay clients: it holds the API address, token and store department id, sends
 * each call as a form-encoded POST through WebClient and deserializes the JSON reply into the type
 * the caller asks for.
 */
namespace Clients.SailPlay
{
    using System.Collections.Specialized;
    using System.Net;
    using System.Text;

    using Newtonsoft.Json;

    public abstract class SailPlayClient
    {
        private readonly string baseUrl;
        private readonly string token;
        private readonly string storeDepartmentId;

        protected SailPlayClient(string baseUrl, string token, string storeDepartmentId)
        {
            this.baseUrl = baseUrl;
            this.token = token;
            this.storeDepartmentId = storeDepartmentId;
        }

        // posts the form to SailPlay's api/v2/{method}/ and reads its JSON answer
        protected T Post<T>(string method, NameValueCollection fields)
        {
            // These are written into the caller's own collection, so a field of the same name that
            // the caller set is overwritten.
            fields["token"] = token;
            fields["store_department_id"] = storeDepartmentId;
            using (var webClient = new WebClient())
            {
                // baseUrl must end with a slash because the path is appended directly; a network
                // failure or an HTTP error status makes UploadValues throw WebException.
                return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(webClient.UploadValues($"{baseUrl}api/v2/{method}/", fields)));
            }
        }
    }
}

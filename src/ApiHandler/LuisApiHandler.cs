/*
 * Base class for the LUIS REST callers. A subclass sets ApiUrl and then calls PostRequest, or uses
 * Client directly. The last reply is kept in Response for the caller to check. Both base urls are
 * built once, from the app id and version constants, with the host passed through WithHost. Each
 * handler instance owns its own HttpClient, which carries the subscription key header.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;

namespace UpdaterLuis.ApiHandler
{
    public abstract class LuisApiHandler
    {
        #region constants
        protected const string AppId = "YOUR_LUIS_APP_ID";
        protected const string Version = "0.1";

        /// <summary>
        /// Static initializers run once, when the type is first used, so LUIS_API_HOST is read only
        /// then and later changes to it are ignored.
        /// </summary>
        protected static string ApiOxfordBaseUrl = WithHost($"https://api.projectoxford.ai/luis/v1.0/prog/apps/{AppId}/");
        protected static string ApiWestusBaseUrl = WithHost($"https://westus.api.cognitive.microsoft.com/luis/api/v2.0/apps/{AppId}/versions/{Version}");

        /// <summary>
        /// Parsed from an empty string, it starts with no parameters, so appending it to ApiUrl
        /// adds nothing until a key is set.
        /// </summary>
        protected NameValueCollection QueryString;
        #endregion

        /// <summary>
        /// The LUIS_API_HOST setting, when set (e.g. http://127.0.0.1:5080), takes the place of
        /// the scheme and host of the url.
        /// </summary>
        private static string WithHost(string url)
        {
            string host = Environment.GetEnvironmentVariable("LUIS_API_HOST");
            return string.IsNullOrEmpty(host) ? url : host.TrimEnd('/') + new Uri(url).AbsolutePath;
        }

        protected string ApiUrl { get; set; }

        protected HttpClient Client { get; private set; }

        public HttpResponseMessage Response { get; protected set; }

        protected LuisApiHandler()
        {
            this.Client = new HttpClient();
            this.Client.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", "YOUR_SUBSCRIPTION_KEY");

            // Request parameters
            this.QueryString = HttpUtility.ParseQueryString(string.Empty);
        }

        protected async Task PostRequest(ILuisApiRequestable model)
        {
            // A null model sends an empty body, as Train(null) and Publish(null) do.
            string bodyRequestJson = model == null ? string.Empty : JsonConvert.SerializeObject(model);
            byte[] byteData = Encoding.UTF8.GetBytes(bodyRequestJson);

            using (ByteArrayContent content = new ByteArrayContent(byteData))
            {
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                // The request goes out as an HTTP PUT to whatever ApiUrl holds, so ApiUrl must be
                // set before this call.
                this.Response = await this.Client.PutAsync(this.ApiUrl, content);
                Console.WriteLine($"{this.Response.RequestMessage?.Method} {this.Response.RequestMessage?.RequestUri}");
            }

        }
    }

    /// <summary>
    /// Maps a handler type to a function that builds a handler; it adds no members to Dictionary.
    /// </summary>
    public class LuisHandlerFabric : Dictionary<Type, Func<LuisApiHandler>>
    {
        
    }
}

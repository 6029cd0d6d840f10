/*
 * Base class for the LUIS API clients. Each instance owns one HttpClient that carries the
 * subscription key header. A subclass sets ApiUrl and then calls PostRequest, which serializes the
 * body to JSON and sends it with PUT. The reply is stored in Response, so callers read it after
 * awaiting, and a new request overwrites the previous one.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Collections.Specialized;
using System.Web;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using MoreLinq;

namespace UpdaterLuis.Processor
{
    public abstract class LuisApiHandler
    {
        protected const string ApiBaseUrl = @"https://api.projectoxford.ai/luis/v1.0/prog/apps/YOUR_APP_ID/";
        protected string ApiUrl { get; set; }
        protected HttpClient Client { get; private set; }
        protected NameValueCollection QueryString;

        public HttpResponseMessage Response { get; protected set; }

        public LuisApiHandler()
        {
            this.Client = new HttpClient();
            this.Client.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", "YOUR_SUBSCRIPTION_KEY");
            // An empty collection turns into an empty string, so URLs built by appending it end
            // with a bare "?".
            QueryString = HttpUtility.ParseQueryString(string.Empty);
        }

        protected async Task PostRequest(LuisApiBodyRequest model)
        {
            // A null model sends an empty body instead of the JSON text "null".
            var bodyRequestJson = model == null ? string.Empty : JsonConvert.SerializeObject(model);
            byte[] byteData = Encoding.UTF8.GetBytes(bodyRequestJson);
            using (var content = new ByteArrayContent(byteData))
            {
                content.Headers.ContentType =
                    new MediaTypeHeaderValue("application/json");

                // ApiUrl must already be set by the subclass; the content is disposed once the
                // reply arrives.
                Response = await Client.PutAsync(ApiUrl, content);
            }
        }
    }
}

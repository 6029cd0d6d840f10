/*
 * Publishes the app by sending the given body as a PUT to the publish endpoint, leaving the reply
 * in the shared Response.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Web;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UpdaterLuis.Processor
{
    public class LuisApiHandlerPublish : LuisApiHandler
    {
        public LuisApiHandlerPublish()
            : base() { }

        public async Task Publish(LuisApiBodyRequest requestBody)
        {
            ApiUrl = $"{ApiBaseUrl}/publish?" + QueryString;

            // Nothing here checks the status, so callers must read Response themselves.
            await PostRequest(requestBody);
        }
    }
}

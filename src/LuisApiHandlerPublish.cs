using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Web;
using System.Net.Http.Headers;

namespace UpdaterLuis.Processor
{
    public class LuisApiHandlerPublish : LuisApiHandler
    {
        public LuisApiHandlerPublish()
            : base() { }

        /// <summary>
        /// async void, so the PUT cannot be awaited and its failure is not seen by callers.
        /// </summary>
        public async void Publish(LuisApiBodyRequest requestBody)
        {
            ApiUrl = $"{ApiBaseUrl}/publish?" + QueryString;

            await PostRequest(requestBody);
        }
    }
}

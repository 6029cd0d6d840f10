/*
 * Handles phrase list calls. Create and Update point ApiUrl at the whole collection or at one list
 * by Id, then PUT the body through the base handler and leave the reply in Response. Get blocks on
 * a GET of all lists and returns the raw JSON text.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Web;
using System.Threading.Tasks;
using System.Net.Http.Headers;

namespace UpdaterLuis.Processor
{
    public class LuisApiHandlerPhraselists : LuisApiHandler
    {
        public LuisApiHandlerPhraselists()
            : base() { }

        public async Task Create(LuisApiBodyRequest requestBody)
        {
            ApiUrl = $"{ApiBaseUrl}/phraselists?" + QueryString;

            await PostRequest(requestBody);
        }

        public async Task Update(LuisApiBodyRequest requestBody)
        {
            // requestBody must not be null here, because its Id becomes part of the URL.
            ApiUrl = $"{ApiBaseUrl}/phraselists/{requestBody.Id}?" + QueryString;

            await PostRequest(requestBody);
        }

        public string Get()
        {
            this.ApiUrl = $"{ApiBaseUrl}/phraselists";

            var taskGetAsync = Client.GetAsync(this.ApiUrl);

            // A status that is not a success throws here, before any content is read.
            taskGetAsync.Result.EnsureSuccessStatusCode();

            var taskContentResponseTask = taskGetAsync.Result.Content.ReadAsStringAsync();

            return taskContentResponseTask.Result;
        }
    }
}

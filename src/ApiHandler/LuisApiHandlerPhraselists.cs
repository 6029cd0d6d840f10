/*
 * Reads, creates and updates LUIS phrase lists under the first base url.
 */
using System.Net.Http;
using System.Threading.Tasks;
using UpdaterLuis.ApiHandler.Models;

namespace UpdaterLuis.ApiHandler
{
    public class LuisApiHandlerPhraselists : LuisApiHandler
    {
        public async Task Create(LuisApiBodyRequest requestBody)
        {
            this.ApiUrl = $"{ApiOxfordBaseUrl}/phraselists?" + this.QueryString;
            await this.PostRequest(requestBody);
        }

        public async Task Update(LuisApiBodyRequest requestBody)
        {
            // The list to replace is chosen by requestBody.Id in the path, while Create leaves the
            // id out of the path.
            this.ApiUrl = $"{ApiOxfordBaseUrl}/phraselists/{requestBody.Id}?" + this.QueryString;
            await this.PostRequest(requestBody);
        }

        /// <summary>
        /// Blocks on the GET, throws HttpRequestException on a non-success status, and returns the
        /// raw JSON without setting Response.
        /// </summary>
        public string Get()
        {
            ApiUrl = $"{ApiOxfordBaseUrl}/phraselists";
            Task<HttpResponseMessage> taskGetAsync = Client.GetAsync(ApiUrl);

            taskGetAsync.Result.EnsureSuccessStatusCode();

            Task<string> taskResponse = taskGetAsync.Result.Content.ReadAsStringAsync();

            return taskResponse.Result;
        }
    }
}

/*
 * Publishes the LUIS app by sending the given body, or an empty one for null, to the publish
 * endpoint.
 */
using System.Threading.Tasks;
using UpdaterLuis.ApiHandler.Models;

namespace UpdaterLuis.ApiHandler
{
    public class LuisApiHandlerPublish :LuisApiHandler
    {
        public async Task Publish(LuisApiBodyRequest requestBody)
        {
            this.ApiUrl = $"{ApiOxfordBaseUrl}/publish?" + this.QueryString;
            await this.PostRequest(requestBody);
        }
    }
}

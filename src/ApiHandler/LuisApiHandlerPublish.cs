using UpdaterLuis.ApiHandler.Models;

namespace UpdaterLuis.ApiHandler
{
    public class LuisApiHandlerPublish :LuisApiHandler
    {
        /// <summary>
        /// Fire-and-forget: callers are not told when the publish ends or whether it failed.
        /// </summary>
        public async void Publish(LuisApiBodyRequest requestBody)
        {
            this.ApiUrl = $"{ApiOxfordBaseUrl}/publish?" + this.QueryString;
            await this.PostRequest(requestBody);
        }
    }
}

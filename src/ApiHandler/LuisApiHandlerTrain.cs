/*
 * Starts LUIS training and reads training status, mapping each status entry onto LuisApiTrainModel
 * and its Details.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UpdaterLuis.ApiHandler.Models;

namespace UpdaterLuis.ApiHandler
{
    public class LuisApiTrainModel
    {
        public string ModelId { get; set; }
        public Details Details { get; set; }
    }

    public class Details
    {
        public int StatusId { get; set; }
        public string Status { get; set; }
        public DateTime TrainingTime { get; set; }
        public int ExampleCount { get; set; }
        public string TrainingDuration { get; set; }
        public string FailureReason { get; set; }
    }
    public class LuisApiHandlerTrain : LuisApiHandler
    {
        public void Train(LuisApiBodyRequest requestBody)
        {
            this.ApiUrl = $"{ApiOxfordBaseUrl}/train?" + this.QueryString;
            // Blocks until the request finishes; the outcome is left in Response for the caller.
            this.PostRequest(requestBody).Wait();
        }

        public async Task<LuisApiTrainModel[]> GetStatus()
        {
            // Status is read with a GET on the same url that Train sends to.
            this.ApiUrl = $"{ApiOxfordBaseUrl}/train?" + this.QueryString;
            this.Response = await this.Client.GetAsync(ApiUrl);
            // Throws HttpRequestException on a non-success status, before the body is read.
            this.Response.EnsureSuccessStatusCode();
            string responseBody = await this.Response.Content.ReadAsStringAsync();

            // Json.NET matches property names without regard to case, so camelCase keys such as
            // modelId fill these properties.
            return JsonConvert.DeserializeObject<LuisApiTrainModel[]>(responseBody);
        }
    }
}

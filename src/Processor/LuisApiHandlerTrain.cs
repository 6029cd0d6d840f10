/*
 * Holds the training calls and the shape of their reply. Train sends a PUT to the train endpoint
 * and blocks until the request has been sent. GetStatus sends a GET to the same endpoint and turns
 * the JSON array into one LuisApiTrainModel per model, each with a Details record of status,
 * example count and timing. Both calls overwrite the shared Response.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Web;
using System.Threading.Tasks;

namespace UpdaterLuis.Processor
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

        /// <summary>
        /// The duration stays a string as returned, not a TimeSpan.
        /// </summary>
        public string TrainingDuration { get; set; }

        public string FailureReason { get; set; }
    }

    public class LuisApiHandlerTrain : LuisApiHandler
    {
        public LuisApiHandlerTrain()
            : base()
        {

        }

        /// <summary>
        /// Waits for the train request to be sent, but not for training to finish.
        /// </summary>
        public void Train(LuisApiBodyRequest requestBody)
        {
            ApiUrl = $"{ApiBaseUrl}/train?" + QueryString;
            // Wait rethrows any failure wrapped in an AggregateException.
            PostRequest(requestBody).Wait();
        }

        public async Task<LuisApiTrainModel[]> GetStatus()
        {
            ApiUrl = $"{ApiBaseUrl}/train?" + QueryString;

            Response = await Client.GetAsync(ApiUrl);

            // A status that is not a success throws before the body is deserialized.
            Response.EnsureSuccessStatusCode();

            var responseBody = await Response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<LuisApiTrainModel[]>(responseBody);
        }
    }
}

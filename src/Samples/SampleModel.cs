/*
 * One example utterance with its intent and entity labels, serialized with the camelCase names the
 * examples endpoint receives.
 */
using Newtonsoft.Json;
using UpdaterLuis.ApiHandler;

namespace UpdaterLuis.Samples
{
    public class SampleModel : ILuisApiRequestable
    {
        [JsonProperty("text")]
        public string Text { get; set; }
        [JsonProperty("intentName")]
        public string IntentName { get; set; }
        [JsonProperty("entityLabels")]
        public Entitylabel[] EntityLabels { get; set; }
    }
}

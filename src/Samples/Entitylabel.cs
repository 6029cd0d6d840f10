/*
 * One labeled entity span inside an example utterance, serialized under the camelCase names given
 * below.
 */
using Newtonsoft.Json;

namespace UpdaterLuis.Samples
{
    public class Entitylabel
    {
        [JsonProperty("entityName")]
        public string EntityName { get; set; }
        [JsonProperty("startCharIndex")]
        public int StartCharIndex { get; set; }
        [JsonProperty("endCharIndex")]
        public int EndCharIndex { get; set; }
    }
}

/*
 * Sends labeled example utterances to the westus versioned url and blocks until each request ends.
 */
using UpdaterLuis.Samples;

namespace UpdaterLuis.ApiHandler
{
    public class LuisApiHandlerSamplesAdder : LuisApiHandler, ILuisApiHandlerSamplesAdder
    {

        public void Add(SampleModel model)
        {
            this.ApiUrl = $"{ApiWestusBaseUrl}/example" + this.QueryString;
            PostRequest(model).Wait();
        }

        public void Add(SampleModel[] models)
        {
            this.ApiUrl = $"{ApiWestusBaseUrl}/examples" + this.QueryString;
            // An array goes out wrapped as one JSON object with a Models property.
            PostRequest(new SampleModels{Models = models}).Wait();
        }
    }
}

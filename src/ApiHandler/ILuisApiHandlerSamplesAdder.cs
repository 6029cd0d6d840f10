/*
 * Declares a single Add operation that takes a SampleModel and returns nothing.
 */
using UpdaterLuis.Samples;

namespace UpdaterLuis.ApiHandler
{
    public interface ILuisApiHandlerSamplesAdder
    {
        void Add(SampleModel model);
    }
}

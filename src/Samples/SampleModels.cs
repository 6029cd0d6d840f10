/*
 * Wraps several examples so that they serialize as one object under a Models property.
 */
using UpdaterLuis.ApiHandler;

namespace UpdaterLuis.Samples
{
    public class SampleModels : ILuisApiRequestable
    {
        public SampleModel[] Models { get; set; }
    }
}

namespace UpdaterLuis.ApiHandler
{
    /// <summary>
    /// Marks the models that can be sent as the body of a service request.
    /// </summary>
    public interface ILuisApiRequestable
    {
    }
}

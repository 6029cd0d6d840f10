/*
 * Request body for phrase-list, train and publish calls, serialized with property names as
 * declared because no JSON attributes rename them.
 */
namespace UpdaterLuis.ApiHandler.Models
{
    public class LuisApiBodyRequest : ILuisApiRequestable
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Phrases { get; set; }
        public bool IsActive { get; set; }
        public string Mode { get; set; }
        public bool Editable { get; set; }
    }
}

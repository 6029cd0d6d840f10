/*
 * Carries the fields of one phrase list, sent as the JSON body of the LUIS API requests.
 */
namespace UpdaterLuis.Processor
{
    public class LuisApiBodyRequest
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Phrases { get; set; }
        public bool IsActive { get; set; }
        public string Mode { get; set; }
        public bool Editable { get; set; }
    }
}

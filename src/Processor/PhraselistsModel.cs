/*
 * Phrase list as read back from the LUIS API.
 */
namespace UpdaterLuis.Processor
{
    public class PhraselistsModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Phrases { get; set; }
    }
}

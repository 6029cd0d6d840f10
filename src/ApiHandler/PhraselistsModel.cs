/*
 * A phrase list as returned by the list GET, with Phrases holding comma-separated entries.
 */
namespace UpdaterLuis.ApiHandler
{
    public class PhraselistsModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Phrases { get; set; }
    }
}

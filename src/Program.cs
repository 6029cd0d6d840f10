namespace UpdaterLuis
{
    /// <summary>
    /// Starts the tool: one update run of every phrase list family.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            new PhraseListFeaturesUpdater().Process();
        }
    }
}

/*
 * Feeds cinema names, both main and extra names, into the phrase lists whose names contain
 * movieNames.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Datas;
using UpdaterLuis.ApiHandler;

namespace UpdaterLuis.PhraseListFeatures.Repository
{
    public class PhraseListFeaturesCinemaNamesRepository : PhraseListFeaturesRepository
    {
        public override string FilePath => $@"{RepositoryPathFile}\CinemaNames.txt";

        protected override string RadicalPhraseListName => "movieNames";

        public PhraseListFeaturesCinemaNamesRepository(PhraselistsModel[] phraseList) : base(phraseList)
        {
        }

        protected override List<string> GetEntityNames()
        {
            var cinemaNames = MongoContext.Instance.CinemaFactory.GetItems();
            // Union drops repeats, so a name that is both a main name and an extra name appears
            // once.
            return cinemaNames.Select(a => a.Name)
                .Union(cinemaNames.SelectMany(b => b.ExtraNames)).ToList();
        }
    }
}

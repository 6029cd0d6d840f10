/*
 * Feeds series names into the phrase lists whose names contain serieNames.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Datas;
using UpdaterLuis.ApiHandler;

namespace UpdaterLuis.PhraseListFeatures.Repository
{
    public class PhraseListFeaturesSeriesNamesRepository : PhraseListFeaturesRepository
    {
        public override string FilePath => $@"{RepositoryPathFile}\SeriesNames.txt";

        protected override string RadicalPhraseListName => "serieNames";

        public PhraseListFeaturesSeriesNamesRepository(PhraselistsModel[] phraseList) : base(phraseList)
        {
        }

        protected override List<string> GetEntityNames()
        {
            // Returns one name per stored series; the base class drops names already present and
            // any that hold a double quote.
            return MongoContext.Instance.SeriesFactory.GetItems().Select(a => a.Name).ToList();
        }
    }
}

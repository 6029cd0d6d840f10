/*
 * Feeds category names into the phrase lists whose names contain categoryNames.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Datas;
using UpdaterLuis.ApiHandler;

namespace UpdaterLuis.PhraseListFeatures.Repository
{
    public class PhraseListFeaturesCategoriesNamesRepository : PhraseListFeaturesRepository
    {
        public override string FilePath => $@"{RepositoryPathFile}\CategoryNames.txt";

        protected override string RadicalPhraseListName => "categoryNames";

        public PhraseListFeaturesCategoriesNamesRepository(PhraselistsModel[] phraseList) : base(phraseList)
        {
        }

        protected override List<string> GetEntityNames()
        {
            // Returns one name per stored category, repeats included; the base class reduces them
            // to distinct names not yet present.
            return MongoContext.Instance.CategoryResumFactory.GetItems().Select(a => a.Name).ToList();
        }
    }
}

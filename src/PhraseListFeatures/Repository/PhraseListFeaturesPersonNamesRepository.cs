/*
 * Feeds person full names into the phrase lists whose names contain personNames, ordered so that
 * people with the largest filmographies come first.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Datas;
using UpdaterLuis.ApiHandler;

namespace UpdaterLuis.PhraseListFeatures.Repository
{
    public class PhraseListFeaturesPersonNamesRepository : PhraseListFeaturesRepository
    {
        public override string FilePath => $@"{RepositoryPathFile}\PersonNames.txt";

        protected override string RadicalPhraseListName => "personNames";

        public PhraseListFeaturesPersonNamesRepository(PhraselistsModel[] phraseList) : base(phraseList)
        {
        }

        protected override List<string> GetEntityNames()
        {
            return MongoContext.Instance.PersonFactory.GetItems()
                .Select(a =>
                {
                    // A null Filmography is replaced by an empty list on the loaded object itself,
                    // so the Count ordering below does not throw and such people sort among the
                    // last.
                    a.Filmography = a.Filmography == null ? new List<Common.SharedObject.Filmographies.FilmographyItem>() : a.Filmography;
                    return a;
                })
                .OrderByDescending(a => a.Filmography.Count)
                .Select(a => a.FullName)
                .ToList();
        }
    }
}

/*
 * Builds the phrase-list repository for a RepositoryType. It passes the repository the full set of
 * phrase lists, and the repository keeps those of its own family. Instance is one shared table,
 * while each Get call creates a new repository.
 */
using System;
using System.Collections.Generic;
using UpdaterLuis.ApiHandler;
using UpdaterLuis.PhraseListFeatures.Repository;

namespace UpdaterLuis.PhraseListFeatures.Fabric
{
    public class PhraseListFeaturesFabric : Dictionary<RepositoryType, Func<PhraselistsModel[],PhraseListFeaturesRepository>>
    {
        public PhraseListFeaturesFabric()
        {
            this.Add(RepositoryType.PersonNames, (phraseList)=> new PhraseListFeaturesPersonNamesRepository(phraseList));
            this.Add(RepositoryType.SeriesName, (phraseList) => new PhraseListFeaturesSeriesNamesRepository(phraseList));
            this.Add(RepositoryType.CinemaNames, (phraseList) => new PhraseListFeaturesCinemaNamesRepository(phraseList));
            this.Add(RepositoryType.CategoryName, (phraseList) => new PhraseListFeaturesCategoriesNamesRepository(phraseList));
            this.Add(RepositoryType.MovieTheater, (phraseList) => new PhraseListFeaturesMovieTheaterRepository(phraseList));
        }

        public PhraseListFeaturesRepository Get(RepositoryType type, PhraselistsModel[] phraseList)
        {
            // A type with no entry throws KeyNotFoundException. The updater asks for every
            // RepositoryType value, so each value needs an entry above.
            return this[type].Invoke(phraseList);
        }

        public static PhraseListFeaturesFabric Instance { get; } = new PhraseListFeaturesFabric();
    }
}

/*
 * Feeds the room names from every cinema's projecting days into lists whose names contain
 * movieTheaterNames.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Datas;
using MoreLinq;
using UpdaterLuis.ApiHandler;

namespace UpdaterLuis.PhraseListFeatures.Repository
{
    public class PhraseListFeaturesMovieTheaterRepository : PhraseListFeaturesRepository
    {
        public override string FilePath => $@"{RepositoryPathFile}\MovieTheaters.txt";

        protected override string RadicalPhraseListName => "movieTheaterNames";

        public PhraseListFeaturesMovieTheaterRepository(PhraselistsModel[] phraseList) : base(phraseList)
        {
        }

        protected override List<string> GetEntityNames()
        {
            // DistinctBy keeps the first room of each name, so each room name appears once,
            // however many days or cinemas list it.
            return MongoContext.Instance.CinemaFactory.GetItems().SelectMany(a=>a.ProjectingDays).SelectMany(d=>d.Rooms).DistinctBy(a=>a.Name).Select(c=>c.Name).ToList();
        }
    }
}

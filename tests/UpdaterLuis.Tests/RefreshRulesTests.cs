/*
 * Checks how one family's refresh fills the service's lists. The existing list is topped up with
 * its cleaned phrases, overflow goes into new numbered lists of at most 4200 phrases, and fewer
 * than ten missing names send nothing.
 */
using System.Linq;
using Common.SharedObject;
using UpdaterLuis.PhraseListFeatures.Fabric;
using Xunit;

namespace UpdaterLuis.Tests
{
    /// <summary>
    /// The rules of one family's refresh: top-up of the smallest list, new lists, the threshold.
    /// </summary>
    public class RefreshRulesTests : StandInTest
    {
        [Fact]
        public void TopUpKeepsTheCleanedPhrasesAndAddsTheNewNames()
        {
            this.Write(Names("Person", 10).Prepend("J.R.R. Tolkien").Select(a => new Person { FullName = a }));
            this.AddList("personNames_1", "J . R . R . Tolkien,Jean - Pierre ( Junior )");

            new PhraseListFeaturesUpdater().Process(RepositoryType.PersonNames, ServiceLists());

            // The spaced phrases come back as "J.R.R. Tolkien" and "Jean-Pierre (Junior)". The
            // first then equals a database name, so only Person 1 to 10 are appended: ten names,
            // which is enough to be sent.
            Assert.Equal("J.R.R. Tolkien,Jean-Pierre (Junior)," + string.Join(",", Names("Person", 10)), Assert.Single(this.Service.PhraseLists).Phrases);
        }

        [Fact]
        public void NamesBeyondTheRoomGoOnceIntoNewNumberedLists()
        {
            this.Write(Names("Category", 9000).Select(a => new CategoryResum { Name = a }));
            this.AddList("categoryNames_1", "Old 1,Old 2");

            new PhraseListFeaturesUpdater().Process(RepositoryType.CategoryName, ServiceLists());

            // 2 old phrases plus 4198 new ones fill the first list to 4200, the second list takes
            // 4200, and the third takes the remaining 9000 - 4198 - 4200 = 602. Each name appears
            // once across the lists.
            Assert.Equal(new[] { "categoryNames_1 4200", "categoryNames_2 4200", "categoryNames_3 602" }, this.Service.PhraseLists.Select(a => $"{a.Name} {a.Phrases.Split(',').Length}"));
            Assert.Equal(Names("Category", 9000).Prepend("Old 2").Prepend("Old 1").OrderBy(a => a), this.Service.PhraseLists.SelectMany(a => a.Phrases.Split(',')).OrderBy(a => a));
        }

        [Theory]
        [InlineData("serieNames")]
        [InlineData("personNames_1")]
        public void FullOrNoListSendsTheMissingNamesToANewList(string existingList)
        {
            this.Write(Names("Series", 10).Select(a => new Series { Name = a }));
            this.AddList(existingList, string.Join(",", Names("Old", 4200)));

            new PhraseListFeaturesUpdater().Process(RepositoryType.SeriesName, ServiceLists());

            // In both cases the only list holds 4200 phrases, so the ten names are expected in a
            // new list, serieNames_1, placed after it, even when the unnumbered serieNames exists.
            Assert.Equal("serieNames_1", this.Service.PhraseLists[1].Name);
            Assert.Equal(string.Join(",", Names("Series", 10)), this.Service.PhraseLists[1].Phrases);
        }

        [Fact]
        public void FewerThanTenMissingNamesSendNothing()
        {
            this.Write(Names("Series", 9).Append("Old").Select(a => new Series { Name = a }));
            this.AddList("serieNames_1", "Old");

            new PhraseListFeaturesUpdater().Process(RepositoryType.SeriesName, ServiceLists());

            // Nine missing names, one short of the ten sent in the top-up test, leave the list
            // untouched.
            Assert.Equal("Old", Assert.Single(this.Service.PhraseLists).Phrases);
        }
    }
}

/*
 * Runs each job of the program against the local LuisService, which StandInTest starts afresh for
 * every test with its own folder of database files. Each test seeds phrase lists, examples or
 * collection files, calls the program's code, then checks the service's in-memory lists, training
 * statuses and publication count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.SharedObject;
using Common.SharedObject.Filmographies;
using UpdaterLuis.ApiHandler;
using UpdaterLuis.PhraseListFeatures.Fabric;
using UpdaterLuis.Samples;
using UpdaterLuis.Stubs;
using Xunit;

namespace UpdaterLuis.Tests
{
    /// <summary>
    /// One test per job of the program, against the stand-in service.
    /// </summary>
    public class JobTests : StandInTest
    {
        [Fact]
        public void UpdateRunFillsEveryFamilyThenTrainsAndPublishes()
        {
            // The lists are added in this order with ids 1 to 5, so PhraseLists[i] below is the
            // list for radicals[i]. The check only holds if the run updates these lists in place
            // rather than adding new ones.
            string[] radicals = { "personNames", "serieNames", "movieNames", "categoryNames", "movieTheaterNames" };
            radicals.ToList().ForEach(a => this.AddList($"{a}_1", "Old"));
            this.Service.Examples.Add(new Example { Text = "hello", IntentName = "Greeting" });
            this.Write(Names("Person", 10).Select(a => new Person { FullName = a }));
            this.Write(Names("Series", 10).Select(a => new Series { Name = a }));
            this.Write(Names("Category", 10).Select(a => new CategoryResum { Name = a }));
            // Each room comes back on two days and in two cinemas.
            this.Write(Enumerable.Range(1, 5).Select(i => new Cinema
            {
                Name = $"Cinema {i}",
                ExtraNames = new List<string> { $"Extra {i}" },
                ProjectingDays = new List<ProjectingDay>
                {
                    new ProjectingDay { Rooms = new List<Room> { new Room { Name = $"Room {i}" }, new Room { Name = $"Room {i + 5}" } } },
                    new ProjectingDay { Rooms = new List<Room> { new Room { Name = $"Room {i}" }, new Room { Name = $"Room {i % 5 + 1}" } } }
                }
            }));

            new PhraseListFeaturesUpdater().Process();

            // Cinema names and extra names form one family. Each room is expected once: Room 1,
            // for instance, is listed on both days of Cinema 1 and again in Cinema 5 as 5 % 5 + 1,
            // yet only ten room names are expected.
            List<string>[] expected = { Names("Person", 10), Names("Series", 10), Names("Cinema", 5).Concat(Names("Extra", 5)).ToList(), Names("Category", 10), Names("Room", 10) };
            for (int i = 0; i < radicals.Length; i++)
            {
                // Sorting and dropping the seeded "Old" make the check ignore order, while a
                // duplicated name would still fail it.
                Assert.Equal(expected[i].OrderBy(a => a), this.Service.PhraseLists[i].Phrases.Split(',').Where(a => a != "Old").OrderBy(a => a));
            }

            Assert.Equal("Greeting", Assert.Single(this.Service.TrainStatuses).ModelId);
            Assert.Equal(1, this.Service.Publications);
        }

        [Fact]
        public void UpdateRunWithNoListsStopsBeforeTraining()
        {
            // No list and no database file is seeded, so the run must stop before training; only a
            // PUT to train fills TrainStatuses.
            this.Service.Examples.Add(new Example { Text = "hello", IntentName = "Greeting" });

            new PhraseListFeaturesUpdater().Process();

            Assert.Empty(this.Service.TrainStatuses);
            Assert.Equal(0, this.Service.Publications);
        }

        [Fact]
        public void RefreshSendsMissingPeopleBusiestFirstWithoutQuotes()
        {
            // Person 1 has no filmography, Person 12 the longest; Person 12 is already listed.
            this.Write(Names("Person", 12).Select((a, i) => new Person { FullName = a, Filmography = i == 0 ? null : Enumerable.Repeat(new FilmographyItem(), i).ToList() })
                .Append(new Person { FullName = "Say \"Hi\"", Filmography = new List<FilmographyItem>() }));
            this.AddList("personNames_1", "Person 12");

            new PhraseListFeaturesUpdater().Process(RepositoryType.PersonNames, ServiceLists());

            // Persons 2 to 12 hold 1 to 11 works, and Person 12 is already listed, which leaves 11
            // names to send, above the threshold of ten. The expected tail runs from Person 11
            // down to Person 1, whose filmography is null.
            Assert.EndsWith(string.Join(",", Names("Person", 11).AsEnumerable().Reverse()), this.Service.PhraseLists[0].Phrases);
            // Stripping only the quotes would still leave "Hi", so this requires the quoted name
            // to be left out whole.
            Assert.DoesNotContain("Hi", this.Service.PhraseLists[0].Phrases);
        }

        [Fact]
        public async Task TrainAndStatusReportEachIntent()
        {
            this.Service.Examples.Add(new Example { Text = "hello", IntentName = "Greeting" });
            LuisApiHandlerTrain handler = new LuisApiHandlerTrain();

            handler.Train(null);
            LuisApiTrainModel status = Assert.Single(await handler.GetStatus());

            Assert.Equal("Greeting", status.ModelId);
            Assert.Equal("Success", status.Details.Status);
        }

        [Fact]
        public async Task PublishReachesTheService()
        {
            await new LuisApiHandlerPublish().Publish(null);

            Assert.Equal(1, this.Service.Publications);
        }

        [Fact]
        public async Task AddedExamplesAreCountedByTraining()
        {
            LuisApiHandlerSamplesAdder adder = new LuisApiHandlerSamplesAdder();
            adder.Add(new SampleModel { Text = "book a seat", IntentName = "Booking" });
            adder.Add(new[] { new SampleModel { Text = "two seats", IntentName = "Booking" }, new SampleModel { Text = "hi", IntentName = "Greeting" } });
            LuisApiHandlerTrain handler = new LuisApiHandlerTrain();

            handler.Train(null);

            // Three examples over two intents give counts of 2 and 1; sorting makes the check
            // independent of the order of the statuses.
            Assert.Equal(new[] { "Booking 2", "Greeting 1" }, (await handler.GetStatus()).Select(a => $"{a.ModelId} {a.Details.ExampleCount}").OrderBy(a => a));
        }
    }
}

/*
 * Tops up LUIS phrase lists with entity names that are not yet in any list. A subclass supplies
 * the names and the list name prefix, and the constructor keeps only the lists whose name contains
 * that prefix. UpdateLuisRepository cleans their text, fills the smallest list up to MaxItem, then
 * sends the rest as new numbered lists of at most MaxItem names each. All requests go through one
 * LuisApiHandlerPhraselists, whose Response is checked after every await.
 */
using MoreLinq;
using UpdaterLuis.Processor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace UpdaterLuis.Processor
{
    public abstract class PhraseListFeaturesRepository
    {
        protected const string RepositoryPathFile = @"D:\CineBotData\LuisData";

        /// <summary>
        /// Holds the joined phrases of the block most recently built for a new list.
        /// </summary>
        protected string Content;

        /// <summary>
        /// Only the constructor that takes a list fills this; with the parameterless one it stays
        /// null.
        /// </summary>
        protected readonly PhraselistsModel[] PhrasesList;

        /// <summary>
        /// Most names written into one list, both when topping up and when splitting into new
        /// lists.
        /// </summary>
        protected const int MaxItem = 4200;

        protected LuisApiHandlerPhraselists LuisHandler { get; private set; }

        protected abstract List<string> GetEntityNames();

        protected abstract string RadicalPhraseListName { get; }

        public PhraseListFeaturesRepository()
        {
            this.LuisHandler = new LuisApiHandlerPhraselists();
        }

        public PhraseListFeaturesRepository(PhraselistsModel[] phraseList)
            : this()
        {
            // RadicalPhraseListName is overridden by the subclass but read during base
            // construction, so it must not depend on fields the subclass constructor sets.
            this.PhrasesList = phraseList.Where(a => a.Name.Contains(RadicalPhraseListName)).ToArray();
        }
        public virtual string FilePath { get; }

        /// <summary>
        /// Sends the missing names; a non-success status throws to the awaiting caller.
        /// </summary>
        public async Task UpdateLuisRepository()
        {
            var entityNames = GetEntityNames();

            if (!entityNames.Any()) return;

                // Cleaning writes back into the same model objects held in PhrasesList; ToArray
                // runs it at once.
                var phrasesList = PhrasesList.Select(a =>
                {
                    a.Phrases = CleanerLuisText(a.Phrases);
                    return a;
                }).ToArray();

                // Names already present in any list, nulls, and names containing a double quote
                // are dropped; the set also removes duplicates.
                var cumulNotAddedPhrases = new HashSet<string>(entityNames.Except(phrasesList.SelectMany(a => a.Phrases.Split(',')).DistinctBy(a => a).ToList()).Where(a => a != null && !a.Contains("\"")));

                // Fewer than 10 missing names sends nothing at all.
                if (cumulNotAddedPhrases.Count < 10) return;

                // Only the smallest list is topped up; with no lists, all names go into new lists.
                var minPhrase = phrasesList.MinBy(a => a.Phrases.Split(',').Count());

                // For example, a smallest list with 4000 phrases leaves 200 free slots.
                var phrasesToCompleteCount = minPhrase == null ? 0 : MaxItem - minPhrase.Phrases.Split(',').Count();

                if (phrasesToCompleteCount > 0)
                {
                    // Takes that many missing names and joins them with commas to append to the
                    // existing phrases.
                    var phrasesToComplete = cumulNotAddedPhrases.Take(phrasesToCompleteCount).Aggregate((a, b) => a + "," + b);

                    var bodyRequest = GetBodyRequest(minPhrase.Id, minPhrase.Name, minPhrase.Phrases + "," + phrasesToComplete);

                    await LuisHandler.Update(bodyRequest);

                    LuisHandler.Response.EnsureSuccessStatusCode();

                    // EnsureSuccessStatusCode already throws on non-2xx, so this only catches a
                    // success status other than 200.
                    if (LuisHandler.Response.StatusCode != HttpStatusCode.OK)
                    {
                        Console.WriteLine($"error with : impossible to update phraselist: code error {LuisHandler.Response.StatusCode}");
                        return;
                    }
                }

                // Skips the names just sent to the smallest list; with a full list, none.
                var restToAdd = new HashSet<string>(cumulNotAddedPhrases.Skip(phrasesToCompleteCount).DistinctBy(a => a));

                if (restToAdd.Any())
                {

                    // Rounds up, e.g. 9000 gives 3 blocks.
                    int numberBloc = (restToAdd.Count + MaxItem - 1) / MaxItem;

                    for (int i = 0; i < numberBloc; i++)
                    {
                        // Block i takes names from position i*MaxItem, for example 4200 to 8399
                        // for i = 1.
                        var filteredData = restToAdd.Skip(MaxItem * i).Take(MaxItem);

                        Content = filteredData.Any() ? filteredData.Aggregate((a, b) => a + "," + b) : "##empty";

                        // Calls the overload that builds a numbered name from the rank i.
                        var bodyRequest = GetBodyRequest(0, Content, i);

                        await LuisHandler.Create(bodyRequest);

                        LuisHandler.Response.EnsureSuccessStatusCode();

                        if (LuisHandler.Response.StatusCode != HttpStatusCode.OK)
                        {
                            Console.WriteLine($"error with : impossible to update phraselist: code error {LuisHandler.Response.StatusCode}");
                            continue;
                        }
                    }
                }
        }

        /// <summary>
        /// Removes spaces that tokenization put around punctuation, so phrases match the entity
        /// names.
        /// </summary>
        private string CleanerLuisText(string text)
        {
            string alphabet = "A,B,C,D,E,F,G,H,I,J,K,L,M,N,O,P,Q,R,S,T,U,V,W,X,Y,Z";

            text = text.Replace(" - ", "-")
                    .Replace(" ' ", "'")
                    .Replace("( ", "(")
                    .Replace(" )", ")")
                    .Replace(" .", ".")
                    .Replace(" / ", "/");

            // Joins spaced capital initials, for example "J. R. R." becomes "J.R.R."; the loop
            // repeats because each pass handles only one of two overlapping matches.
            alphabet.Split(',').ForEach(a =>
            {
                while (text.Contains($". {a}."))
                {
                    text = text.Replace($". {a}.", $".{a}.");
                }
            });

            return text;
        }

        private LuisApiBodyRequest GetBodyRequest(int id, string phrases, int rank)
        {
            // The greedy ".+" backtracks to the last underscore followed by digits, so "Movies_12"
            // captures 12.
            var pattern = @"s*.+_(?<value>[0-9]+)";

            // Next number is the highest existing suffix (0 without one) plus one, plus the rank of
            // the new list in this run.
            var lastIndex = this.PhrasesList.Select(a => a.Name).Where(a => Regex.IsMatch(a, pattern)).Select(a => Int32.Parse(Regex.Match(a, pattern).Groups["value"].Value)).DefaultIfEmpty(0).Max() + 1 + rank;

            // For example, with lists Movies_1 and Movies_3, rank 0 gives Movies_4 and rank 1
            // gives Movies_5.
            return this.GetBodyRequest(id, $"{RadicalPhraseListName}_{lastIndex}", phrases);
        }

        private LuisApiBodyRequest GetBodyRequest(int id, string name, string phrases)
        {
            return new LuisApiBodyRequest()
            {
                Id = id,
                Editable = true,
                IsActive = true,
                Phrases = phrases,
                Name = name
            };
        }
    }
}

/*
 * Keeps one family of LUIS phrase lists in step with names from the data store. Each subclass
 * supplies the family radical and GetEntityNames, and the constructor keeps only the lists whose
 * name contains that radical. UpdateLuisRepository cleans the current phrases and finds the store
 * names not yet present. It then tops up the smallest list of the family to MaxItem entries and
 * creates new lists of up to MaxItem entries each for the rest. All calls go through one
 * LuisApiHandlerPhraselists, whose Response is checked after each request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Common.Datas;
using Common.SharedObject;
using MoreLinq;
using UpdaterLuis.ApiHandler;
using UpdaterLuis.ApiHandler.Models;

namespace UpdaterLuis.PhraseListFeatures.Repository
{
    public abstract class PhraseListFeaturesRepository
    {
        protected const string RepositoryPathFile = @"D:\CineBotData\LuisData";

        /// <summary>
        /// Holds the comma-joined phrases of the last new-list block sent by UpdateLuisRepository.
        /// </summary>
        protected string Content;

        /// <summary>
        /// Upper bound on the entries per phrase list, used both to top up a list and to size new
        /// ones.
        /// </summary>
        protected const int MaxItem = 4200;

        protected readonly PhraselistsModel[] PhrasesList;

        protected abstract List<string> GetEntityNames();

        protected abstract string RadicalPhraseListName { get; }

        public virtual string FilePath { get; }

        protected LuisApiHandlerPhraselists LuisHandler { get; private set; }

        protected PhraseListFeaturesRepository()
        {
            LuisHandler = new LuisApiHandlerPhraselists();
        }

        /// <summary>
        /// RadicalPhraseListName is read here, during base construction, before any derived
        /// constructor body runs. This works because the overrides return constant strings, so an
        /// override must not depend on derived state. The match is an ordinal, case-sensitive
        /// substring test.
        /// </summary>
        protected PhraseListFeaturesRepository(PhraselistsModel[] phraseList) : this()
        {
            PhrasesList = phraseList
                .Where(a => a.Name.Contains(this.RadicalPhraseListName))
                .ToArray();
        }

        public async Task UpdateLuisRepository()
        {
            List<string> entityNames = this.GetEntityNames();

            if (entityNames.Any() == false)
            {
                return;
            }

            // Cleaning writes back into the shared model objects, so PhrasesList and the caller's
            // array hold the cleaned text afterwards.
            PhraselistsModel[] phrasesList = this.PhrasesList.Select(a =>
            {
                a.Phrases = CleanerLuisText(a.Phrases);
                return a;
            }).ToArray();

            // Except yields each store name once, and only if it is not among the split phrases;
            // nulls and names holding a double quote are then dropped. For example, names A, B, B,
            // C against phrases "A,C" leave {B}.
            HashSet<string> cumulNotAddedPhrases = new HashSet<string>(entityNames.Except(phrasesList
                .SelectMany(a => a.Phrases.Split(new[] { ',' }))
                .ToList()
                .DistinctBy(a => a))
                .Where(a=>a != null && !a.Contains("\"")));

            // With fewer than 10 missing names, nothing is sent.
            if (cumulNotAddedPhrases.Count < 10)
            {
                return;
            }

            // Picks the list with the fewest comma-separated entries; an empty Phrases string
            // still counts as one entry.
            PhraselistsModel minPhrase = phrasesList.MinBy(a => a.Phrases.Split(new[] { ',' }).Count());

            // For example with 4200 as the bound and 3900 phrases in the smallest list, up to 300
            // new names go into it; with no list of the family yet, all go into new lists.
            int phrasesToCompleteCount = minPhrase == null ? 0 : MaxItem - minPhrase.Phrases.Split(new[] { ',' }).Count();

            if (phrasesToCompleteCount > 0)
            {
                // The set holds at least 10 names here, so Aggregate has something to join; a
                // count above the set size takes all of them.
                string phrasesToComplete = cumulNotAddedPhrases.Take(phrasesToCompleteCount).Aggregate((a, b) => a + "," + b);
                // The new names are appended to the list's cleaned phrases, and the list keeps its
                // id and name.
                LuisApiBodyRequest bodyRequest = GetBodyRequest(minPhrase.Id, minPhrase.Name, minPhrase.Phrases + "," + phrasesToComplete);

                await LuisHandler.Update(bodyRequest);
                // EnsureSuccessStatusCode throws on any non-2xx reply, so the test below only sees
                // other success codes such as 201 or 204. In that case the method stops without
                // creating new lists.
                LuisHandler.Response.EnsureSuccessStatusCode();

                if (LuisHandler.Response.StatusCode != HttpStatusCode.OK)
                {
                    Console.WriteLine($"error with : impossible to update phraselist: code error {LuisHandler.Response.StatusCode}");
                    return;
                }
            }

            // Names just sent to the smallest list are skipped; with a full list, none is.
            HashSet<string> restToAdd = new HashSet<string>(cumulNotAddedPhrases.Skip(phrasesToCompleteCount).DistinctBy(a => a));

            if (restToAdd.Any())
            {
                // For example 9000 remaining names give 3 blocks; 4200 or fewer give one block.
                int numberBloc = (restToAdd.Count + MaxItem - 1) / MaxItem;

                for (int i = 0; i < numberBloc; i++)
                {
                    // With 9000 names, the blocks hold 4200, 4200 and 600 names.
                    IEnumerable<string> filteredData = restToAdd.Skip(MaxItem*i).Take(MaxItem);
                    this.Content = filteredData.Any() ? filteredData.Aggregate((a, b) => a + "," + b) : "##empty";

                    // The id is 0, and passing rank i gives each block of the run its own suffixed
                    // name.
                    LuisApiBodyRequest bodyRequest = this.GetBodyRequest(0, this.Content, i);

                    await LuisHandler.Create(bodyRequest);
                    // As with the update, only a 2xx reply other than 200 reaches the message, and
                    // the loop goes on to the next block.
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
        /// Removes the spaces around split punctuation, so "Spider - Man" becomes "Spider-Man" and
        /// "( 2019 )" becomes "(2019)".
        /// </summary>
        private static string CleanerLuisText(string text)
        {
            text = text.Replace(" - ", "-")
                .Replace(" ' ", "'")
                .Replace("( ", "(")
                .Replace(" )", ")")
                .Replace(" .", ".")
                .Replace(" / ", "/");

            "A,B,C,D,E,F,G,H,I,J,K,L,M,N,O,P,Q,R,S,T,U,V,W,X,Y,Z".Split(new[] { ',' }).ForEach(a =>
            {
                // Replace cannot handle overlapping matches in one pass, so it repeats: "J. R. R.
                // Tolkien" becomes "J.R. R. Tolkien", then "J.R.R. Tolkien". Only upper-case
                // initials are joined.
                while (text.Contains($". {a}."))
                {
                    text = text.Replace($". {a}.", $".{a}.");
                }
            });
            return text;
        }

        /// <summary>
        /// The new list of the given rank in a run (from 0) is named after the radical with the next
        /// free suffix: with "personNames_1" and "personNames_2" present, rank 0 becomes
        /// "personNames_3" and rank 1 "personNames_4"; where no list has a suffix, rank 0 is "_1".
        /// </summary>
        private LuisApiBodyRequest GetBodyRequest(int id, string phrases, int rank)
        {
            // The regex takes the digits after an underscore, and because .+ is greedy it uses the
            // last such run, so personNames_12 gives 12. Names without such a suffix are ignored.
            int version = this.PhrasesList.Select(a => a.Name).Where(a => Regex.IsMatch(a, @"s*.+_(?<value>[0-9]+)"))
                .Select(a => Int32.Parse(Regex.Match(a, @"s*.+_(?<value>[0-9]+)").Groups["value"].Value)).DefaultIfEmpty(0).Max() + 1 + rank;

            return GetBodyRequest(id, $"{RadicalPhraseListName}_{version}", phrases);
        }

        /// <summary>
        /// Every request built here is marked editable and active, and Mode is left unset.
        /// </summary>
        private static LuisApiBodyRequest GetBodyRequest(int id, string name, string phrases)
        {
            return new LuisApiBodyRequest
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

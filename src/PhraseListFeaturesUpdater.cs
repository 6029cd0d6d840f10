/*
 * Runs one full phrase-list refresh. It reads every phrase list of the app, lets a repository for
 * each RepositoryType add the missing names, then trains and publishes the app. Each step blocks
 * until it is done, so training starts only after all updates, and publishing only after the train
 * request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UpdaterLuis.ApiHandler;
using UpdaterLuis.PhraseListFeatures.Fabric;
using UpdaterLuis.PhraseListFeatures.Repository;

namespace UpdaterLuis
{
    public class PhraseListFeaturesUpdater
    {
        protected LuisApiHandlerPhraselists LuisHandler { get; private set; }

        public void Process()
        {
            LuisApiHandlerPhraselists handler = new LuisApiHandlerPhraselists();
            string jsonString = handler.Get();

            PhraselistsModel[] phraseList = JsonConvert.DeserializeObject<PhraselistsModel[]>(jsonString);
            // An empty array ends the run before any update, training or publishing.
            if (phraseList?.Any() == false)
            {
                return;
            }

            #region PhraseLists des entitiés persons, series, cinemas, categories
            List<RepositoryType> repositoryTypes = Enum.GetValues<RepositoryType>().ToList();
            // Types are handled one after another, and each repository receives the same array and
            // keeps its own family.
            repositoryTypes.ForEach(type => { Process(type, phraseList); });
            #endregion
            LuisApiHandlerTrain handlerTrain = new LuisApiHandlerTrain();
            handlerTrain.Train(null);

            LuisApiHandlerPublish publisher = new LuisApiHandlerPublish();
            publisher.Publish(null).Wait();
        }

        public void Process(RepositoryType type, PhraselistsModel[] phrasesList)
        {
            PhraseListFeaturesRepository repo = PhraseListFeaturesFabric.Instance.Get(type, phrasesList);
            // Blocks on the update; an exception thrown here ends the whole run, so later types,
            // training and publishing do not happen.
            repo.UpdateLuisRepository().Wait();
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using UpdaterLuis.ApiHandler;
using UpdaterLuis.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdaterLuis.Tests
{
    /// <summary>
    /// Gives each test a fresh stand-in service, on the one loopback port that LUIS_API_HOST names,
    /// and its own folder of database files, which MONGO_DATA_DIR names.
    /// </summary>
    public abstract class StandInTest : IDisposable
    {
        private static readonly string Url = FreeLoopbackUrl();

        protected readonly LuisService Service;

        private readonly string dataDir = Directory.CreateTempSubdirectory().FullName;

        protected StandInTest()
        {
            Environment.SetEnvironmentVariable("LUIS_API_HOST", Url);
            Environment.SetEnvironmentVariable("MONGO_DATA_DIR", this.dataDir);
            this.Service = new LuisService(new[] { "--urls", Url });
        }

        protected static List<string> Names(string prefix, int count)
        {
            return Enumerable.Range(1, count).Select(a => $"{prefix} {a}").ToList();
        }

        /// <summary>
        /// Writes one collection's file, named after its item class.
        /// </summary>
        protected void Write<T>(IEnumerable<T> items)
        {
            File.WriteAllText(Path.Combine(this.dataDir, $"{typeof(T).Name}.json"), JsonConvert.SerializeObject(items));
        }

        protected void AddList(string name, string phrases)
        {
            this.Service.PhraseLists.Add(new PhraseList { Id = this.Service.PhraseLists.Count + 1, Name = name, Phrases = phrases });
        }

        /// <summary>
        /// The lists as the program reads them from the service.
        /// </summary>
        protected static PhraselistsModel[] ServiceLists()
        {
            return JsonConvert.DeserializeObject<PhraselistsModel[]>(new LuisApiHandlerPhraselists().Get());
        }

        private static string FreeLoopbackUrl()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}";
        }

        public void Dispose()
        {
            this.Service.Dispose();
            Directory.Delete(this.dataDir, true);
        }
    }
}

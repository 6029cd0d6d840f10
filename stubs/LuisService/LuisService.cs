// Stand-in for the language-understanding authoring service, which can't be reached from here: a small
// web app on loopback, its state in memory, serving the calls of src/ApiHandler as they make them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace UpdaterLuis.Stubs
{
    /// <summary>
    /// One running stand-in service and what it holds: phrase lists, examples, training statuses
    /// and the count of publications.
    /// </summary>
    public class LuisService : IDisposable
    {
        /// <summary>
        /// The app and version segments of the path match any value and are ignored, so every app
        /// shares one state in this stub, unlike the real service, which keeps each app and version
        /// apart.
        /// </summary>
        private static readonly Regex V1Path = new Regex(@"^/luis/v1\.0/prog/apps/[^/]+//(?<call>phraselists|train|publish)(/(?<id>[0-9]+))?$");
        private static readonly Regex V2Path = new Regex(@"^/luis/api/v2\.0/apps/[^/]+/versions/[^/]+/(?<call>examples?)$");
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        private readonly WebApplication app;

        public List<PhraseList> PhraseLists { get; } = new List<PhraseList>();

        public List<Example> Examples { get; } = new List<Example>();

        public List<TrainStatus> TrainStatuses { get; private set; } = new List<TrainStatus>();

        public int Publications { get; private set; }

        /// <summary>
        /// Starts listening on --urls, by default http://127.0.0.1:5080.
        /// </summary>
        public LuisService(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            if (builder.Configuration["urls"] == null)
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }

            this.app = builder.Build();
            this.app.Run(this.Serve);
            this.app.Start();
        }

        public static void Main(string[] args)
        {
            using (LuisService service = new LuisService(args))
            {
                string lists = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "phraselists.json"));
                service.PhraseLists.AddRange(JsonSerializer.Deserialize<List<PhraseList>>(lists, Options));
                service.app.WaitForShutdown();
            }
        }

        private async Task Serve(HttpContext context)
        {
            HttpRequest request = context.Request;
            string body = await new StreamReader(request.Body).ReadToEndAsync();
            (int status, object answer) = this.Answer(request.Method, request.Path.Value, body);
            Console.WriteLine($"{request.Method} {request.Path}{request.QueryString} {status}");

            context.Response.StatusCode = status;
            if (answer != null)
            {
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(JsonSerializer.Serialize(answer));
            }
        }

        private (int, object) Answer(string method, string path, string body)
        {
            Match v1 = V1Path.Match(path);
            Match v2 = V2Path.Match(path);
            string call = v1.Success ? v1.Groups["call"].Value : v2.Groups["call"].Value;
            int id = v1.Groups["id"].Success ? int.Parse(v1.Groups["id"].Value) : 0;

            lock (this)
            {
                switch ((method, call, id > 0))
                {
                    case ("GET", "phraselists", false):
                        return (200, this.PhraseLists);
                    case ("PUT", "phraselists", false):
                        PhraseList created = JsonSerializer.Deserialize<PhraseList>(body, Options);
                        created.Id = this.PhraseLists.Select(a => a.Id).DefaultIfEmpty().Max() + 1;
                        this.PhraseLists.Add(created);
                        return (200, created.Id);
                    case ("PUT", "phraselists", true):
                        int index = this.PhraseLists.FindIndex(a => a.Id == id);
                        if (index < 0)
                        {
                            return (404, null);
                        }

                        this.PhraseLists[index] = JsonSerializer.Deserialize<PhraseList>(body, Options);
                        this.PhraseLists[index].Id = id;
                        return (200, null);
                    case ("PUT", "train", false):
                        // Training in this stub finishes at once, giving each intent that has
                        // examples the status "Success" and its example count, unlike the real
                        // service, which trains in the background and first reports queued or
                        // in-progress states.
                        this.TrainStatuses = this.Examples.GroupBy(a => a.IntentName)
                            .Select(a => new TrainStatus { ModelId = a.Key, Details = new TrainDetails { Status = "Success", TrainingTime = DateTime.UtcNow, ExampleCount = a.Count() } })
                            .ToList();
                        return (200, null);
                    case ("GET", "train", false):
                        return (200, this.TrainStatuses);
                    case ("PUT", "publish", false):
                        // Publishing only counts calls in this stub, unlike the real service,
                        // which deploys the trained version to an endpoint.
                        this.Publications++;
                        return (200, null);
                    case ("PUT", "example", false):
                        this.Examples.Add(JsonSerializer.Deserialize<Example>(body, Options));
                        return (200, null);
                    case ("PUT", "examples", false):
                        this.Examples.AddRange(JsonSerializer.Deserialize<ExampleBatch>(body, Options).Models);
                        return (200, null);
                    default:
                        return (404, null);
                }
            }
        }

        public void Dispose()
        {
            this.app.StopAsync().Wait();
            ((IDisposable)this.app).Dispose();
        }
    }

    /// <summary>
    /// A phrase list as the service holds it; Phrases is one comma-separated string.
    /// </summary>
    public class PhraseList
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Phrases { get; set; }
        public bool IsActive { get; set; }
        public string Mode { get; set; }
        public bool Editable { get; set; }
    }

    /// <summary>
    /// A labelled example: its text and its intent.
    /// </summary>
    public class Example
    {
        public string Text { get; set; }
        public string IntentName { get; set; }
    }

    /// <summary>
    /// Several examples sent in one request.
    /// </summary>
    public class ExampleBatch
    {
        public List<Example> Models { get; set; }
    }

    /// <summary>
    /// The outcome of the last training for one intent.
    /// </summary>
    public class TrainStatus
    {
        public string ModelId { get; set; }
        public TrainDetails Details { get; set; }
    }

    /// <summary>
    /// Status, time and example count of one intent's training.
    /// </summary>
    public class TrainDetails
    {
        public string Status { get; set; }
        public DateTime TrainingTime { get; set; }
        public int ExampleCount { get; set; }
    }
}

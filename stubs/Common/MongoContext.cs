// Stand-in for the maker's Common library over its MongoDB database, which neither a registry nor
// this machine holds: each collection is read from a JSON array file instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Common.SharedObject;

namespace Common.Datas
{
    /// <summary>
    /// The database: one factory per collection that the updater reads.
    /// </summary>
    public class MongoContext
    {
        public static MongoContext Instance { get; } = new MongoContext();

        public JsonFileFactory<Person> PersonFactory { get; } = new JsonFileFactory<Person>();

        public JsonFileFactory<Series> SeriesFactory { get; } = new JsonFileFactory<Series>();

        public JsonFileFactory<Cinema> CinemaFactory { get; } = new JsonFileFactory<Cinema>();

        public JsonFileFactory<CategoryResum> CategoryResumFactory { get; } = new JsonFileFactory<CategoryResum>();
    }

    /// <summary>
    /// One collection, read at each call from the file named after the item class (Person.json...)
    /// in the folder that MONGO_DATA_DIR names.
    /// </summary>
    public class JsonFileFactory<T>
    {
        public List<T> GetItems()
        {
            string path = Path.Combine(Environment.GetEnvironmentVariable("MONGO_DATA_DIR") ?? ".", $"{typeof(T).Name}.json");
            return JsonSerializer.Deserialize<List<T>>(File.ReadAllText(path));
        }
    }
}

// Stand-in for the item classes of the maker's Common library: only the members the updater reads.
using System.Collections.Generic;
using Common.SharedObject.Filmographies;

namespace Common.SharedObject
{
    /// <summary>
    /// A person of the film world; the busiest have the longest filmography.
    /// </summary>
    public class Person
    {
        public string FullName { get; set; }
        public List<FilmographyItem> Filmography { get; set; }
    }

    /// <summary>
    /// A series.
    /// </summary>
    public class Series
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A film category.
    /// </summary>
    public class CategoryResum
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A cinema, its other names and the rooms it uses on each projecting day.
    /// </summary>
    public class Cinema
    {
        public string Name { get; set; }
        public List<string> ExtraNames { get; set; }
        public List<ProjectingDay> ProjectingDays { get; set; }
    }

    /// <summary>
    /// One day of screenings in a cinema.
    /// </summary>
    public class ProjectingDay
    {
        public List<Room> Rooms { get; set; }
    }

    /// <summary>
    /// A screening room.
    /// </summary>
    public class Room
    {
        public string Name { get; set; }
    }
}

namespace Common.SharedObject.Filmographies
{
    /// <summary>
    /// One work in a person's filmography; only counted.
    /// </summary>
    public class FilmographyItem
    {
    }
}

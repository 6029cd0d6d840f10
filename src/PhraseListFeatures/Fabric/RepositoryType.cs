/*
 * Five repository kinds, with implicit values from PersonNames as 0 to MovieTheater as 4.
 */
namespace UpdaterLuis.PhraseListFeatures.Fabric
{
    public enum RepositoryType
    {
        PersonNames, SeriesName, CinemaNames, CategoryName, MovieTheater
    }
}

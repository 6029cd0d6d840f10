/*
 * Maps a type to a factory that builds a LuisApiHandler.
 */
using UpdaterLuis.Processor;
using System;
using System.Collections.Generic;

namespace UpdaterLuis.Processor
{
    public class LuisHandlerFabric : Dictionary<Type, Func<LuisApiHandler>>
    {
    }
}

/*
 * Builds a new array of ten Str zone names on every call; one of them, "Olympus slope", contains a
 * space, so comparisons must use the exact text.
 */
using ni.utils.str;

namespace App.Config
{
    public static class ZoneNames
    {
        public static Str[] GetZoneNames()
        {
            return new Str[]
		    {
			    Str.create("AidZone"),
			    Str.create("BlueCaves"),
			    Str.create("Fiv"),
			    Str.create("GreenValley"),
			    Str.create("Lobby"),
			    Str.create("Meteorcliffs"),
			    Str.create("Olympus slope"),
			    Str.create("Olymp"),
			    Str.create("Beach"),
			    Str.create("IslandNaxos")
		    };
        }
    }
}

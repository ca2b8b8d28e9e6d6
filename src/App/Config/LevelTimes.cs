/*
 * Returns a new array of ten colon-separated time strings, in fixed order, on every call.
 */
namespace App.Config
{
    public static class LevelTimes
    {
        public static string[] GetLevelTimes()
        {
		    return new string[]
			{
				"01:30",
				"01:48",
				"01:20",
				"01:41",
				"01:15",
				"01:35",
				"01:12",
				"01:19",
				"01:17",
				"01:26"
			};
        }
    }
}

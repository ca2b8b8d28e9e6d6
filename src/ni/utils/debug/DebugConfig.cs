using ni.serialization;
using ni.utils.str;

namespace ni.utils.debug
{
	/// <summary>
	/// Developer switches from Config/debugConfig; a switch that is not there keeps its default.
	/// </summary>
	public static class DebugConfig
	{
		private static readonly JsonSerializer json = JsonSerializer.createFromTextFile(Str.create("Config/debugConfig")) ?? new JsonSerializer();

		public static bool getBool(string key, bool def)
		{
			return json.getBool(key, def);
		}
	}
}

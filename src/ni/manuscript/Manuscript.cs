using System.Collections.Generic;
using ni.utils.str;

namespace ni.manuscript
{
	/// <summary>
	/// A command that scripts can use, known by its name.
	/// </summary>
	public abstract class ManuscriptFactory
	{
		public abstract Str getName();
	}

	public static class Manuscript
	{
		private static readonly Dictionary<Str, ManuscriptFactory> myFactories = new Dictionary<Str, ManuscriptFactory>();

		public static void addFactoryClass(ManuscriptFactory factory)
		{
			myFactories[factory.getName()] = factory;
		}

		public static ManuscriptFactory getFactory(Str name)
		{
			ManuscriptFactory factory;
			myFactories.TryGetValue(name, out factory);
			return factory;
		}
	}

	/// <summary>
	/// Whether the scripts of each type may run; all may until told otherwise.
	/// </summary>
	public static class ManuscriptEngine
	{
		private static readonly Dictionary<Str, bool> myEnabled = new Dictionary<Str, bool>();

		public static void enableScriptsForType(Str type, bool enable)
		{
			myEnabled[type] = enable;
		}

		public static bool isEnabledScriptsForType(Str type)
		{
			bool enabled;
			return !myEnabled.TryGetValue(type, out enabled) || enabled;
		}
	}
}

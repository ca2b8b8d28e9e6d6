/*
 * Each name is made once with Str.create and kept in a static readonly field for code to share.
 * Some are keys in use: FeatureFabric maps actorWork and returnedToBase to ActorWorkFeature and
 * ReturnToBaseFeature, and ActorWorkFeature builds its returned-to-base feature by that name.
 */
using ni.utils.str;

namespace ni.game.logic
{
	/// <summary>
	/// Names of logic variables, tags, features and roles that the engine and the game share.
	/// </summary>
	public static class SystemStrings
	{
		public static readonly Str str_varPostfixIncremetedCounter = Str.create("_incremented");
		public static readonly Str str_levelLogicResource = Str.create("levelLogicResource");
		public static readonly Str str_levelLogicResourceInvisible = Str.create("levelLogicResourceInvisible");
		public static readonly Str str_levelCompletedDelay = Str.create("levelCompletedDelay");
		public static readonly Str str_lastLevelStars = Str.create("lastLevelStars");
		public static readonly Str str_lastLevelTime = Str.create("lastLevelTime");
		public static readonly Str str_lastMapEntered = Str.create("lastMapEntered");
		/// <summary>
		/// TutorialManager reads this variable, and a tutorial counts as active only while the
		/// variable exists and is above 0.
		/// </summary>
		public static readonly Str str_IsTutorialActive = Str.create("IsTutorialActive");
		public static readonly Str str_tutorial = Str.create("tutorial");
		public static readonly Str str_actorWork = Str.create("actorWork");
		public static readonly Str str_autoproduction = Str.create("autoproduction");
		public static readonly Str str_itemProduction = Str.create("itemProduction");
		/// <summary>
		/// ActionFabric registers ChangeVariablesAction under this key, so a JSON action of this
		/// type gets a copy of that action.
		/// </summary>
		public static readonly Str str_changeVariables = Str.create("changeVariables");
		public static readonly Str str_returnedToBase = Str.create("returnedToBase");
		public static readonly Str str_workCompleted = Str.create("workCompleted");
		public static readonly Str str_character = Str.create("character");
		public static readonly Str str_worker = Str.create("worker");
		public static readonly Str str_idle0 = Str.create("idle0");
	}
}

using Core;
using ni.events;
using ni.game.based;
using ni.game.logic.features;

namespace ni.game.logic.events
{
	public class BindFeatureEvent : AbstractEvent
	{
		public EntityBase myEntity;
		public FeatureBase myFeature;

		public BindFeatureEvent(EntityBase entity, FeatureBase feature)
		{
			myEntity = entity;
			myFeature = feature;
		}
	}

	/// <summary>
	/// The screen's outer borders should be shown or hidden again.
	/// </summary>
	public class BordersVisibilityEvent : AbstractEvent
	{
	}

	/// <summary>
	/// A click asked for actions that cannot be done.
	/// </summary>
	public class CantDoActionsEvent : AbstractEvent
	{
	}

	public class CraftRecipeOpenEvent : AbstractEvent
	{
		public string myRecipeName;

		public CraftRecipeOpenEvent(string recipeName)
		{
			myRecipeName = recipeName;
		}
	}

	public class LevelLoadedEvent : AbstractEvent
	{
		public LevelObject myLevel;

		public LevelLoadedEvent(LevelObject level)
		{
			myLevel = level;
		}
	}

	public class LevelUnLoadedEvent : AbstractEvent
	{
		public LevelObject myLevel;

		public LevelUnLoadedEvent(LevelObject level)
		{
			myLevel = level;
		}
	}

	/// <summary>
	/// The gameplay mode (game state) changed.
	/// </summary>
	public class SetGameplayModeEvent : AbstractEvent
	{
		public int myIndex;

		public SetGameplayModeEvent(int index)
		{
			myIndex = index;
		}
	}
}

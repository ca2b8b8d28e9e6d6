using System;
using System.Collections.Generic;
using Core;
using ni.game.based;
using ni.game.logic.actions;
using ni.game.logic.workqueue;
using ni.serialization;
using ni.utils.calc;
using ni.utils.str;
using App.Config;

namespace ni.game.logic.features
{
	public delegate bool ClickConditionHook(EntityBase entity, FeatureBase feature, bool allConditionsCheckState);

	/// <summary>
	/// What an entity can do: the logic variables it needs ("conditions"), the actions it runs and,
	/// for a timed feature, its timer.
	/// </summary>
	public class FeatureBase : ISerializable
	{
		/// <summary>
		/// Has the last word on a click, given whether the conditions hold.
		/// </summary>
		public static ClickConditionHook myClickConditionHook;

		protected Str myName = Str.Empty;
		protected readonly List<ActionBase> myActions = new List<ActionBase>();
		private readonly List<KeyValuePair<Str, float>> myConditions = new List<KeyValuePair<Str, float>>();
		private TimerTween myTimerTween;

		public Str getName()
		{
			return myName;
		}

		public void setName(Str name)
		{
			myName = name;
		}

		public bool hasActions()
		{
			return myActions.Count > 0;
		}

		public ActionBase getActionByType(Str type)
		{
			return myActions.Find(action => action.getType() == type);
		}

		public List<ActionBase> getActionsByType(Str type)
		{
			return myActions.FindAll(action => action.getType() == type);
		}

		public TimerTween getTimerTween()
		{
			return myTimerTween;
		}

		public bool checkConditions()
		{
			foreach (var condition in myConditions)
			{
				CalcVarBase variable = GameServices.logicManager.tryGetVariable(condition.Key);
				if (variable == null || variable.getValue() < condition.Value)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Whether a click on the entity may use this feature.
		/// </summary>
		public bool isClickAllowed(EntityBase entity)
		{
			bool allConditions = checkConditions();
			return myClickConditionHook == null ? allConditions : myClickConditionHook(entity, this, allConditions);
		}

		/// <summary>
		/// Runs the actions once the timer's time has passed, as a gameplay job that goes with its
		/// level; at once without a timer.
		/// </summary>
		public virtual void run()
		{
			if (myTimerTween == null)
			{
				runActions();
			}
			else
			{
				JobHandle job = GameServices.gameplayProcessor.processAfterTimeout((int)(myTimerTween.getTime() * 1000), runActions, myName.String);
				LevelObject.getLevelObject().addDestroyHandler(() => GameServices.gameplayProcessor.removeJob(job));
			}
		}

		private void runActions()
		{
			foreach (ActionBase action in myActions)
			{
				action.run();
			}
		}

		public virtual void serialize(JsonSerializer serializer)
		{
		}

		public virtual void unSerialize(JsonSerializer serializer)
		{
			JsonSerializer.Array conditions = serializer.getArray("conditions");
			for (int i = 0; conditions != null && i < conditions.size(); i++)
			{
				myConditions.Add(new KeyValuePair<Str, float>(conditions.getItem(i).getStr("name"), conditions.getItem(i).getFloat("value")));
			}
			JsonSerializer.Array actions = serializer.getArray("actions");
			for (int i = 0; actions != null && i < actions.size(); i++)
			{
				myActions.Add(ActionFabric.createAction(actions.getItem(i).getStr("type"), actions.getItem(i)));
			}
			if (serializer.hasKey("time"))
			{
				myTimerTween = new TimerTween(serializer.getFloat("time"));
			}
		}
	}

	/// <summary>
	/// The features by name; a name with no factory makes a plain feature.
	/// </summary>
	public static class FeatureFabric
	{
		private static readonly Dictionary<Str, Func<FeatureBase>> myFactories = new Dictionary<Str, Func<FeatureBase>>
		{
			{ SystemStrings.str_actorWork, () => new ActorWorkFeature() },
			{ SystemStrings.str_returnedToBase, () => new ReturnToBaseFeature() },
			{ Str.create("workerBase"), () => new WorkerBaseFeature() }
		};

		public static void registerFeatureFabric(Str name, Func<FeatureBase> factory)
		{
			myFactories[name] = factory;
		}

		public static FeatureBase createFeature(Str name)
		{
			Func<FeatureBase> factory;
			FeatureBase feature = myFactories.TryGetValue(name, out factory) ? factory() : new FeatureBase();
			feature.setName(name);
			return feature;
		}
	}
}

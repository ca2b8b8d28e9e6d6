/*
 * An achievement definition read from JSON: id, level restriction, text keys, icon, collector
 * flag, a Trigger, and a target value per variable taken from the trigger's conditions.
 * checkForCompletion compares the profile's collected sums with these targets and, once every
 * target is reached, marks the achievement completed through AchieveManager. Completion state is
 * kept in the user profile, not in this object.
 */
using System.Collections.Generic;
using App.Config;
using ni.game.logic;
using ni.serialization;
using ni.utils.str;

namespace ni.game.achievements {
	public class Achieve : ISerializable
	{
		public bool IsCollector { get { return myIsCollector; } }
		
		public IReadOnlyList<Str> getTargetVariableNames()
		{
			return myTargetValues.GetKeys();
		}

		private Trigger myTrigger;

		private readonly OrderedMap<Str, int> myTargetValues = new OrderedMap<Str, int>(false, "");

		private int myId;
		private int myLevelNum;

		private string myNameKey;
		
		private string myDescriptionKey;
		
		private Str myIcon;

		private bool myIsCollector;

		public Achieve(LogicManager logicManager)
		{
			myTrigger = new Trigger(logicManager, false);
		}

		public int getId()
		{
			return myId;
		}

		/// <summary>
		/// A level number of 0 means no restriction; otherwise only that exact level counts.
		/// Example: with myLevelNum 3, level 3 is not blocked and level 4 is.
		/// </summary>
		public bool isBlockedByLevelNum(int levelNum)
		{
			if (myLevelNum == 0)
			{
				return false;
			}

			return levelNum != myLevelNum;
		}

		public string getNameKey()
		{
			return myNameKey;
		}

		public string getDescriptionKey()
		{
			return myDescriptionKey;
		}

		public Str getIcon()
		{
			return myIcon;
		}

		public void startListen()
		{
			myTrigger.startListen();
		}

		public void stopListen()
		{
			myTrigger.stopListen();
		}

		public void serialize(JsonSerializer serializer)
		{
			
		}

		public void unSerialize(JsonSerializer serializer)
		{
			myId = serializer.getInt("id");
			myIsCollector = serializer.getBool("collector");
			myLevelNum = serializer.getInt("levelNum");
			myNameKey = serializer.getString("nameKey");
			myDescriptionKey = serializer.getString("descriptionKey");
			myIcon = serializer.getStr("icon");

			JsonSerializer triggerSerializer = serializer.getObject("trigger");
			myTrigger.unSerialize(triggerSerializer);
			myTrigger.setParameter(myId);

			// Cleared first so a repeated unSerialize does not keep targets from an earlier
			// definition.
			myTargetValues.Clear();

			// Targets come from the same "conditions" array the trigger read, keyed by each
			// condition's "name" with its "value" as the target.
			JsonSerializer.Array conditionsArray = triggerSerializer.getArray("conditions");

			for (int i = 0; i < conditionsArray.size(); i++)
			{
				JsonSerializer conditionSerializer = conditionsArray.getItem(i);

				Str name = conditionSerializer.getStr("name");
				int targetValue = conditionSerializer.getInt("value");

				myTargetValues.Put(name, targetValue);
			}
		}

		public void checkForCompletion()
		{
			Achievement achieveData = GameServices.userProfile.getAchievement(getId());

			// No profile record means nothing has been collected yet, so the achievement cannot be
			// complete.
			if (achieveData == null)
			{
				return;
			}

			// Returns at the first target not yet reached. Example: targets wood 10 and stone 5
			// with sums 12 and 4 stop at stone, so nothing is marked.
			for (int i = 0; i < myTargetValues.Count(); i++)
			{
				Str variableName = myTargetValues.GetKeyAt(i);

				if (achieveData.GetCurrentSum(variableName) < myTargetValues.GetValueAt(i))
				{
					return;
				}
			}

			AchieveManager.setAchieveCompleted(this, true);
		}

		public bool isCompleted()
		{
			return GameServices.userProfile.isAchievementCompleted(myId);
		}
	}
}

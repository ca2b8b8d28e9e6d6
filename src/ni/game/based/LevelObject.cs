using System.Text.RegularExpressions;
using App.Config;
using Core;
using ni.game.logic;
using ni.serialization;
using ni.ui;
using ni.utils.str;
using UnityEngine;

namespace ni.game.based
{
	/// <summary>
	/// The level being played, loaded from its level file: its number (the digits that end its
	/// path), the window shown after it ("afterword"), the values its variables start with
	/// ("vars") and its triggers, which listen while it lives. Its info popup, hidden until the
	/// pointer rests on a building, goes with it.
	/// </summary>
	public class LevelObject : BaseObject
	{
		private static LevelObject myLevelObject;

		private int myLevelNum = -1;
		private Str myWindowName = Str.Empty;
		private bool myIsCompleted;
		private LevelInfoPopup myInfoPopup;
		protected JsonSerializer myData;

		public static LevelObject getLevelObject()
		{
			return myLevelObject;
		}

		public int getLevelNum()
		{
			return myLevelNum;
		}

		public Str getWindowName()
		{
			return myWindowName;
		}

		public bool isCompleted()
		{
			return myIsCompleted;
		}

		public void setCompleted(bool completed)
		{
			myIsCompleted = completed;
		}

		public LevelInfoPopup getInfoPopup()
		{
			return myInfoPopup;
		}

		public JsonSerializer getData()
		{
			return myData;
		}

		/// <summary>
		/// The level's resources start again from their defaults, and the delay before the win
		/// popup from the game settings, unless the level's vars say otherwise.
		/// </summary>
		public virtual void load(Str path)
		{
			myData = JsonSerializer.createFromTextFile(path);
			if (myData == null)
			{
				throw new ResourceException("No level " + path);
			}
			myLevelObject = this;
			Match number = Regex.Match(path.String, "[0-9]+$");
			myLevelNum = number.Success ? int.Parse(number.Value) : -1;
			myWindowName = myData.getStr("afterword");
			myInfoPopup = GameServices.getBootManager().createLevelInfoPopup();
			myInfoPopup.setActive(false);
			addChild(myInfoPopup, new Vector3(0, 0, 0));

			LogicManager logicManager = GameServices.logicManager;
			logicManager.resetTaggedVariables(SystemStrings.str_levelLogicResource);
			logicManager.setVariableValue(SystemStrings.str_levelCompletedDelay, GameSettings.GetLevelCompletedEventDelay());
			JsonSerializer.Array vars = myData.getArray("vars");
			for (int i = 0; vars != null && i < vars.size(); i++)
			{
				logicManager.getVariable(vars.getItem(i).getStr("name")).setValue(vars.getItem(i).getFloat("value"));
			}
			GameTimer.startLevelTime(true);

			JsonSerializer.Array triggers = myData.getArray("triggers");
			for (int i = 0; triggers != null && i < triggers.size(); i++)
			{
				Trigger trigger = new Trigger(logicManager, false);
				trigger.unSerialize(triggers.getItem(i));
				trigger.startListen();
				addDestroyHandler(trigger.stopListen);
			}
			addDestroyHandler(() =>
			{
				GameTimer.startLevelTime(false);
				if (myLevelObject == this)
				{
					myLevelObject = null;
				}
			});
		}
	}
}

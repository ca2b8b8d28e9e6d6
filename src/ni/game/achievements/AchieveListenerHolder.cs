/*
 * Links one target variable of one achievement to the logic manager's incremented-counter variable
 * for that name, so each rise in the counter can update progress. The value listener is added in
 * the constructor and removed by a handler registered on this Destroyable, so destroying the
 * holder detaches it. Updates apply only while AchieveManager is listening on a level, for an
 * achievement that is neither completed nor blocked on that level.
 */
using App.Config;
using ni.events;
using ni.utils.calc;
using ni.utils.str;

namespace ni.game.achievements {
	public class AchieveListenerHolder : Destroyable
	{
		private readonly Achieve myAchieve;
		private readonly Str myVarName;

		public AchieveListenerHolder(Str varName, Achieve achieve) : base(null)
		{
			myAchieve = achieve;
			myVarName = varName;

			// The listener goes on the counter named by the variable name plus the
			// incremented-counter suffix, which GameResource raises only by positive changes of
			// the base variable.
			Str incrementedVarName = Str.create(varName.String + ni.game.logic.SystemStrings.str_varPostfixIncremetedCounter.String);
			CalcVarBase incVar = GameServices.logicManager.getVariable(incrementedVarName);
			ulong id = incVar.addValueListener(setValueListener);
			
			addHandler(delegate 
			{
				incVar.removeValueListener(id);
			}, null);
		}

		private void setValueListener(CalcVarBase calcVar, float oldValue, float newValue)
		{
			int currentLevelNum = AchieveManager.CurrentLevelNum;
			
			if (!AchieveManager.IsListening || currentLevelNum == -1)
			{
				return;
			}

			if (myAchieve.isCompleted())
			{
				return;
			}

			if (myAchieve.isBlockedByLevelNum(currentLevelNum))
			{
				return; 
			}
			
			Achievement achieveData = GameServices.userProfile.getAchievement(myAchieve.getId());
			
			if (achieveData == null)
			{
				achieveData = initializeAchieveDataContainer(myAchieve.getId());
			}
		
			// Keeps the highest counter value seen on this level. Example: stored 7 and new 9
			// writes 9 and rechecks completion, new 5 changes nothing; the cast truncates, so 9.8
			// stores 9.
			int collectedValue = achieveData.GetValueAtLevel(myVarName, currentLevelNum);
			
			if (newValue > collectedValue)
			{
				achieveData.SetLevelValue(myVarName, currentLevelNum, (int)newValue);
				myAchieve.checkForCompletion();
			}
		}

		private Achievement initializeAchieveDataContainer(int achieveId)
		{
			Achievement achieveData = new Achievement(achieveId);
			GameServices.userProfile.setAchievement(achieveData);

			return achieveData;
		}
	}
}

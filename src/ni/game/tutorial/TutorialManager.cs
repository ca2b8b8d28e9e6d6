using App.Config;
using ni.game.logic;
using ni.utils.calc;

namespace ni.game.tutorial
{
	public static class TutorialManager
	{
		/// <summary>
		/// A tutorial is active while its logic variable is above 0.
		/// </summary>
		public static bool isTutorialActive()
		{
			CalcVarBase variable = GameServices.logicManager.tryGetVariable(SystemStrings.str_IsTutorialActive);
			return variable != null && variable.getValue() > 0;
		}
	}
}

using System.Collections.Generic;
using App.Config;
using ni.game.gameresources.events;

namespace ni.game.based.ui
{
	/// <summary>
	/// A button: a press calls its listeners in order, then fires its action, if it has one, as an
	/// ActionEvent. A disabled button ignores presses.
	/// </summary>
	public class NIButtonBase : BaseObject
	{
		public delegate void onButtonPressed(NIButtonBase button);

		private readonly List<onButtonPressed> myListeners = new List<onButtonPressed>();
		public string myAction;
		protected bool myIsEnabled = true;

		public void addListener(onButtonPressed listener)
		{
			myListeners.Add(listener);
		}

		public bool isEnabled()
		{
			return myIsEnabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			myIsEnabled = enabled;
		}

		public void press()
		{
			if (!myIsEnabled)
			{
				return;
			}
			foreach (onButtonPressed listener in myListeners.ToArray())
			{
				listener(this);
			}
			if (!string.IsNullOrEmpty(myAction))
			{
				GameServices.eventRouter.fireEvent(new ActionEvent(myAction, this));
			}
		}
	}

	public class NIButton : NIButtonBase
	{
	}
}

using System.Collections.Generic;
using ni.game.based;
using ni.game.based.text;
using ni.utils.calc;
using ni.utils.str;

namespace ni.ui.controls
{
	/// <summary>
	/// A line of variable icons and coloured texts.
	/// </summary>
	public class FormattedLine : BaseObject
	{
		private readonly List<string> myParts = new List<string>();

		public void addIcon(CalcVarBase variable)
		{
			myParts.Add("[" + variable.getName() + "]");
		}

		public void addText(string text, Str color)
		{
			myParts.Add(text);
		}

		public string getText()
		{
			return string.Join(" ", myParts);
		}
	}

	/// <summary>
	/// A text laid out in its box.
	/// </summary>
	public class NITextContainer : BaseObject
	{
		public TextObjectTMP Text;

		protected override void onCreated()
		{
			base.onCreated();
			Text = createObject<TextObjectTMP>();
			addChild(Text, new UnityEngine.Vector3(0, 0, 0));
		}

		public void applyAlignment()
		{
		}
	}
}

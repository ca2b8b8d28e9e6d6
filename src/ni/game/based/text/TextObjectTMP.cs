using App.Config;

namespace ni.game.based.text
{
	/// <summary>
	/// A text on screen: setText shows a text through the locale, setTextAsIs shows it as given.
	/// </summary>
	public class TextObjectTMP : BaseObject
	{
		private string myText = string.Empty;
		private float myAlpha = 1f;

		public void setText(string text, string arg2)
		{
			myText = GameServices.locale.get(text);
		}

		public void setTextAsIs(string text)
		{
			myText = text;
		}

		public string getText()
		{
			return myText;
		}

		public void setAlpha(float alpha)
		{
			myAlpha = alpha;
		}

		public float getAlpha()
		{
			return myAlpha;
		}
	}
}

namespace ni.game.based
{
	/// <summary>
	/// A panel drawn from several parts.
	/// </summary>
	public class Multiline : BaseObject
	{
	}
}

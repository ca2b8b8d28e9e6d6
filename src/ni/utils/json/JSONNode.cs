namespace ni.utils.json
{
	/// <summary>
	/// One value read from a JSON document; Value is its text (numbers and bools as written), or
	/// null for a JSON null, an object or an array.
	/// </summary>
	public class JSONNode
	{
		private readonly string myValue;

		public JSONNode(string value)
		{
			myValue = value;
		}

		public string Value
		{
			get { return myValue; }
		}
	}
}

namespace ni.game.logic.savegame
{
	/// <summary>
	/// The game's own saved data, which a game extends.
	/// </summary>
	public class DataModel
	{
	}
}

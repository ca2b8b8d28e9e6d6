using Core;

namespace Support
{
	/// <summary>
	/// A game object of a level: an entity with its descriptor's data.
	/// </summary>
	public class GameObjectDescriptor : EntityBase
	{
	}
}

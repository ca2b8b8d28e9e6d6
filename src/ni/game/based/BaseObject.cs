using UnityEngine;

namespace ni.game.based
{
	/// <summary>
	/// The root of the game's scene objects.
	/// </summary>
	public class BaseObject : MonoBehaviour
	{
	}
}

// Stand-in for Unity's component classes: the host engine is not on this machine.
namespace UnityEngine
{
	public class Component : Object
	{
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}
}

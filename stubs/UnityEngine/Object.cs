// Stand-in for Unity's UnityEngine.Object: the host engine is not on this machine.
namespace UnityEngine
{
	public class Object
	{
		public string name;
	}
}

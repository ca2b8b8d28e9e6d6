using ni.utils.str;
using UnityEngine;

namespace ni.game.based
{
	/// <summary>
	/// Holds an instance of a prefab from the resources.
	/// </summary>
	public class PrefabObject : BaseObject
	{
		private GameObject myInstance;

		public void setFromResource(Str resPath)
		{
			myInstance = Resources.Load<GameObject>(resPath.String);
			myInstance.transform.parent = transform;
		}

		public GameObject getPrefabInstance()
		{
			return myInstance;
		}
	}
}

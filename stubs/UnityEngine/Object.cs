// Stand-in for Unity's UnityEngine.Object: the host engine is not on this machine.
namespace UnityEngine
{
	public class Object
	{
		private string myName;

		public virtual string name
		{
			get { return myName; }
			set { myName = value; }
		}

		/// <summary>
		/// Destroying a game object takes it out of the scene.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				gameObject.transform.parent = null;
				gameObject.SetActive(false);
			}
		}
	}
}

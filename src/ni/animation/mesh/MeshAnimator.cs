using ni.game.based;
using ni.utils.str;

namespace ni.animation.mesh
{
	public enum SequenceSwitchType
	{
		Normal
	}

	/// <summary>
	/// Shows a frame of a mesh animation.
	/// </summary>
	public class MeshAnimator : BaseObject
	{
		public Str myMeshName = Str.Empty;
		public int myFrame;

		protected override void onCreated()
		{
			base.onCreated();
			initializeRendererHolder();
		}

		public void setDarken(bool darken, bool flag2)
		{
		}
	}

	/// <summary>
	/// A scene object drawn by its own mesh animator.
	/// </summary>
	public class MeshAnimatorObject : BaseObject
	{
		public MeshAnimator myMeshAnimator;

		protected override void onCreated()
		{
			base.onCreated();
			myMeshAnimator = createObject<MeshAnimator>();
			addChild(myMeshAnimator, new UnityEngine.Vector3(0, 0, 0));
		}

		public void setMesh(Str resName)
		{
			myMeshAnimator.myMeshName = resName;
		}

		public void setFrame(int frame)
		{
			myMeshAnimator.myFrame = frame;
		}
	}
}

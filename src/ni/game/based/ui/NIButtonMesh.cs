using System;
using System.Collections.Generic;
using ni.animation.mesh;
using ni.utils.str;

namespace ni.game.based.ui
{
	public enum ButtonState
	{
		Normal,
		Disabled
	}

	public delegate void SetStateDelegate(ButtonState previousState, ButtonState currentState);

	/// <summary>
	/// A button drawn by a mesh.
	/// </summary>
	public class NIButtonBaseMesh : NIButtonBase
	{
	}

	/// <summary>
	/// A mesh button with states and hover handlers; the pointer reaches it through its hover
	/// collider, which a button may go without.
	/// </summary>
	public class NIButtonMesh : NIButtonBaseMesh
	{
		public MeshAnimator myMeshAnimator;
		private ButtonState myState = ButtonState.Normal;
		private bool myHasHoverCollider = true;
		private readonly List<SetStateDelegate> myOnSetState = new List<SetStateDelegate>();
		private readonly List<Action> myOnHoverEnter = new List<Action>();
		private readonly List<Action> myOnHoverLeave = new List<Action>();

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

		public Str getResName()
		{
			return myMeshAnimator.myMeshName;
		}

		public void setState(ButtonState state)
		{
			ButtonState previous = myState;
			myState = state;
			foreach (SetStateDelegate onSetState in myOnSetState.ToArray())
			{
				onSetState(previous, state);
			}
		}

		public override void setEnabled(bool enabled)
		{
			base.setEnabled(enabled);
			setState(enabled ? ButtonState.Normal : ButtonState.Disabled);
		}

		public void addOnSetStateDelegate(SetStateDelegate onSetState)
		{
			myOnSetState.Add(onSetState);
		}

		public void addOnHoverEnterDelegate(Action onEnter)
		{
			myOnHoverEnter.Add(onEnter);
		}

		public void addOnHoverLeaveDelegate(Action onLeave)
		{
			myOnHoverLeave.Add(onLeave);
		}

		public void clearHoverCollider()
		{
			myHasHoverCollider = false;
		}

		/// <summary>
		/// The pointer enters (true) or leaves the button; the handlers run even on a disabled
		/// button.
		/// </summary>
		public void hover(bool enter)
		{
			if (!myHasHoverCollider)
			{
				return;
			}
			foreach (Action handler in (enter ? myOnHoverEnter : myOnHoverLeave).ToArray())
			{
				handler();
			}
		}
	}
}

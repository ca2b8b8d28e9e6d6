using System;
using System.Collections.Generic;
using ni.game.based;
using ni.game.based.text;
using ni.game.based.ui;
using ni.game.logic;
using ni.utils.str;
using UnityEngine;

namespace ni.ui
{
	/// <summary>
	/// Shows a text ("InfoText") until its "OK_btn" closes it; the closed delegate runs then.
	/// </summary>
	public class InfoWindow : UIWindowBaseObject
	{
		private Action myClosedDelegate;

		protected override void onCreated()
		{
			base.onCreated();
			getChildByName<NIButtonBase>("OK_btn").addListener(button => destroy());
			addDestroyHandler(() =>
			{
				if (myClosedDelegate != null)
				{
					myClosedDelegate();
				}
			});
		}

		public void setInfoText(string text)
		{
			getChildByName<TextObjectTMP>("InfoText").setText(text, "");
		}

		public void setClosedDelegate(Action onClosed)
		{
			myClosedDelegate = onClosed;
		}
	}

	public class OptionsWindow : UIWindowBaseObject
	{
		/// <summary>
		/// Whether tutorial scripts ran before the options or pause window stopped them.
		/// </summary>
		public static bool lastTutorialScriptsState;
	}

	/// <summary>
	/// A map of level buttons named "PlayLevelButton" and the level number, on a layer that
	/// scrolls within its size. Passed levels show their stars.
	/// </summary>
	public class MapWindow : UIWindowBaseObject
	{
		protected int myFirstNotPassedLevel;
		protected bool myIsPlayButtonPressed;
		protected int myLevelToPlay;
		private BaseObject myScrollLayer;
		private float myLayerWidth;
		private float myLayerHeight;

		protected virtual Str mapIconOpen
		{
			get { return Str.Empty; }
		}

		protected virtual Str mapIconLocked
		{
			get { return Str.Empty; }
		}

		protected virtual string mapIconName
		{
			get { return string.Empty; }
		}

		protected override void onCreated()
		{
			base.onCreated();
			myLevelToPlay = LogicHelper.getLevelToPlay();
			myFirstNotPassedLevel = LogicHelper.getFirstNotPassedLevel();
		}

		protected virtual void setLevelButtonState(NIButtonMesh b)
		{
			int levelNum;
			int.TryParse(b.name.Substring("PlayLevelButton".Length), out levelNum);
			b.setMesh(mapIconOpen);
			if (levelNum > 0 && levelNum < myFirstNotPassedLevel)
			{
				setStars(b, levelNum);
			}
		}

		protected virtual void setStars(NIButtonBaseMesh button, int levelNum)
		{
		}

		protected virtual void setLogoPosition()
		{
		}

		protected BaseObject getLogo()
		{
			return getChildByName("Logo");
		}

		protected void lockAllButtons()
		{
			forEachChildren<NIButtonBase>(button =>
			{
				button.setEnabled(false);
				return true;
			});
		}

		protected void setScrollLocked(bool locked)
		{
		}

		protected void setLayerScrollable(BaseObject layer, float width, float height)
		{
			myScrollLayer = layer;
			myLayerWidth = width;
			myLayerHeight = height;
		}

		/// <summary>
		/// Moves the layer, keeping the camera's view on it.
		/// </summary>
		protected void setScrollableLayerPosition(float x, float y)
		{
			if (myScrollLayer == null)
			{
				return;
			}
			float maxX = Math.Max(0, myLayerWidth / 2 - ni.camera.CameraUtils.getMaxX());
			float maxY = Math.Max(0, myLayerHeight / 2 + ni.camera.CameraUtils.getMinY());
			myScrollLayer.transform.localPosition = new Vector3(Math.Clamp(x, -maxX, maxX), Math.Clamp(y, -maxY, maxY), myScrollLayer.transform.localPosition.z);
		}
	}
}

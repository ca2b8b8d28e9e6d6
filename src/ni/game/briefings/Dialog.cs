using System;
using System.Collections.Generic;
using ni.game.based;
using ni.game.based.ui;
using ni.serialization;
using ni.ui;
using ni.utils.str;

namespace ni.game.briefings
{
	/// <summary>
	/// One picture of a dialog: the background, the characters on the left and right with their
	/// titles, and the text of the one who speaks.
	/// </summary>
	public class DialogFrame
	{
		public Str myBackgroundRes;
		public Str myLeftRes;
		public string myLeftTitle;
		public string myLeftText;
		public Str myRightRes;
		public string myRightTitle;
		public string myRightText;

		public DialogFrame(JsonSerializer serializer)
		{
			myBackgroundRes = serializer.getStr("background");
			myLeftRes = serializer.getStr("left");
			myLeftTitle = serializer.getString("leftTitle");
			myLeftText = serializer.getString("leftText");
			myRightRes = serializer.getStr("right");
			myRightTitle = serializer.getString("rightTitle");
			myRightText = serializer.getString("rightText");
		}
	}

	/// <summary>
	/// A briefing's frames (Data/Briefings/name) shown one after the other in a dialog window.
	/// When the last frame is passed, or the dialog is skipped, the window closes and the
	/// dialog's completion runs.
	/// </summary>
	public class Dialog
	{
		public static bool isActive;

		private readonly List<DialogFrame> myFrames = new List<DialogFrame>();
		private int myCurrentFrame;
		private BaseDialogWindow myWindow;
		private Action myOnComplete;

		public Dialog(Str briefingName)
		{
			JsonSerializer data = JsonSerializer.createFromTextFile(Str.create("Data/Briefings/" + briefingName.String));
			if (data == null)
			{
				throw new Core.ResourceException("No briefing " + briefingName);
			}
			JsonSerializer.Array frames = data.getArray("frames");
			for (int i = 0; frames != null && i < frames.size(); i++)
			{
				myFrames.Add(new DialogFrame(frames.getItem(i)));
			}
		}

		public int getCurrentFrame()
		{
			return myCurrentFrame;
		}

		public void run(BaseDialogWindow window, Action onComplete)
		{
			isActive = true;
			myWindow = window;
			myOnComplete = onComplete;
			myCurrentFrame = 0;
			window.setDialog(this);
			if (myFrames.Count == 0)
			{
				finish();
				return;
			}
			window.initialize(myFrames[0]);
		}

		public void nextFrame()
		{
			myCurrentFrame++;
			if (myCurrentFrame >= myFrames.Count)
			{
				finish();
				return;
			}
			myWindow.initialize(myFrames[myCurrentFrame]);
		}

		public void finish()
		{
			if (!isActive || myWindow == null)
			{
				return;
			}
			isActive = false;
			myWindow.destroyTweens();
			myWindow.destroy();
			myWindow = null;
			myOnComplete();
		}
	}

	/// <summary>
	/// The window a dialog is shown in: its "NextButton" goes to the next frame, its
	/// "SkipButton" ends the dialog.
	/// </summary>
	public class BaseDialogWindow : UIWindowBaseObject
	{
		protected Dialog currentDialog;
		protected BaseObject mySkipButton;

		protected override void onCreated()
		{
			base.onCreated();
			mySkipButton = getChildByName("SkipButton");
			NIButtonBase skip = mySkipButton as NIButtonBase;
			if (skip != null)
			{
				skip.addListener(button => currentDialog.finish());
			}
			NIButtonBase next = getChildByName<NIButtonBase>("NextButton");
			if (next != null)
			{
				next.addListener(button => currentDialog.nextFrame());
			}
		}

		public void setDialog(Dialog dialog)
		{
			currentDialog = dialog;
		}

		public virtual void initialize(DialogFrame frame)
		{
		}

		public virtual void destroyTweens()
		{
		}

		public virtual bool isAnyTweenWorking()
		{
			return false;
		}
	}

	/// <summary>
	/// Whether a comic is being shown.
	/// </summary>
	public static class Comics
	{
		public static bool isActive;
	}
}

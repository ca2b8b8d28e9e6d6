using ni.events;
using ni.game.based;
using ni.utils.str;

namespace ni.ui
{
	public enum WindowType
	{
		HUD,
		Popup,
		System,
		SystemTop,
		SystemTopNoModal
	}

	/// <summary>
	/// Makes the tween that shows a window; null means the window shows at once.
	/// </summary>
	public delegate object TweenFabric(BaseObject window);

	public class UIWindowLoadedEvent : AbstractEvent
	{
		public Str windowPath;
		public UIWindowBaseObject windowObject;

		public UIWindowLoadedEvent(Str windowPath, UIWindowBaseObject windowObject)
		{
			this.windowPath = windowPath;
			this.windowObject = windowObject;
		}
	}

	/// <summary>
	/// A window opened by the window manager from its layout.
	/// </summary>
	public class UIWindowBaseObject : BaseObject
	{
		public bool isShowingNow;

		/// <summary>
		/// A "Close_btn" in the layout closes the window.
		/// </summary>
		protected override void onCreated()
		{
			base.onCreated();
			listenEvents<Events.ScreenSizeChangedEvent>(onChangeScreenSize);
			ni.game.based.ui.NIButtonBase close = getChildByName<ni.game.based.ui.NIButtonBase>("Close_btn");
			if (close != null)
			{
				close.addListener(button => destroy());
			}
		}

		protected virtual void onChangeScreenSize(Events.ScreenSizeChangedEvent evt)
		{
		}

		/// <summary>
		/// Runs once a frame while the window is open.
		/// </summary>
		public void update()
		{
			onUpdateEvent();
		}

		protected virtual void onUpdateEvent()
		{
		}

		public void show()
		{
			showNow();
		}

		public void showNow()
		{
			setActive(true);
			isShowingNow = true;
		}

		public void hideNow()
		{
			setActive(false);
			isShowingNow = false;
		}
	}
}

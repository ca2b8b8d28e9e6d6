using System;
using System.Collections.Generic;
using App.Config;
using Core;
using ni.game.based;
using ni.game.based.ui;
using ni.serialization;
using ni.utils.str;
using UnityEngine;

namespace ni.ui
{
	/// <summary>
	/// Opens windows by path: the window class comes from the fabric registered for the path, or
	/// from the caller; its children come from the layout file at that path, each a scene object
	/// class by name with its own name, position, text, action and children.
	/// </summary>
	public class WindowManager
	{
		private readonly Dictionary<Str, BaseObjectFabric> myFabrics = new Dictionary<Str, BaseObjectFabric>();
		private readonly List<UIWindowBaseObject> myWindows = new List<UIWindowBaseObject>();
		private static Dictionary<string, Type> myObjectTypes;

		public void registerWindowFabric(Str windowPath, BaseObjectFabric fabric)
		{
			myFabrics[windowPath] = fabric;
		}

		/// <summary>
		/// The windows that are open, oldest first.
		/// </summary>
		public List<UIWindowBaseObject> getWindows()
		{
			return myWindows;
		}

		public T openWindow<T>(Str path, WindowType type, TweenFabric tweenFabric, bool flag) where T : UIWindowBaseObject
		{
			BaseObjectFabric fabric;
			T window = (T)(myFabrics.TryGetValue(path, out fabric) ? fabric.create() : BaseObject.allocObject(typeof(T)));
			window.name = path.String.Substring(path.String.LastIndexOf('/') + 1);
			window.isShowingNow = true;
			loadLayout(window, path);
			myWindows.Add(window);
			window.addDestroyHandler(() => myWindows.Remove(window));
			window.notifyCreated();
			if (tweenFabric != null)
			{
				tweenFabric(window);
			}
			GameServices.eventRouter.fireEvent(new UIWindowLoadedEvent(path, window));
			return window;
		}

		/// <summary>
		/// The fog goes when the window goes.
		/// </summary>
		public T openWindowWithFog<T>(Str path, WindowType type, TweenFabric tweenFabric) where T : UIWindowBaseObject
		{
			BaseObject fog = createFogScreen(type);
			T window = openWindow<T>(path, type, tweenFabric, false);
			window.addDestroyHandler(fog.destroy);
			return window;
		}

		/// <summary>
		/// A control made by name, for its owner to place.
		/// </summary>
		public T createAsControl<T>(string name) where T : BaseObject
		{
			T control = (T)BaseObject.allocObject(typeof(T));
			control.name = name;
			control.notifyCreated();
			return control;
		}

		public BaseObject createFogScreen(WindowType type)
		{
			BaseObject fog = BaseObject.createObject<BaseObject>();
			fog.name = "fog";
			return fog;
		}

		/// <summary>
		/// Builds the layout's children under the object; a missing layout is an error.
		/// </summary>
		public void loadLayout(BaseObject obj, Str path)
		{
			JsonSerializer layout = JsonSerializer.createFromTextFile(path);
			if (layout == null)
			{
				throw new ResourceException("No layout " + path);
			}
			createChildren(obj, layout.getArray("children"));
		}

		private void createChildren(BaseObject parent, JsonSerializer.Array children)
		{
			for (int i = 0; children != null && i < children.size(); i++)
			{
				JsonSerializer item = children.getItem(i);
				BaseObject child = BaseObject.allocObject(getObjectType(item.getString("type", "BaseObject")));
				child.name = item.getString("name");
				parent.addChild(child, new Vector3(item.getFloat("x"), item.getFloat("y"), item.getFloat("z")));
				child.setActive(item.getBool("active", true));
				ni.game.based.text.TextObjectTMP text = child as ni.game.based.text.TextObjectTMP;
				if (text != null)
				{
					text.setText(item.getString("text", string.Empty), string.Empty);
				}
				NIButtonBase button = child as NIButtonBase;
				if (button != null)
				{
					button.myAction = item.getString("action");
				}
				createChildren(child, item.getArray("children"));
				child.notifyCreated();
			}
		}

		private static Type getObjectType(string name)
		{
			if (myObjectTypes == null)
			{
				myObjectTypes = new Dictionary<string, Type>();
				foreach (Type type in typeof(BaseObject).Assembly.GetTypes())
				{
					if (typeof(BaseObject).IsAssignableFrom(type))
					{
						myObjectTypes[type.Name] = type;
					}
				}
			}
			return myObjectTypes[name];
		}
	}
}

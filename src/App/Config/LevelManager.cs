using System;
using System.Collections.Generic;
using ni.animation;
using ni.game.based;
using ni.game.logic.events;
using ni.ui;
using ni.utils.str;

namespace App.Config
{
    /// <summary>
    /// Shows one screen at a time: a level (a path under Data/Levels/, made as the level class
    /// registered for the path, or the default one) or a window. Loading one closes the other;
    /// levels announce their loading and unloading. With fading on, the screen is shaded at each
    /// change until an unshading tween clears it.
    /// </summary>
    public class LevelManager
    {
        private readonly Dictionary<Str, Type> myLevelTypes = new Dictionary<Str, Type>();
        private Type myDefaultLevelType = typeof(LevelObject);
        private LevelObject myLevel;
        private UIWindowBaseObject myWindow;
        private bool myIsFading;
        private float myShading;

        public void setLevelObjectType(Str levelPath, Type levelType)
        {
            this.myLevelTypes[levelPath] = levelType;
        }

        public void setLevelObjectType(Type levelType)
        {
            this.myDefaultLevelType = levelType;
        }

        public LevelObject getLevel()
        {
            return this.myLevel;
        }

        public UIWindowBaseObject getWindow()
        {
            return this.myWindow;
        }

        public void loadLevelOrWindow(Str path)
        {
            this.closeScreen();
            if (this.myIsFading)
            {
                this.myShading = 1f;
            }
            if (!path.String.StartsWith("Data/Levels/"))
            {
                UIWindowBaseObject window = GameServices.windowManager.openWindow<UIWindowBaseObject>(path, WindowType.System, null, false);
                // A level loaded while the window opened replaces it.
                if (this.myLevel != null)
                {
                    window.destroy();
                    return;
                }
                this.myWindow = window;
                return;
            }
            Type levelType;
            if (!this.myLevelTypes.TryGetValue(path, out levelType))
            {
                levelType = this.myDefaultLevelType;
            }
            LevelObject level = (LevelObject)BaseObject.allocObject(levelType);
            level.name = path.String.Substring(path.String.LastIndexOf('/') + 1);
            level.load(path);
            this.myLevel = level;
            level.notifyCreated();
            GameServices.eventRouter.fireEvent(new LevelLoadedEvent(level));
        }

        private void closeScreen()
        {
            if (this.myLevel != null)
            {
                LevelObject level = this.myLevel;
                this.myLevel = null;
                GameServices.eventRouter.fireEvent(new LevelUnLoadedEvent(level));
                level.destroy();
            }
            if (this.myWindow != null)
            {
                this.myWindow.destroy();
                this.myWindow = null;
            }
        }

        public void fadingOn()
        {
            this.myIsFading = true;
        }

        public void createUnshadingTween(float duration)
        {
            float from = this.myShading;
            Tween tween = new Tween(duration, progress => this.myShading = from * (1 - progress));
            tween.start();
            TweenUtils.addTween(tween);
        }
    }
}

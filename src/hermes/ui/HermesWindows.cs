using System;
using App.Config;
using ni.camera;
using ni.game.achievements;
using ni.game.based;
using ni.game.based.text;
using ni.game.based.ui;
using ni.game.gameresources.events;
using ni.game.logic;
using ni.ui;
using ni.utils.str;
using UnityEngine;

namespace hermes.ui
{
    public class MainMenuWindowFabric : BaseObjectFabric<MainMenuWindow>
    {
        public MainMenuWindowFabric() : base(false, true)
        {
        }
    }

    /// <summary>
    /// The main menu: its buttons carry the menu's actions; it shows the player's name.
    /// </summary>
    public class MainMenuWindow : UIWindowBaseObject
    {
        public void setUserName(string userName)
        {
            getChildByName<TextObjectTMP>("UserName").setTextAsIs(userName);
        }
    }

    /// <summary>
    /// Announces each completed achievement that the achievement manager queued, one at a time,
    /// for the game settings' time.
    /// </summary>
    public class AchieveFoundWindow : UIWindowBaseObject
    {
        public Vector3 myPositionOffset;

        protected override void onCreated()
        {
            base.onCreated();
            listenEvents<ActionEvent>(evt =>
            {
                if (evt.check("showAchieveWindow") && !isActive())
                {
                    showNextAchieve();
                }
            });
        }

        private void showNextAchieve()
        {
            Achieve achieve = AchieveManager.getAchieveToShow();
            getChildByName<TextObjectTMP>("AchieveName").setText(achieve.getNameKey(), "");
            transform.localPosition = myPositionOffset;
            showNow();
            GameServices.jobProcessor.processAfterTimeout(GameSettings.GetTimeToShowAchieveFoundPopup(), () =>
            {
                hideNow();
                if (!AchieveManager.isShowQueueEmpty())
                {
                    showNextAchieve();
                }
            }, "hideAchieveFound");
        }
    }

    public class AchievesWindow : UIWindowBaseObject
    {
    }

    public class AuthorsWindow : UIWindowBaseObject
    {
    }

    public class ChangePlayerWindow : UIWindowBaseObject
    {
    }

    public class MapCollectiblesWindow : UIWindowBaseObject
    {
    }

    public class HermesTutorialWindow : UIWindowBaseObject
    {
    }

    /// <summary>
    /// The pause menu, hidden until opened; any of its buttons hides it and lets the tutorial
    /// scripts run again if they ran before.
    /// </summary>
    public class HermesPauseWindow : UIWindowBaseObject
    {
        protected override void onCreated()
        {
            base.onCreated();
            forEachChildren<NIButtonBase>(button =>
            {
                button.addListener(pressed =>
                {
                    hideNow();
                    ni.manuscript.ManuscriptEngine.enableScriptsForType(SystemStrings.str_tutorial, OptionsWindow.lastTutorialScriptsState);
                });
                return true;
            });
        }
    }

    /// <summary>
    /// The in-level menu; any of its buttons hides it.
    /// </summary>
    public class LevelMenuPopup : UIWindowBaseObject
    {
        protected override void onCreated()
        {
            base.onCreated();
            forEachChildren<NIButtonBase>(button =>
            {
                button.addListener(pressed => hideNow());
                return true;
            });
        }
    }

    /// <summary>
    /// Shows the stars and time of the level just won; any of its buttons hides it.
    /// </summary>
    public class LevelWinPopup : UIWindowBaseObject
    {
        protected override void onCreated()
        {
            base.onCreated();
            forEachChildren<NIButtonBase>(button =>
            {
                button.addListener(pressed => hideNow());
                return true;
            });
        }

        public void initialize()
        {
            LogicManager logicManager = GameServices.logicManager;
            getChildByName<TextObjectTMP>("StarsText").setTextAsIs(logicManager.getVariableValueAsInt(SystemStrings.str_lastLevelStars).ToString());
            getChildByName<TextObjectTMP>("TimeText").setTextAsIs(TimeSpan.FromSeconds(logicManager.getVariableValueAsInt(SystemStrings.str_lastLevelTime)).ToString(@"mm\:ss"));
        }
    }

    /// <summary>
    /// The interface shown over a level, with its faith panel.
    /// </summary>
    public class LevelMainUIWindow : UIWindowBaseObject
    {
        public FaithInGodsPanel myLevelFaithInGodsPanel;

        protected override void onCreated()
        {
            base.onCreated();
            myLevelFaithInGodsPanel = GameServices.windowManager.createAsControl<FaithInGodsPanel>("LevelFaithInGodsPanel");
            myLevelFaithInGodsPanel.loadFromFile(HermesStrings.str_LevelFaithInGodsPanelPath);
            addChild(myLevelFaithInGodsPanel, new Vector3(0, 0, -0.4f));
        }

        public void showUI(bool isShow)
        {
            setActive(isShow);
        }

        public void toggleShowUI()
        {
            setActive(!isActive());
        }
    }

    /// <summary>
    /// Shows an amount of faith ("FaithValue") in the screen's top right corner.
    /// </summary>
    public class FaithInGodsPanel : BaseObject
    {
        public void loadFromFile(Str path)
        {
            GameServices.windowManager.loadLayout(this, path);
        }

        public void setFaithInGodsValue(string value)
        {
            getChildByName<TextObjectTMP>("FaithValue").setTextAsIs(value);
        }

        public void setPosition()
        {
            transform.localPosition = new Vector3(CameraUtils.getMaxX() - 2f, -CameraUtils.getMinY() - 1f, transform.localPosition.z);
        }
    }

    public static class HermesUIHelper
    {
        /// <summary>
        /// The logo sits in the screen's top left corner.
        /// </summary>
        public static void setLogoPosition(BaseObject logo)
        {
            if (logo != null)
            {
                logo.transform.localPosition = new Vector3(CameraUtils.getMinX() + 2f, -CameraUtils.getMinY() - 1f, logo.transform.localPosition.z);
            }
        }

        /// <summary>
        /// The map's bottom panel spans the screen's bottom edge, with its text on it.
        /// </summary>
        public static void setMapBottomPanelPositionAndSize(Multiline buttonsBack, TextObjectTMP infoText)
        {
            float y = CameraUtils.getMinY() + 0.5f;
            if (buttonsBack != null)
            {
                buttonsBack.transform.localPosition = new Vector3(0, y, buttonsBack.transform.localPosition.z);
            }
            if (infoText != null)
            {
                infoText.transform.localPosition = new Vector3(0, y, infoText.transform.localPosition.z);
            }
        }
    }

    public static class CursorSet
    {
        private static readonly Str str_cursors = Str.create("Data/Windows/Cursors");

        public static Str getSizeDependedWindowName()
        {
            return str_cursors;
        }
    }

    /// <summary>
    /// A popup that shows over a point a moment after it is asked to and hides a moment after it
    /// is asked to, or at once.
    /// </summary>
    public class InfoPopup : BaseObject
    {
        protected TextObjectTMP myText;
        private int myShowTimeoutMs;
        private int myHideTimeoutMs;
        private ni.game.logic.workqueue.JobHandle myJob;

        protected override void onCreated()
        {
            base.onCreated();
            myText = createObject<TextObjectTMP>();
            myText.name = "Text";
            addChild(myText, new Vector3(0, 0, 0));
        }

        public void initialize(int showTimeoutMs, int hideTimeoutMs, float duration)
        {
            myShowTimeoutMs = showTimeoutMs;
            myHideTimeoutMs = hideTimeoutMs;
        }

        public void showPopup(Vector3 pos)
        {
            setJob(myShowTimeoutMs, () =>
            {
                transform.position = pos;
                setActive(true);
            });
        }

        public void hidePopup(bool now = false)
        {
            if (now)
            {
                setJob(-1, null);
                setActive(false);
                return;
            }
            setJob(myHideTimeoutMs, () => setActive(false));
        }

        private void setJob(int timeoutMs, Action job)
        {
            if (myJob != null)
            {
                GameServices.jobProcessor.removeJob(myJob);
                myJob = null;
            }
            if (job != null)
            {
                myJob = GameServices.jobProcessor.processAfterTimeout(timeoutMs, job, name);
            }
        }
    }

    /// <summary>
    /// Tells about a level of the map, kept within the camera's width.
    /// </summary>
    public class MapInfoPopup : InfoPopup
    {
        private const float HALF_WIDTH = 2f;

        public void setTexts(int levelNum)
        {
            myText.setTextAsIs(string.Format(GameServices.locale.get("%LEVEL_INFO%"), EELevelObject.getLevelTitle(levelNum)));
        }

        public void setPosition(Vector3 pos, float minX, float maxX)
        {
            transform.position = new Vector3(Math.Clamp(pos.x, minX + HALF_WIDTH, maxX - HALF_WIDTH), pos.y, pos.z);
        }
    }

    /// <summary>
    /// Tells about a bonus button of the map.
    /// </summary>
    public class BonusButtonInfoPopup : InfoPopup
    {
        public void setTexts(string text)
        {
            myText.setText(text, "");
        }
    }
}

namespace hermes.ui.extra
{
    public class ExtraBoxWindow : ni.ui.UIWindowBaseObject
    {
    }
}

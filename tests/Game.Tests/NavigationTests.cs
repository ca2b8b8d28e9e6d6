/*
 * Drives the booted game through menu buttons and named events and checks which screen, window,
 * dialog or level results. NavigationTests has one helper that reads the level manager's current
 * window name and one that reads the "lastMapEntered" profile string. Each test calls GameRun.boot
 * first and then works on the returned boot manager. State lives in static services such as
 * GameServices and LevelObject. One test changes private AppConfig flags and puts them back in a
 * finally block so that later tests do not see them.
 */
using System.Reflection;
using App.Config;
using hermes;
using hermes.ui;
using hermes.ui.extra;
using ni.game.achievements;
using ni.game.based;
using ni.game.based.text;
using ni.game.gameresources.events;
using ni.serialization;
using ni.ui;
using ni.utils.math;
using Xunit;

namespace Game.Tests
{
    public class NavigationTests
    {
        /// <summary>
        /// Returns the name of the window the level manager now holds. The tests compare it against
        /// names such as "mainMenuStandard", "map" or "mapExtra".
        /// </summary>
        private static string screen()
        {
            return GameServices.levelManager.getWindow().name;
        }

        /// <summary>
        /// Reads the profile string under "lastMapEntered", where the expected value is a window
        /// path such as "Data/Windows/mapExtra".
        /// </summary>
        private static string lastMap()
        {
            return GameServices.userProfile.getString("lastMapEntered").String;
        }

        [Fact]
        public void MenuActionsOpenTheirScreens()
        {
            var boot = GameRun.boot();
            // The map path is recorded as soon as Map_btn is pressed, while the intro dialog is
            // still up over the main menu. Only SkipButton leaves the dialog and swaps in the map
            // window.
            GameRun.press(boot, "Map_btn");
            Assert.Equal("Data/Windows/map", lastMap());
            Assert.NotNull(GameRun.window<HermesDialogWindow>("DialogScreen"));
            Assert.Equal("mainMenuStandard", screen());
            GameRun.press(boot, "SkipButton");
            Assert.IsType<HermesMapWindow>(GameServices.levelManager.getWindow());
            Assert.Null(GameRun.window<HermesDialogWindow>("DialogScreen"));

            GameRun.press(boot, "Menu_btn");
            Assert.Equal("mainMenuStandard", screen());
            GameRun.fire(boot, "GOTO_MAP_FROM_LOBBY");
            Assert.Equal("map", screen());

            // GOTO_EXTRA_MAP records the extra-map path at once, but one NextButton press is
            // needed before the extra map becomes the current screen.
            GameRun.fire(boot, "GOTO_EXTRA_MAP");
            Assert.Equal("Data/Windows/mapExtra", lastMap());
            GameRun.press(boot, "NextButton");
            Assert.Equal("mapExtra", screen());
            GameRun.fire(boot, "GOTO_DEBUG_MAP");
            Assert.Equal("debugMap", screen());
            // Going out to the lobby and the menu and then firing RETURN_TO_MAP has to land on
            // mapExtra, the last map entered, rather than the plain map.
            GameRun.fire(boot, "GOTO_EXTRA_MAP_FROM_LOBBY");
            GameRun.fire(boot, "GOTO_MENU");
            GameRun.fire(boot, "RETURN_TO_MAP");
            Assert.Equal("mapExtra", screen());

            GameRun.fire(boot, "GOTO_ACHIEVES");
            var achieves = GameRun.window<AchievesWindow>("achieves");
            GameRun.press(boot, "Close_btn");
            Assert.False(achieves.isAlive());
            // These four events fire back to back with nothing closed in between, so all four
            // windows are expected to be open at the same time afterwards.
            GameRun.fire(boot, "GOTO_COLLECTIBLE_WINDOW");
            GameRun.fire(boot, "GOTO_AUTHORS");
            GameRun.fire(boot, "EXTRA_WINDOW");
            GameRun.fire(boot, "CHANGE_PLAYER");
            Assert.NotNull(GameRun.window<MapCollectiblesWindow>("collectibles"));
            Assert.NotNull(GameRun.window<AuthorsWindow>("authors"));
            Assert.NotNull(GameRun.window<ExtraBoxWindow>("ExtraBox"));
            Assert.NotNull(GameRun.window<ChangePlayerWindow>("changePlayerWindow"));
        }

        [Fact]
        public void DebugStartLevelSkipsTheMenu()
        {
            // The flags object sits in AppConfig's private static "json" field, so it is reached
            // by reflection and edited in place. It must be set before boot because boot reads
            // debugOn and startFromLevel.
            var flags = (JsonSerializer)typeof(AppConfig).GetField("json", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            flags.add("debugOn", true);
            flags.add("startFromLevel", 2);
            try
            {
                GameRun.boot();
                Assert.Equal(2, LevelObject.getLevelObject().getLevelNum());
                Assert.DoesNotContain(GameServices.windowManager.getWindows(), w => w.isActive() && w is MainMenuWindow);
            }
            finally
            {
                // Resets both flags even when an assertion fails, because the serializer is static
                // and shared with every later test.
                flags.add("debugOn", false);
                flags.add("startFromLevel", -1);
            }
        }

        [Fact]
        public void PlayingLevelsLoadsTheirClassesAndShowsTheLevelUI()
        {
            var boot = GameRun.boot();
            GameRun.fire(boot, "PLAY_LEVEL_3");
            LevelObject level = LevelObject.getLevelObject();
            Assert.IsType<HermesLevel>(level);
            Assert.Equal(3, level.getLevelNum());
            Assert.True(HermesBootManager.myLevelMainUIWindow.isActive());
            Assert.Equal(3, AchieveManager.CurrentLevelNum);

            // PLAY_NEXT_LEVEL kills the current level object and loads the number after it, so 3
            // becomes 4.
            GameRun.fire(boot, "PLAY_NEXT_LEVEL");
            Assert.False(level.isAlive());
            Assert.Equal(4, LevelObject.getLevelObject().getLevelNum());
            // Level 101 loads a different class, OlympicVillageLevel, than levels 3 and 4 do.
            // REPLAY_LEVEL must make a new instance with the same number, which is checked by
            // reference inequality.
            GameRun.fire(boot, "PLAY_LEVEL_101");
            Assert.IsType<OlympicVillageLevel>(LevelObject.getLevelObject());
            level = LevelObject.getLevelObject();
            GameRun.fire(boot, "REPLAY_LEVEL");
            Assert.NotSame(level, LevelObject.getLevelObject());
            Assert.Equal(101, LevelObject.getLevelObject().getLevelNum());

            // Leaving to the menu clears the level object, hides the level UI and leaves the
            // achievement manager not listening.
            GameRun.fire(boot, "GOTO_MENU");
            Assert.Null(LevelObject.getLevelObject());
            Assert.False(HermesBootManager.myLevelMainUIWindow.isActive());
            Assert.False(AchieveManager.IsListening);
        }

        [Fact]
        public void DialogWindowShowsEachFrame()
        {
            var boot = GameRun.boot();
            GameRun.press(boot, "Map_btn");
            var dialog = GameRun.window<HermesDialogWindow>("DialogScreen");
            var zeus = dialog.getChildByName<ni.animation.mesh.MeshAnimatorObject>("Character0");
            var hermes = dialog.getChildByName<ni.animation.mesh.MeshAnimatorObject>("Character1");
            var box = dialog.getChildByName<Multiline>("TextBox");
            var text = dialog.getChildByName<TextObjectTMP>("DialogText");
            // The HSBA tint given to the speaker who is not talking: hue 0, saturation and
            // brightness lowered by 0.3, alpha 1.
            var dimmed = new UnityEngine.Vector4(0, -0.3f, -0.3f, 1);

            Assert.True(zeus.isActive() && hermes.isActive());
            Assert.Equal("zeus", zeus.myMeshAnimator.myMeshName.String);
            // In the first frame Zeus speaks at the default tint while Hermes is dimmed, and the
            // right-hand name label is drawn at alpha 0.6.
            Assert.Equal(RendererHolder.DefaultHSBA, zeus.myMeshAnimator.rendererHolder.getShownHSBA());
            Assert.Equal(dimmed, hermes.myMeshAnimator.rendererHolder.getShownHSBA());
            Assert.Equal(0.6f, dialog.getChildByName<TextObjectTMP>("RightCharacterName").getAlpha());
            Assert.Equal("Hermes, Player needs you: Greece is in trouble!", text.getText());
            Assert.Equal(-6.13f, box.transform.position.x);
            var skip = dialog.getChildByName("SkipButton").transform.localPosition;
            // The skip button is placed relative to the camera edges, 1.3 in from the right and
            // 1.02 up from the bottom. Both values are truncated to two decimals before they are
            // compared.
            Assert.Equal(NIMathUtils.truncate2digits(ni.camera.CameraUtils.getMaxX() - 1.3f), skip.x);
            Assert.Equal(NIMathUtils.truncate2digits(ni.camera.CameraUtils.getMinY() + 1.02f), skip.y);

            // On the next frame Zeus is dimmed and the text box starts a tween from -6.13 toward
            // -4.25. Four frames are expected to finish it, and x is compared to three decimals.
            GameRun.press(boot, "NextButton");
            Assert.Equal(dimmed, zeus.myMeshAnimator.rendererHolder.getShownHSBA());
            Assert.Equal("Then I fly at once, Player.", text.getText());
            Assert.True(dialog.isAnyTweenWorking());
            Assert.True(box.transform.position.x < -4.25f);
            GameRun.frames(boot, 4);
            Assert.False(dialog.isAnyTweenWorking());
            Assert.Equal(-4.25f, box.transform.position.x, 3);

            // The third frame hides Zeus and the text box. The fourth press closes the dialog and
            // leaves the map as the current screen.
            GameRun.press(boot, "NextButton");
            Assert.False(zeus.isActive());
            Assert.True(hermes.isActive());
            Assert.False(box.isActive());
            GameRun.press(boot, "NextButton");
            Assert.False(dialog.isAlive());
            Assert.Equal("map", screen());
        }
    }
}

/*
 * Boots the game and checks what its screens show and allow. This covers map progress and locks,
 * hover popups, cheat and extra-map unlocks, building info popups, pause-menu blocking, UI and
 * border visibility, and queued achievement notices. openMap marks the map comic as already played
 * so that GOTO_MAP goes straight to the map window. Progress, flags and variables are set through
 * the user profile, the logic manager or AppConfig's private json field, and each is set before
 * the event whose result is read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using App.Config;
using hermes;
using hermes.ui;
using ni.animation.mesh;
using ni.game.based;
using ni.game.based.text;
using ni.game.based.ui;
using ni.game.briefings;
using ni.game.gameresources.events;
using ni.game.logic;
using ni.game.logic.events;
using ni.manuscript;
using ni.serialization;
using ni.ui.controls;
using ni.utils.str;
using Support;
using Xunit;

namespace Game.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// With MAP_COMICS_PLAYED true, GOTO_MAP opens the map directly instead of the comic
        /// dialog. This is why the cast to HermesMapWindow holds.
        /// </summary>
        private static HermesMapWindow openMap(HermesBootManager boot)
        {
            GameServices.userProfile.setBoolValue("MAP_COMICS_PLAYED", true);
            GameRun.fire(boot, "GOTO_MAP");
            return (HermesMapWindow)GameServices.levelManager.getWindow();
        }

        [Fact]
        public void MapShowsProgressLocksAndPopups()
        {
            var boot = GameRun.boot();
            // Star counts for levels 1 and 2 mark them passed. The star icon frame must equal the
            // count, and the info text reads 2 of 10.
            GameServices.userProfile.setIntValue("newbie_STARS_LEVEL_1", 3);
            GameServices.userProfile.setIntValue("newbie_STARS_LEVEL_2", 1);
            var map = openMap(boot);
            NIButtonMesh level(int n) => map.getChildByName<NIButtonMesh>("PlayLevelButton" + n);

            Assert.Equal("Levels passed: 2 / 10", map.getChildByName<TextObjectTMP>("InfoText").getText());
            Assert.Equal(3, level(1).getChildByName<MeshAnimatorObject>("starsIcon").myMeshAnimator.myFrame);
            Assert.Equal(1, level(2).getChildByName<MeshAnimatorObject>("starsIcon").myMeshAnimator.myFrame);
            // Level 3 is the next level to play: its button uses mapico2, the selector is added
            // under BackMap, and the button is enabled. Level 4 stays locked with mapico1 and its
            // label hidden.
            Assert.Equal("mapico2", level(3).getResName().String);
            Assert.Equal("mapico0", level(3).getChildByName<NIButtonMesh>("NIButtonMesh").getResName().String);
            var backMap = map.getChildByName("BackMap").transform;
            Assert.Contains(Enumerable.Range(0, backMap.childCount), i => backMap.GetChild(i).gameObject.name == "mapselector");
            Assert.True(level(3).isEnabled());
            Assert.False(level(4).isEnabled());
            Assert.Equal("mapico1", level(4).getResName().String);
            Assert.False(level(4).getChildByName("PlayLevelText4").isActive());
            Assert.True(map.getChildByName<NIButtonMesh>("CollectibleWindowButton").isEnabled());
            Assert.False(map.getChildByName<NIButtonMesh>("OlympicVillageButton").isEnabled());
            var back = map.getChildByName("BackMap").transform.localPosition;
            // BackMap is shifted by the negative of level 3's local position, which centres the
            // map on the current level.
            Assert.Equal((-level(3).transform.localPosition.x, -level(3).transform.localPosition.y), (back.x, back.y));

            level(3).hover(true);
            GameRun.frames(boot, 6);
            // The three popups are private static fields of HermesMapWindow, read by reflection.
            var popups = new[] { "myMapInfoPopup", "myCollectionButtonInfoPopup", "myOlympicVillageButtonInfoPopup" }
                .Select(field => (InfoPopup)typeof(HermesMapWindow).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            // SingleOrDefault returns null when no popup is active and throws if more than one is
            // active, so each check also requires at most one visible popup.
            TextObjectTMP shownText() => popups.Where(p => p.isActive()).Select(p => p.getChildByName<TextObjectTMP>("Text")).SingleOrDefault();
            Assert.Equal("Level 3", shownText().getText());
            level(3).hover(false);
            map.getChildByName<NIButtonMesh>("CollectibleWindowButton").hover(true);
            GameRun.frames(boot, 6);
            Assert.Equal("Collection", shownText().getText());
            // Turning the tutorial on hides the hover popup that was showing.
            GameServices.logicManager.setVariableValue(SystemStrings.str_IsTutorialActive, 1);
            Assert.Null(shownText());

            int loads = 0;
            GameServices.eventRouter.registerListener<LevelLoadedEvent>(e => loads++);
            var play = map.getChildByName<NIButtonMesh>("PlayButton");
            // Pressing Play twice must load the level only once, as counted by LevelLoadedEvent.
            play.press();
            play.press();
            Assert.Equal(1, loads);
            Assert.Equal(3, LevelObject.getLevelObject().getLevelNum());
        }

        [Fact]
        public void CheatsUnlockTheMapAndExtraModeOpensTheBonusButtons()
        {
            var flags = (JsonSerializer)typeof(AppConfig).GetField("json", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var boot = GameRun.boot();
            // The cheat flags are set after boot but before the map opens, and only the map built
            // with them set is asserted on. They are reset in finally because the serializer is
            // static.
            flags.add("cheatLevelUnlock", true);
            flags.add("cheatAdLevelUnlock", true);
            try
            {
                var map = openMap(boot);
                Assert.True(map.getChildByName<NIButtonMesh>("PlayLevelButton7").isEnabled());
                Assert.True(map.getChildByName<NIButtonMesh>("OlympicVillageButton").isEnabled());
            }
            finally
            {
                flags.add("cheatLevelUnlock", false);
                flags.add("cheatAdLevelUnlock", false);
            }
            GameServices.userProfile.setBoolValue("EXTRA_MAP_COMICS_PLAYED", true);
            GameRun.fire(boot, "GOTO_EXTRA_MAP");
            var extra = GameServices.levelManager.getWindow();
            // On the extra map with the cheat flags off again, bonus level 102 stays locked while
            // the Olympic Village button is enabled.
            Assert.False(extra.getChildByName<NIButtonMesh>("PlayLevelButton102").isEnabled());
            Assert.True(extra.getChildByName<NIButtonMesh>("OlympicVillageButton").isEnabled());
        }

        [Fact]
        public void LevelInfoPopupTellsWhatABuildingProvides()
        {
            var boot = GameRun.boot();
            GameRun.fire(boot, "PLAY_LEVEL_1");
            var popup = LevelObject.getLevelObject().getInfoPopup();
            // Joins the texts of FormattedLine and NITextContainer children with "|" and skips
            // every other child type.
            string shown()
            {
                var texts = new List<string>();
                popup.forEachChildren<BaseObject>(child =>
                {
                    texts.Add(child is FormattedLine line ? line.getText() : child is NITextContainer label ? label.Text.getText() : null);
                    return true;
                });
                return string.Join("|", texts.Where(t => t != null));
            }
            // Finds a building descriptor by name. First throws if no descriptor has that name.
            GameObjectDescriptor building(string name) => GameServices.gameObjectDescriptorManager.getEntities().First(e => e.getName().String == name);

            Assert.False(popup.isActive());
            // Hovering returns whether the building has info to show: the farm and the shrine open
            // the popup with their yields, while the temple returns false and leaves it hidden.
            Assert.True(building("farm").hover());
            Assert.Equal("The farm gives:|[amulets] 1", shown());
            Assert.True(building("shrine").hover());
            Assert.Equal("Provides:|[faithingods] 3", shown());
            Assert.False(building("temple").hover());
            Assert.False(popup.isActive());
        }

        [Fact]
        public void PauseMenuOpensOnlyWhenNothingBlocksIt()
        {
            var boot = GameRun.boot();
            GameRun.fire(boot, "PLAY_LEVEL_2");
            // Escape is held down for exactly one frame and then released, so the pause window
            // opens once.
            UnityEngine.Input.setKeyDown(UnityEngine.KeyCode.Escape, true);
            GameRun.frames(boot, 1);
            UnityEngine.Input.setKeyDown(UnityEngine.KeyCode.Escape, false);
            Assert.NotNull(GameRun.window<HermesPauseWindow>("PauseGameBoxStandard"));
            // While paused, tutorial scripts are turned off and a second openPauseMenu call
            // returns false. Resume turns them back on.
            Assert.False(ManuscriptEngine.isEnabledScriptsForType(SystemStrings.str_tutorial));
            Assert.False(boot.openPauseMenu());
            GameRun.press(boot, "Resume_btn");
            Assert.True(ManuscriptEngine.isEnabledScriptsForType(SystemStrings.str_tutorial));

            // Each blocker is checked on its own and then cleared: an active tutorial, an active
            // comic, and the map comic dialog, which is shown because MAP_COMICS_PLAYED is false.
            // After SkipButton nothing blocks, so the menu opens.
            GameServices.logicManager.setVariableValue(SystemStrings.str_IsTutorialActive, 1);
            Assert.False(boot.openPauseMenu());
            GameServices.logicManager.setVariableValue(SystemStrings.str_IsTutorialActive, 0);
            Comics.isActive = true;
            Assert.False(boot.openPauseMenu());
            Comics.isActive = false;
            GameServices.userProfile.setBoolValue("MAP_COMICS_PLAYED", false);
            GameRun.fire(boot, "GOTO_MAP");
            Assert.False(boot.openPauseMenu());
            GameRun.press(boot, "SkipButton");
            Assert.True(boot.openPauseMenu());
            var pause = GameRun.window<HermesPauseWindow>("PauseGameBoxStandard");
            pause.getChildByName<NIButtonBase>("Menu_btn").press();
            Assert.False(pause.isActive());
            Assert.IsType<MainMenuWindow>(GameServices.levelManager.getWindow());
        }

        [Fact]
        public void ScreenShowsTheInterfaceAndBordersOutsideActionMode()
        {
            var boot = GameRun.boot();
            var borders = GameServices.getPersistentObjects().First(o => o.name == "ScreenBordersHolder");
            GameRun.fire(boot, "PLAY_LEVEL_2");
            var ui = HermesBootManager.myLevelMainUIWindow;
            Assert.True(ui.isActive());
            // toggleShowUI hides the level UI and showUI(true) brings it back, as long as action
            // mode is off.
            boot.toggleShowUI();
            Assert.False(ui.isActive());
            boot.showUI(true);
            Assert.True(ui.isActive());
            UnityEngine.Camera camera = GameServices.getCamera();
            // With a square aspect the camera settles at an orthographic size of 7.2 after one
            // frame. The same size is expected again at aspect 2 in action mode.
            camera.aspect = 1f;
            GameRun.frames(boot, 1);
            Assert.Equal(7.2f, camera.orthographicSize, 4);

            // In action mode showUI(true) leaves the UI hidden, and BordersVisibilityEvent hides
            // the borders. Leaving action mode and firing the event again shows them.
            GameServices.setActionModeType(true);
            boot.showUI(true);
            Assert.False(ui.isActive());
            GameServices.eventRouter.fireEvent(new BordersVisibilityEvent());
            Assert.False(borders.isActive());
            camera.aspect = 2f;
            GameRun.frames(boot, 1);
            Assert.Equal(7.2f, camera.orthographicSize, 4);
            GameServices.setActionModeType(false);
            GameServices.eventRouter.fireEvent(new BordersVisibilityEvent());
            Assert.True(borders.isActive());
        }

        [Fact]
        public void CompletedAchievementsAreShownOneAtATime()
        {
            var boot = GameRun.boot();
            var found = (AchieveFoundWindow)GameServices.getPersistentObjects().First(o => o is AchieveFoundWindow);
            GameRun.fire(boot, "PLAY_LEVEL_2");
            // These amounts complete two achievements at once. Woodcutter is shown first, and
            // Mason follows only after the first notice ends.
            GameServices.logicManager.getVariable(Str.create("stone")).inc(20);
            GameServices.logicManager.getVariable(Str.create("wood")).inc(50);
            Assert.True(found.isActive());
            Assert.Equal("Woodcutter", found.getChildByName<TextObjectTMP>("AchieveName").getText());
            // Each notice is expected to finish within 41 frames. After the second one the window
            // is inactive, with nothing left in the queue.
            GameRun.frames(boot, 41);
            Assert.Equal("Mason", found.getChildByName<TextObjectTMP>("AchieveName").getText());
            GameRun.frames(boot, 41);
            Assert.False(found.isActive());
        }
    }
}

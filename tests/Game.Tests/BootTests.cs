/*
 * Checks what a boot through GameRun leaves behind: the registered feature, action and manuscript
 * factories, frame settings, game state names, the main menu and the saved profile. A second case
 * covers a profile file that cannot be read. Each test gets a new, empty profile folder from
 * GameRun.boot, so no profile carries over from an earlier test.
 */
using System.IO;
using System.Linq;
using App.Config;
using hermes;
using hermes.logic.actions;
using hermes.ui;
using hermes.logic.features;
using ni.game.achievements;
using ni.game.based.text;
using ni.game.logic.actions;
using ni.game.logic.features;
using ni.manuscript;
using ni.serialization;
using ni.ui;
using ni.utils.str;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void BootOpensTheMainMenuWithThePlayerChosen()
        {
            var boot = GameRun.boot();

            Assert.IsType<CatchFeature>(FeatureFabric.createFeature(Str.create("catchFeature")));
            Assert.IsType<RepeaterAction>(ActionFabric.createAction(Str.create("repeater"), new JsonSerializer()));
            Assert.NotNull(Manuscript.getFactory(Str.create("openFaceTutorialBox")));
            Assert.Equal(1, QualitySettings.vSyncCount);
            Assert.Equal(-1, Application.targetFrameRate);
            // Indexes 0 to 2 give the game state names, and other tests use these names as
            // prefixes for profile keys, such as "newbie" for mode 0.
            Assert.Equal(new[] { "newbie", "expert", "relax" }, new[] { 0, 1, 2 }.Select(i => GameServices.getGameStateByIndex(i).String));

            var menu = GameRun.window<MainMenuWindow>("mainMenuStandard");
            Assert.IsType<MainMenuWindow>(menu);
            Assert.Equal("Player", menu.getChildByName<TextObjectTMP>("UserName").getText());
            Assert.Same(menu, GameServices.levelManager.getWindow());
            Assert.Equal(2, AchieveManager.getAchievesCount());
            // The profile is already written to disk by the end of the single frame that boot
            // runs.
            Assert.Contains("\"name\":\"Player\"", File.ReadAllText(UserProfile.getFilePath()));
            Assert.Null(GameRun.window<InfoWindow>("infoWindow"));
        }

        [Fact]
        public void AnUnreadableProfileStartsFromDefaultsAfterTheInfoWindow()
        {
            // The text is written as the profile file before Start runs, so loading it fails.
            var boot = GameRun.boot("not a profile");

            var info = GameRun.window<InfoWindow>("infoWindow");
            Assert.Equal(GameServices.locale.get("%USER_PROFILES_INFO_FILE_ERROR%"), info.getChildByName<TextObjectTMP>("InfoText").getText());
            var menu = GameRun.window<MainMenuWindow>("mainMenuStandard");
            Assert.Equal("", menu.getChildByName<TextObjectTMP>("UserName").getText());
            // Until the info window is closed the menu shows no name, and the unreadable file
            // stays exactly as written.
            Assert.Equal("not a profile", File.ReadAllText(UserProfile.getFilePath()));

            // Pressing OK closes the info window. Only then are the defaults loaded, the name
            // Player shown, and the file replaced with JSON that has a players key.
            GameRun.press(boot, "OK_btn");
            Assert.False(info.isAlive());
            Assert.Equal("Player", menu.getChildByName<TextObjectTMP>("UserName").getText());
            Assert.True(JsonSerializer.createFromString(File.ReadAllText(UserProfile.getFilePath())).hasKey("players"));
        }
    }
}

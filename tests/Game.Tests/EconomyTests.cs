/*
 * Drives whole levels, clicks, shop timers and resource events through the booted game and checks
 * the resources, profile values, costs, speeds and rewards that result. GameRun.frames advances a
 * fake clock by a fixed number of seconds per frame, so the asserts depend on how many frames run
 * and how long each one is. GameplayCoefficientsManager keeps its modifiers in static state, so
 * the tests that apply modifiers reset it both before and after. Profile reads go through the
 * "newbie" prefix, which is the name of game state 0.
 */
using System.Collections.Generic;
using System.Linq;
using App.Config;
using Components;
using Events;
using hermes;
using hermes.logic;
using hermes.ui;
using ni.game.based;
using ni.game.based.text;
using ni.game.gameresources.events;
using ni.game.logic;
using ni.game.logic.events;
using ni.game.logic.features;
using ni.utils.calc;
using ni.utils.str;
using Support;
using Xunit;

namespace Game.Tests
{
    public class EconomyTests
    {
        private static CalcVarBase variable(string name)
        {
            return GameServices.logicManager.getVariable(Str.create(name));
        }

        private static GameObjectDescriptor entity(string name)
        {
            // First throws if no entity has that name, so a typo fails the test at lookup rather
            // than at the assert.
            return GameServices.gameObjectDescriptorManager.getEntities().First(e => e.getName() == Str.create(name));
        }

        private static int profile(string key)
        {
            // Values are stored per game state, and only the mode 0 prefix is read here.
            return GameServices.userProfile.getIntValue("newbie" + key);
        }

        [Fact]
        public void WinningALevelPaysOnceAndOpensTheWinPopup()
        {
            var boot = GameRun.boot();
            // GameRun.window only returns active windows, so while the popup is hidden it is found
            // among the persistent objects instead.
            var win = GameRun.window<LevelWinPopup>("LevelWinPopup") ?? (LevelWinPopup)GameServices.getPersistentObjects().First(o => o is LevelWinPopup);
            GameRun.fire(boot, "PLAY_LEVEL_3");
            // Thirteen frames of 10 seconds give the 130 seconds that are then stored as the level
            // time.
            GameRun.frames(boot, 13, 10f);
            // Setting these variables completes the level at once, without running a frame. With
            // faith at 50 the level is worth 2 stars.
            variable("faithingods").setValue(50);
            variable("hiddenObjects").setValue(2);
            variable("caduceus").setValue(1);
            variable("wood").setValue(30);

            Assert.True(LevelObject.getLevelObject().isCompleted());
            Assert.Equal(2, profile("_STARS_LEVEL_3"));
            Assert.Equal(130, profile("_TIME_LEVEL_3"));
            // The rewards reach the profile only after 11 more frames: 2 shop points, 110 global
            // and 50 per-level faith, 2 eggs from the hidden objects, and the caduceus. The UI
            // panel shows the same 110.
            GameRun.frames(boot, 11);
            Assert.Equal(2, profile("_SHOP_POINTS"));
            Assert.Equal(110, profile("_GLOBAL_FAITH_IN_GODS"));
            Assert.Equal(50, profile("_FAITH_IN_GODS_3"));
            Assert.Equal("110", HermesBootManager.myLevelMainUIWindow.myLevelFaithInGodsPanel.getChildByName<TextObjectTMP>("FaithValue").getText());
            Assert.Equal(2, profile("_TOTAL_EGGS_COUNT_"));
            Assert.Equal(1, profile("_found_caduceus"));
            // The popup stays hidden for a while after the rewards. Fireworks play 10 frames
            // later, and after 70 more the popup opens with win_window as the newest sound.
            Assert.False(win.isActive());
            GameRun.frames(boot, 10);
            Assert.Contains("Fireworks1", GameServices.audioManager.getPlayedSounds());
            GameRun.frames(boot, 70);
            Assert.True(win.isActive());
            Assert.Equal("2", win.getChildByName<TextObjectTMP>("StarsText").getText());
            Assert.Equal("win_window", GameServices.audioManager.getPlayedSounds().Last());

            // The replay takes 20 frames of 10 seconds and earns no extra star, so the shop points
            // stay at 2 while global faith rises from 110 to 120.
            GameRun.press(boot, "Replay_btn");
            GameRun.frames(boot, 20, 10f);
            variable("faithingods").setValue(60);
            variable("wood").setValue(30);
            GameRun.frames(boot, 11);
            Assert.Equal(2, profile("_STARS_LEVEL_3"));
            Assert.Equal(2, profile("_SHOP_POINTS"));
            Assert.Equal(120, profile("_GLOBAL_FAITH_IN_GODS"));

            // The 80 frames let this run's popup open so that Replay_btn can be found again.
            GameRun.frames(boot, 80);
            GameRun.press(boot, "Replay_btn");
            GameRun.frames(boot, 10, 10f);
            variable("faithingods").setValue(40);
            variable("wood").setValue(30);
            GameRun.frames(boot, 11);
            // The fast third run of 10 frames earns 3 stars. Per-level faith stays at 60 even
            // though this run sets 40, so the stored value is not lowered.
            Assert.Equal(3, profile("_STARS_LEVEL_3"));
            Assert.Equal(140, profile("_GLOBAL_FAITH_IN_GODS"));
            Assert.Equal(60, profile("_FAITH_IN_GODS_3"));

            // After GOTO_MENU, 100 frames pass without the popup opening and without a single new
            // sound.
            int sounds = GameServices.audioManager.getPlayedSounds().Count;
            GameRun.fire(boot, "GOTO_MENU");
            GameRun.frames(boot, 100);
            Assert.False(win.isActive());
            Assert.Equal(sounds, GameServices.audioManager.getPlayedSounds().Count);
        }

        [Fact]
        public void ClicksOnEntitiesPayTheirCostsChangeVariablesAndWin()
        {
            var boot = GameRun.boot();
            // Clears modifiers that an earlier test may have left in the static manager.
            GameplayCoefficientsManager.reset();
            var win = (LevelWinPopup)GameServices.getPersistentObjects().First(o => o is LevelWinPopup);
            GameRun.fire(boot, "PLAY_LEVEL_1");
            entity("farm").click();
            Assert.Equal(5, variable("wood").getValue());
            Assert.Equal(0, variable("amulets").getValue());
            // Clicking the farm costs wood (now 5) and records farm then temple as the impassable
            // path.
            Assert.Equal(new[] { "farm", "temple" }, WorkerBaseFeature.myImpassablePath.Select(e => ((GameObjectDescriptor)e).getName().String));

            // The 0.4 cost modifier is applied before the click, so the sawmill charges its scaled
            // cost and wood drops from 5 to 3.
            GameplayCoefficientsManager.applyModifier("cost", Str.create("sawmill"), 0.4f);
            entity("sawmill").click();
            Assert.Equal(3, variable("wood").getValue());
            // The output arrives exactly on the 20th frame (2 seconds at the default 0.1 s per
            // frame) and adds 15 wood, from 3 to 18.
            GameRun.frames(boot, 19);
            Assert.Equal(3, variable("wood").getValue());
            GameRun.frames(boot, 1);
            Assert.Equal(18, variable("wood").getValue());
            entity("sawmill").click();
            GameRun.frames(boot, 20);
            Assert.True(LevelObject.getLevelObject().isCompleted());
            GameRun.frames(boot, 100);
            Assert.True(win.isActive());

            // Wood is read after leaving the level. It stays unchanged through 30 frames, so the
            // work started by this last click pays nothing once the level is gone.
            entity("sawmill").click();
            GameRun.fire(boot, "GOTO_MENU");
            float wood = variable("wood").getValue();
            GameRun.frames(boot, 30);
            Assert.Equal(wood, variable("wood").getValue());
            GameplayCoefficientsManager.reset();
        }

        [Fact]
        public void CraftRecipesOpenAndResourcesAreSet()
        {
            var boot = GameRun.boot();
            var opened = new List<string>();
            // The listener records each opened recipe name. The trigger event below opens only the
            // recipe named by its parameter, and fires exactly one open event.
            GameServices.eventRouter.registerListener<CraftRecipeOpenEvent>(e => opened.Add(e.myRecipeName));
            GameServices.eventRouter.fireEvent(new TriggerCompletedEvent("craft.open", "axe"));
            Assert.True(GameServices.gameObjectDescriptorManager.getCraftRecipeByName(Str.create("axe")).isOpenByUser());
            Assert.False(GameServices.gameObjectDescriptorManager.getCraftRecipeByName(Str.create("lyre")).isOpenByUser());
            Assert.Equal(new[] { "axe" }, opened);

            // Setting an existing resource changes its variable. A name with no variable, like
            // marble, does not create one.
            GameServices.eventRouter.fireEvent(new ResourceSetEvent(Str.create("wood"), 12));
            GameServices.eventRouter.fireEvent(new ResourceSetEvent(Str.create("marble"), 12));
            Assert.Equal(12, variable("wood").getValue());
            Assert.Null(GameServices.logicManager.tryGetVariable(Str.create("marble")));
        }

        [Fact]
        public void CharactersGetTheirRolesSpeeds()
        {
            var boot = GameRun.boot();
            GameplayCoefficientsManager.reset();
            // The modifiers are applied before the level starts, so the speed components created
            // for its characters already include them.
            GameplayCoefficientsManager.applyModifier("speed", Str.create("worker"), 2f);
            GameplayCoefficientsManager.applyModifier("workTime", Str.create("zeus"), 3f);
            GameRun.fire(boot, "PLAY_LEVEL_1");
            float run(string name) => entity(name).getComponent<RunSpeedComponent>(RunSpeedComponent.index).getValue();
            float job(string name) => entity(name).getComponent<JobSpeedComponent>(JobSpeedComponent.index).myJobSpeedCoeff();

            // Each expected value is a base speed from GameSettings times fixed factors and any
            // modifier, compared to 4 decimal places. zeus's job coefficient of 0.8 is tripled by
            // its workTime modifier, while the trader, with no modifier, keeps 0.8.
            Assert.Equal(GameSettings.GetWorkerSpeed() * 0.5f * 2f * 0.9f, run("worker1"), 4);
            Assert.Equal(2f * 1.25f, job("worker1"), 4);
            Assert.Equal(GameSettings.GetZeusSpeed() * 1.5f, run("zeus"), 4);
            Assert.Equal(0.8f * 3f, job("zeus"), 4);
            Assert.Equal(GameSettings.GetNiobaSpeed() * 1.5f, run("nioba"), 4);
            Assert.Equal(GameSettings.GetCharacterSpeed() * 1.5f, run("trader"), 4);
            Assert.Equal(0.8f, job("trader"), 4);
            Assert.Equal(GameSettings.GetCharacterSpeed() * 1.5f, run("villagers"), 4);

            var worker = entity("worker1");
            var component = worker.getComponent<RunSpeedComponent>(RunSpeedComponent.index);
            // Binding again keeps the existing component instance instead of creating a new one.
            GameServices.gameObjectDescriptorManager.bind(worker);
            Assert.Same(component, worker.getComponent<RunSpeedComponent>(RunSpeedComponent.index));
            GameplayCoefficientsManager.reset();
        }

        [Fact]
        public void EntityRulesScaleCostsAndTimesAndVetoClicks()
        {
            var boot = GameRun.boot();
            GameplayCoefficientsManager.reset();
            GameRun.fire(boot, "PLAY_LEVEL_1");
            var farm = entity("farm");
            var work = (ActorWorkFeature)farm.getFeature(SystemStrings.str_actorWork);
            List<CalcVarBase> costs = work.getCosts();
            // getCosts returns the same list object on every call, so the values below are read
            // from the list taken before the modifiers were applied.
            Assert.Same(costs, work.getCosts());
            Assert.Equal(10, farm.getFeature(SystemStrings.str_autoproduction).getTimerTween().getTime());

            GameplayCoefficientsManager.applyModifier("cost", Str.create("farm"), 1.5f);
            GameplayCoefficientsManager.applyModifier("productionTime", Str.create("farm"), 0.5f);
            // The cost modifier shows up in the existing cost variables right away. The production
            // time modifier reaches the timer only through bind.
            Assert.Equal(new[] { 22f, 2f }, work.getCosts().Select(c => c.getValue()));
            GameServices.gameObjectDescriptorManager.bind(farm);
            // Binding twice still gives 10 × 0.5 = 5 and not 2.5, so the modifier is applied once
            // to the base time rather than stacked.
            GameServices.gameObjectDescriptorManager.bind(farm);
            Assert.Equal(5, farm.getFeature(SystemStrings.str_autoproduction).getTimerTween().getTime());

            // Counts CantDoActionsEvent. A refused harvest fires it and sets the impassable path.
            // A refused booster or pray does not fire it, and a refused idle does.
            int cantDo = 0;
            GameServices.eventRouter.registerListener<CantDoActionsEvent>(e => cantDo++);
            Assert.False(farm.getFeature(Str.create("harvest")).isClickAllowed(farm));
            Assert.Equal(new[] { "farm", "temple" }, WorkerBaseFeature.myImpassablePath.Select(e => ((GameObjectDescriptor)e).getName().String));
            Assert.Equal(1, cantDo);
            Assert.False(farm.getFeature(Str.create("boosterUpgradeProduction")).isClickAllowed(farm));
            Assert.Equal(1, cantDo);
            // One amulet is enough to unlock the booster that was refused just before.
            variable("amulets").setValue(1);
            Assert.True(farm.getFeature(Str.create("boosterUpgradeProduction")).isClickAllowed(farm));

            var shrine = entity("shrine");
            Assert.False(shrine.getFeature(Str.create("pray")).isClickAllowed(shrine));
            Assert.Equal(1, cantDo);
            Assert.False(shrine.getFeature(Str.create("idle")).isClickAllowed(shrine));
            Assert.Equal(2, cantDo);
            GameplayCoefficientsManager.reset();
        }

        [Fact]
        public void ShopUpgradesCountDownAndApplyTheirDeal()
        {
            var boot = GameRun.boot();
            GameplayCoefficientsManager.reset();
            // Shop levels are stored under the game state prefix. Switching to mode 1 ("expert")
            // makes questbuilding7 read 2, while questbuilding6 reads 0 because its level is
            // stored under "newbie".
            GameServices.userProfile.setIntValue("expertquestbuilding7_LEVEL", 2);
            GameServices.userProfile.setIntValue("newbiequestbuilding6_LEVEL", 1);
            GameServices.eventRouter.fireEvent(new ni.game.logic.events.SetGameplayModeEvent(1));
            Assert.Equal(2, HermesBootManager.getShopBuildingLevel(Str.create("questbuilding7")));
            Assert.Equal(0, HermesBootManager.getShopBuildingLevel(Str.create("questbuilding6")));
            // The next deal name is the building name plus its level plus one, so level 2 gives
            // questbuilding7_3.
            Assert.Equal("questbuilding7_3", HermesBootManager.getShopBuildingNextDealName(Str.create("questbuilding7")).String);
            Assert.Equal(2, HermesBootManager.getSumOfBuildingLevels());

            float now = GameTimer.getTotalGameTime(false);
            GameServices.userProfile.setFloat("expertquestbuilding7_REMAINING_TIME", 100);
            GameServices.userProfile.setFloat("expertquestbuilding7_UPDATE_TIME", now);
            GameServices.userProfile.setFloat("newbiequestbuilding6_REMAINING_TIME", 100);
            GameServices.userProfile.setFloat("newbiequestbuilding6_UPDATE_TIME", now);
            // Six frames of 10 seconds (60 s) after the update time leave 100 − 60 = 40 seconds
            // once the shop updates. The worker bonus does not apply until the upgrade completes.
            GameRun.frames(boot, 6, 10f);
            GameServices.eventRouter.fireEvent(new ShopUpdateEvent());
            Assert.Equal(40, GameServices.userProfile.getFloat("expertquestbuilding7_REMAINING_TIME", -1), 2);
            Assert.Equal(1f, GameplayCoefficientsManager.getCharacterWorkTimeCoefficient(Str.create("worker")));

            // Five more frames (50 s) pass the remaining 40 seconds. Even with two updates fired,
            // the building rises only one level to 3, the remaining-time key is removed, and the
            // worker work-time coefficient drops to 0.9.
            GameRun.frames(boot, 5, 10f);
            GameServices.eventRouter.fireEvent(new ShopUpdateEvent());
            GameServices.eventRouter.fireEvent(new ShopUpdateEvent());
            Assert.Equal(3, HermesBootManager.getShopBuildingLevel(Str.create("questbuilding7")));
            Assert.Equal(3, GameServices.userProfile.getIntValue("expertquestbuilding7_LEVEL"));
            Assert.False(GameServices.userProfile.hasValue("expertquestbuilding7_REMAINING_TIME"));
            Assert.Equal(0.9f, GameplayCoefficientsManager.getCharacterWorkTimeCoefficient(Str.create("worker")), 4);

            GameServices.eventRouter.fireEvent(new ni.game.logic.events.SetGameplayModeEvent(0));
            // Back in mode 0, questbuilding6 reads 2, one above the stored 1. Its own 100-second
            // newbie timer had also run out by then.
            Assert.Equal(2, HermesBootManager.getShopBuildingLevel(Str.create("questbuilding6")));
            GameplayCoefficientsManager.reset();
        }

        [Fact]
        public void GlobalAndGameplayResourcesAreAdded()
        {
            var boot = GameRun.boot();
            GameServices.userProfile.setIntValue("newbie_GLOBAL_FAITH_IN_GODS", 5);
            // The stored 5 plus the 20000 granted gives 20005, and the new total is written to the
            // profile file.
            boot.addGlobalResource();
            Assert.Equal(20005, HermesLogicHelper.getFaithInGodsAmount(null));
            Assert.Contains("\"newbie_GLOBAL_FAITH_IN_GODS\":20005", System.IO.File.ReadAllText(UserProfile.getFilePath()));
            boot.addGameplayResources();
            Assert.Equal(100, variable("killPower").getValue());
        }
    }
}

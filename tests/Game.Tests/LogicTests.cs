/*
 * Tests the logic layer without booting the game. Each test first puts a new event router, error
 * manager, profile and logic manager into GameServices, then builds variables, calc contexts,
 * resources, triggers and achievements from JSON. The JSON is written with single quotes that are
 * turned into double quotes before parsing.
 */
using System.Collections.Generic;
using App.Config;
using ni.game.achievements;
using ni.game.gameresources;
using ni.game.gameresources.events;
using ni.game.logic;
using ni.game.logic.events;
using ni.serialization;
using ni.utils.calc.context;
using ni.utils.str;
using Xunit;

namespace Game.Tests
{
    public class LogicTests
    {
        private static LogicManager freshServices()
        {
            // These statics are replaced so that state left by booted tests in other classes
            // cannot leak in.
            GameServices.eventRouter = new ni.events.EventRouter();
            GameServices.errorManager = new ErrorManager();
            GameServices.userProfile = new UserProfile();
            return GameServices.logicManager = new LogicManager();
        }

        private static JsonSerializer json(string text)
        {
            // Every single quote becomes a double quote, so the test JSON cannot hold a real
            // apostrophe.
            return JsonSerializer.createFromString(text.Replace('\'', '"'));
        }

        private static GameResource resource(string text)
        {
            var res = new GameResource();
            res.unSerialize(json(text));
            return res;
        }

        private static float value(string name)
        {
            return GameServices.logicManager.getVariable(Str.create(name)).getValue();
        }

        [Fact]
        public void CalcVarsContextCommitsInOrderAndRollsBack()
        {
            var logic = freshServices();
            logic.addVariableInt(Str.create("wood"), Str.Empty, 5);
            logic.addVariableInt(Str.create("gold"), Str.Empty, 100);
            logic.addVariableFloat(Str.create("bonus"), Str.Empty, 2, null);
            logic.addVariableInt(Str.create("extra"), Str.Empty, 3);
            var context = new CalcVarsContext();
            context.unSerialize(json(@"{'vars':[
                {'action':'newvar','var':'mul','value':'1.5'},
                {'action':'build','op':'set','var':'wood','value':'10','linkMul':'mul','tempMul':'bonus','tempAdd':'extra','max':35},
                {'action':'build','op':'add','var':'gold','value':'100','max':50},
                {'action':'build','op':'add','var':'gold','value':'-10','tempAdd':'extra','guard':'not_negative'},
                {'action':'build','op':'swap','var':'gold','value':'1'}]}"));

            // The wood entry gives 10 × 1.5 (mul) × 2 (bonus) + 3 (extra) = 33, under the cap of
            // 35, and gold ends at 150. rollback restores both starting values.
            context.commit(Str.create("build"));
            Assert.Equal(33, value("wood"));
            Assert.Equal(150, value("gold"));
            context.rollback(Str.create("build"));
            Assert.Equal(5, value("wood"));
            Assert.Equal(100, value("gold"));
            // Committing a name that has no operations changes nothing. Only three of the four
            // build entries become operations.
            context.commit(Str.create("unknown"));
            Assert.Equal(3, context.getOperations(Str.create("build")).Count);

            // The facade commits to its own copies of the variables, so the logic manager's wood
            // and gold stay at 5 and 100.
            var facade = (CalcVarsContext)context.createTestFacade(null);
            facade.commit(Str.create("build"));
            Assert.Equal(33, facade.getVariable(Str.create("wood")).getValue());
            Assert.Equal(150, facade.getVariable(Str.create("gold")).getValue());
            Assert.Equal(5, value("wood"));
            Assert.Equal(100, value("gold"));
        }

        [Fact]
        public void GameResourceCountsOnlyGains()
        {
            var logic = freshServices();
            var faith = resource("{'name':'faith','type':'float','default':2.5,'range':'0..10','tag':'levelLogicResource'}");
            var wood = resource("{'name':'wood','default':5}");
            var workers = resource("{'name':'workers','default':3}");
            Assert.Equal(2.5f, faith.getValue().getValue());
            Assert.True(logic.isVariableTagged(Str.create("faith"), SystemStrings.str_levelLogicResource));
            Assert.Equal(Str.create("wood"), wood.getIcon());

            // The range 0..10 clamps faith: 2.5 + 3.25 − 1 = 4.75, then + 20 stops at 10.
            faith.getValue().inc(3.25f);
            faith.getValue().inc(-1);
            faith.getValue().inc(20);
            wood.getValue().inc(2.5f);
            // setValue does not add to the _incremented counter, and the workers resource's
            // increment of 4 leaves its counter at 0.
            wood.getValue().setValue(1);
            workers.getValue().inc(4);
            Assert.Equal(10, value("faith"));
            Assert.Equal(1, value("wood"));
            Assert.Equal(8, value("faith_incremented"));
            Assert.Equal(2, value("wood_incremented"));
            Assert.Equal(0, value("workers_incremented"));
        }

        [Fact]
        public void TriggerFiresOnceWhenItsConditionsHold()
        {
            var logic = freshServices();
            var wood = logic.addVariableInt(Str.create("wood"), Str.Empty);
            var stone = logic.addVariableInt(Str.create("stone"), Str.Empty);
            var fired = new List<TriggerCompletedEvent>();
            GameServices.eventRouter.registerListener<TriggerCompletedEvent>(fired.Add);
            var trigger = new Trigger(logic, false);
            trigger.unSerialize(json("{'action':'craft.open','parameter':'axe','conditions':[{'name':'wood','value':5},{'name':'stone','value':2}]}"));

            wood.setValue(5);
            // Listening starts with wood already at 5, and stone at 1 is not enough. The trigger
            // fires when stone reaches 2, and not again when wood changes to 9.
            trigger.startListen();
            stone.setValue(1);
            Assert.Empty(fired);
            stone.setValue(2);
            wood.setValue(9);
            var completed = Assert.Single(fired);
            Assert.Equal("craft.open", completed.TRIGGER_ACTION);
            Assert.Equal("axe", completed.myParameter);

            trigger.setParameter(4);
            wood.setValue(0);
            trigger.startListen();
            // Once listening has stopped, wood reaching 6 fires nothing.
            trigger.stopListen();
            wood.setValue(6);
            Assert.Single(fired);
        }

        [Fact]
        public void AchievementsRecordProgressPerLevelAndComplete()
        {
            var logic = freshServices();
            var wood = resource("{'name':'wood'}").getValue();
            var stone = resource("{'name':'stone'}").getValue();
            resource("{'name':'faith'}");
            var shown = new List<string>();
            GameServices.eventRouter.registerListener<ActionEvent>(e => shown.Add(e.ACTION));
            AchieveManager.initialize();
            // stopListen right after initialize means the 30 wood added next is recorded for no
            // achievement.
            AchieveManager.stopListen();
            Assert.Equal(2, AchieveManager.getAchievesCount());

            wood.inc(30);
            Assert.Null(GameServices.userProfile.getAchievement(1));

            AchieveManager.startListen(1);
            // The counter is reset so that only gains made after listening starts count toward
            // level 1.
            logic.setVariableValue(Str.create("wood_incremented"), 0);
            stone.inc(25);
            wood.inc(20);
            Assert.Null(GameServices.userProfile.getAchievement(2));
            Assert.Equal(20, GameServices.userProfile.getAchievement(1).GetValueAtLevel(Str.create("wood"), 1));

            AchieveManager.startListen(2);
            logic.setVariableValue(Str.create("wood_incremented"), 0);
            logic.setVariableValue(Str.create("stone_incremented"), 0);
            stone.inc(25);
            Assert.Equal(25, GameServices.userProfile.getAchievement(2).GetCurrentSum(Str.create("stone")));
            Assert.Empty(shown);
            // These gains complete both achievements. Achievement 1 reports 55 wood, which is 20
            // from level 1 plus the 35; the final 5 is not added.
            wood.inc(35);
            wood.inc(5);
            Assert.True(GameServices.userProfile.isAchievementCompleted(1) && GameServices.userProfile.isAchievementCompleted(2));
            Assert.Equal(55, AchieveManager.getCollectedVarValueForAchieve(1, Str.create("wood")));
            Assert.Equal(2, AchieveManager.getCompletedAchievesCount());

            // Each completion queues a showAchieveWindow action. The queue hands out achievements
            // 1 and 2 in order and is empty afterwards.
            Assert.Equal(new[] { "showAchieveWindow", "showAchieveWindow" }, shown);
            Assert.Equal(1, AchieveManager.getAchieveToShow().getId());
            Assert.Equal(2, AchieveManager.getAchieveToShow().getId());
            Assert.True(AchieveManager.isShowQueueEmpty());
            AchieveManager.stopListen();
        }
    }
}

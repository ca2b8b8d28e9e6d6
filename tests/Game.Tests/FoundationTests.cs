/*
 * Unit tests for the lower layers the game is built on: the settings in appConfig.json,
 * achievement records and their JSON round trip, static name lists, the event router, hooks, the
 * entity engine, the bits pool and array parsing. Most tests build their own objects instead of
 * booting the game. The assembly attribute turns off parallel runs because GameServices and the
 * other static state are shared across test classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JsonDocument = System.Text.Json.JsonDocument;
using App.Config;
using Core;
using ni.events;
using ni.serialization;
using ni.utils.array;
using ni.utils.bits;
using ni.utils.str;
using Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void GameSettingsGettersAndLookupsGiveTheFilesValues()
        {
            var file = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets/Resources/Config/appConfig.json")));
            // The getters are keyed by name without "Get", lowercased. Config keys are matched
            // after removing underscores and lowercasing, so a key such as boosters_count would
            // match GetBoostersCount. ToDictionary throws if two getters lowercase to the same
            // name.
            var getters = typeof(GameSettings).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.Name.StartsWith("Get")).ToDictionary(m => m.Name.Substring(3).ToLowerInvariant());
            int checkedKeys = 0;
            foreach (var property in file.RootElement.EnumerateObject())
            {
                MethodInfo getter;
                if (!getters.TryGetValue(property.Name.Replace("_", "").ToLowerInvariant(), out getter))
                {
                    continue;
                }
                object value = getter.Invoke(null, null);
                object looked;
                // Each getter's value is compared both with the file and with the typed lookup by
                // the raw key name. Any type that is not int, float or bool is treated as Str.
                switch (value)
                {
                    case int i:
                        Assert.Equal(property.Value.GetInt32(), i);
                        looked = GameSettings.LookupInt(property.Name);
                        break;
                    case float f:
                        Assert.Equal(property.Value.GetSingle(), f);
                        looked = GameSettings.LookupFloat(property.Name);
                        break;
                    case bool b:
                        Assert.Equal(property.Value.GetBoolean(), b);
                        looked = GameSettings.LookupBool(property.Name);
                        break;
                    default:
                        Assert.Equal(property.Value.GetString(), ((Str)value).String);
                        looked = GameSettings.LookupString(property.Name);
                        break;
                }
                Assert.Equal(value, looked);
                checkedKeys++;
            }
            // Each getter must have matched exactly one key, so a getter with no key in the file
            // fails here.
            Assert.Equal(getters.Count, checkedKeys);
            // Unknown keys give 0, 0f, false or null. boostersCount read through LookupFloat also
            // gives 0f.
            Assert.Equal(0, GameSettings.LookupInt("nothing"));
            Assert.Equal(0f, GameSettings.LookupFloat("boostersCount"));
            Assert.False(GameSettings.LookupBool("nothing"));
            Assert.Null(GameSettings.LookupString("nothing"));
        }

        [Fact]
        public void AchievementKeepsPerLevelValuesAndSumsThroughJson()
        {
            Str gold = Str.create("gold"), wood = Str.create("wood");
            var record = new Achievement(7);
            record.SetLevelValue(gold, 1, 5);
            record.SetLevelValue(gold, 2, 3);
            // Setting a level again overwrites it, so gold at level 1 ends at 4, not 9. The sum is
            // 4 + 3 = 7, and a missing level or resource gives 0. The loaded copy must agree on
            // every value.
            record.SetLevelValue(gold, 1, 4);
            record.SetLevelValue(wood, 2, 10);
            record.SetIsCompleted(true);

            var json = new JsonSerializer();
            record.SerializeAchievement(json);
            var loaded = new Achievement();
            loaded.DeserializeAchievement(JsonSerializer.createFromString(json.ToString()));

            foreach (var a in new[] { record, loaded })
            {
                Assert.Equal(7, a.GetAchievementId());
                Assert.True(a.GetIsCompleted());
                Assert.Equal(4, a.GetValueAtLevel(gold, 1));
                Assert.Equal(3, a.GetValueAtLevel(gold, 2));
                Assert.Equal(0, a.GetValueAtLevel(gold, 3));
                Assert.Equal(7, a.GetCurrentSum(gold));
                Assert.Equal(10, a.GetCurrentSum(wood));
                Assert.Equal(0, a.GetCurrentSum(Str.create("stone")));
            }
        }

        [Fact]
        public void NameListsAreFreshArrays()
        {
            // Each getter returns a new array, so writing into one result leaves what later calls
            // return unchanged.
            ArtNames.GetArtNames()[0] = "changed";
            LevelTimes.GetLevelTimes()[0] = "changed";
            ZoneNames.GetZoneNames()[0] = Str.create("changed");
            Assert.Equal("Art_1", ArtNames.GetArtNames()[0]);
            Assert.Equal("01:30", LevelTimes.GetLevelTimes()[0]);
            Assert.Equal(Str.create("AidZone"), ZoneNames.GetZoneNames()[0]);
            Assert.Equal(10, ZoneNames.GetZoneNames().Length);
        }

        private class Ping : AbstractEvent
        {
        }

        [Fact]
        public void EventRouterCallsNewestFirstAndReportsErrors()
        {
            GameServices.errorManager = new ErrorManager();
            var router = new EventRouter();
            var calls = new List<string>();
            // Listeners run newest first. The throwing one is caught and its exception is stored
            // in the error manager, and the older listener after it still runs.
            router.registerListener<Ping>(e => calls.Add("first"));
            router.registerListener<Ping>(e => throw new InvalidOperationException("broken"));
            IListenerHolder third = router.registerListener<Ping>(e => calls.Add("third"));

            router.fireEvent(new Ping());
            Assert.Equal(new[] { "third", "first" }, calls);
            Assert.IsType<InvalidOperationException>(Assert.Single(GameServices.errorManager.getExceptions()));

            calls.Clear();
            // unlisten mutes a listener without removing it, and listen turns it back on.
            third.unlisten();
            router.fireEvent(new Ping());
            Assert.Equal(new[] { "first" }, calls);

            calls.Clear();
            third.listen();
            router.unregisterListener<Ping>(1);
            router.fireEvent(new Ping());
            Assert.Equal(new[] { "third" }, calls);

            calls.Clear();
            // Dispatch follows the event's runtime type, so a Ping fired as AbstractEvent still
            // reaches the Ping listeners.
            router.fireEvent<AbstractEvent>(new Ping());
            Assert.Equal(new[] { "third" }, calls);
        }

        [Fact]
        public void HookRunsHandlersInOrderAndRemovesAKeyedOne()
        {
            var hook = new Hook();
            var calls = new List<int>();
            hook.addHandler(() => calls.Add(1));
            hook.addHandler(() => calls.Add(2), Str.create("two"));
            hook.addHandler(() => calls.Add(3));
            hook.processHandlers();
            Assert.Equal(new[] { 1, 2, 3 }, calls);

            calls.Clear();
            // A keyed handler can be removed once. A second removal finds nothing and gives null,
            // and the handlers left keep their order.
            Assert.NotNull(hook.getHandlerAndRemove(Str.create("two")));
            Assert.Null(hook.getHandlerAndRemove(Str.create("two")));
            hook.processHandlers();
            Assert.Equal(new[] { 1, 3 }, calls);
        }

        private class Spawner : EntityBase
        {
            public EntityBase child;
            /// <summary>
            /// The entity removes itself and adds its child during update, yet it is still listed
            /// until the engine's update ends.
            /// </summary>
            public override void update()
            {
                myEngine.removeEntity(this);
                myEngine.addEntity(child);
                Assert.Contains(this, myEngine.getEntities());
            }
        }

        [Fact]
        public void EntityEngineDelaysAddsAndRemovesWhileUpdating()
        {
            var engine = new EntityEngine();
            var grandchild = new EntityBase();
            var spawner = new Spawner { child = new Spawner { child = grandchild } };
            engine.addEntity(spawner);
            Assert.Equal(new[] { spawner }, engine.getEntities());

            // Each engine update applies the pending removal and addition after the loop, so the
            // list moves one generation per update.
            engine.update();
            Assert.Equal(new[] { spawner.child }, engine.getEntities());
            engine.update();
            Assert.Equal(new[] { grandchild }, engine.getEntities());
        }

        [Fact]
        public void BitsPoolHandsOutClearedBits()
        {
            var pool = new BitsPool();
            var bits = (Bits)pool.allocPooledObject();
            bits.set(70);
            Assert.True(bits.get(70));
            // A disposed object is handed out again and comes back with every bit cleared.
            pool.dispose(bits);
            var again = (Bits)pool.allocPooledObject();
            Assert.Same(bits, again);
            Assert.False(again.get(70));
        }

        [Fact]
        public void ArrayUtilsParsesAndCopies()
        {
            // Numbers are separated by spaces and the trailing space is accepted. An empty string
            // gives an empty array.
            Assert.Equal(new byte[] { 1, 2, 255 }, ArrayUtils.parseByteArray("1 2 255 "));
            Assert.Equal(new[] { 10, -2, 3 }, ArrayUtils.parseIntArray("10 -2 3 "));
            Assert.Empty(ArrayUtils.parseIntArray(""));
            var dest = new int[4];
            // Copies 2 items from source index 1 to destination index 2, so 2 and 3 land in the
            // last two slots.
            ArrayUtils.copy(new[] { 1, 2, 3 }, 1, dest, 2, 2);
            Assert.Equal(new[] { 0, 0, 2, 3 }, dest);
            // Copying past the end of the destination throws IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => ArrayUtils.copy(new long[2], 0, new long[1], 0, 2));
        }
    }
}

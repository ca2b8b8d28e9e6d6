/*
 * Stores one achievement's completion flag, id and per-variable progress, and reads and writes
 * them as nested JSON. Progress is a map from variable name to a VariableProgress, which maps
 * level numbers to values and keeps a running sum of them. SetLevelValue creates a variable's
 * progress entry on first write, while the getters return 0 for unknown names. Three small event
 * types, two carrying an integer index and one carrying no data, are declared alongside.
 */
using ni.serialization;
using ni.utils.str;
using Events;

namespace App.Config
{
    public partial class Achievement
    {
        private bool isCompleted;
        private int achievementId;
        public bool GetIsCompleted()
        {
            return this.isCompleted;
        }
        public void SetIsCompleted(bool value)
        {
            this.isCompleted = value;
        }
        public int GetAchievementId()
        {
            return this.achievementId;
        }
        /// <summary>
        /// The id is set only from the int constructor or from DeserializeAchievement.
        /// </summary>
        private void SetAchievementId(int value)
        {
            this.achievementId = value;
        }
        /// <summary>
        /// Keyed by variable name; filled by SetLevelValue and rebuilt by DeserializeAchievement.
        /// </summary>
        private OrderedMap<Str, VariableProgress> myVariablesLevelCollectionMap = new OrderedMap<Str, VariableProgress>(false, "");
        public Achievement()
        {
        }
        public Achievement(int id)
        {
            this.SetAchievementId(id);
        }
        /// <summary>
        /// Writes the flag and id, then one nested object per variable in map order under
        /// "variableCollection"; each VariableProgress uses that same key for its level array, one
        /// level deeper.
        /// </summary>
        public void SerializeAchievement(JsonSerializer serializer)
        {
            serializer.@add("isAchieveCompleted", this.GetIsCompleted());
            serializer.@add("id", this.GetAchievementId());
            JsonSerializer.Array collection = serializer.addArray("variableCollection", null);
            for (int i = 0; i < this.myVariablesLevelCollectionMap.Count(); i++)
            {
                JsonSerializer item = new JsonSerializer();
                this.myVariablesLevelCollectionMap.GetValueAt(i).SerializeVariable(item);
                collection.addItem(item);
            }
        }
        public void DeserializeAchievement(JsonSerializer serializer)
        {
            this.SetIsCompleted(serializer.getBool("isAchieveCompleted", false));
            this.SetAchievementId(serializer.getInt("id", 0));
            // Clearing first makes the loaded state replace, not merge with, any progress already
            // held.
            this.myVariablesLevelCollectionMap.Clear();
            JsonSerializer.Array collection = serializer.getArray("variableCollection");
            // A missing array leaves the achievement with no variable progress.
            if (collection != null)
            {
                for (int i = 0; i < collection.size(); i++)
                {
                    JsonSerializer item = collection.getItem(i);
                    VariableProgress progress = new VariableProgress();
                    progress.DeserializeVariable(item);
                    // Entries are keyed by the name read from the JSON, so the stored name, not
                    // the array position, decides which variable an entry belongs to.
                    this.myVariablesLevelCollectionMap.Put(progress.myVarName, progress);
                }
            }
        }
        /// <summary>
        /// Unknown variables read as 0 rather than failing, so callers can query before any
        /// progress was recorded.
        /// </summary>
        public int GetCurrentSum(Str varName)
        {
            VariableProgress progress = this.myVariablesLevelCollectionMap.Get(varName);
            if (progress == null)
            {
                return 0;
            }
            return progress.myCurrentSum;
        }
        public int GetValueAtLevel(Str varName, int level)
        {
            VariableProgress progress = this.myVariablesLevelCollectionMap.Get(varName);
            if (progress == null)
            {
                return 0;
            }
            return progress.GetValueAtLevel(level);
        }
        /// <summary>
        /// Creates the variable's progress on first write, so callers need no separate registration
        /// step.
        /// </summary>
        public void SetLevelValue(Str varName, int level, int value)
        {
            VariableProgress progress = this.myVariablesLevelCollectionMap.Get(varName);
            if (progress == null)
            {
                progress = new VariableProgress(varName);
                this.myVariablesLevelCollectionMap.Put(varName, progress);
            }
            progress.SetLevelValue(level, value);
        }
        public partial class VariableProgress
        {
            public Str myVarName;
            /// <summary>
            /// Running total of the level values, kept in step by SetLevelValue and restored as
            /// stored from JSON rather than recomputed.
            /// </summary>
            public int myCurrentSum;
            public OrderedMap<int, int> myLevelCollectionMap = new OrderedMap<int, int>(false, "");
            public VariableProgress()
            {
            }
            public VariableProgress(Str varName)
            {
                this.myVarName = varName;
            }
            public int GetValueAtLevel(int level)
            {
                return this.myLevelCollectionMap.Get(level);
            }
            /// <summary>
            /// Replaces the level's value; the running sum follows by the difference.
            /// </summary>
            public void SetLevelValue(int level, int value)
            {
                // Example: if level 2 held 5 and the sum was 12, setting it to 8 adds 3, making
                // the sum 15. The old value has to be read here, before the Put on the next line
                // overwrites it.
                this.myCurrentSum += value - this.myLevelCollectionMap.Get(level);
                this.myLevelCollectionMap.Put(level, value);
            }
            public void SerializeVariable(JsonSerializer serializer)
            {
                serializer.@add("varName", this.myVarName);
                serializer.@add("currentSum", this.myCurrentSum);
                JsonSerializer.Array collection = serializer.addArray("variableCollection", null);
                for (int i = 0; i < this.myLevelCollectionMap.Count(); i++)
                {
                    JsonSerializer item = new JsonSerializer();
                    item.@add("level", this.myLevelCollectionMap.GetKeyAt(i));
                    item.@add("value", this.myLevelCollectionMap.GetValueAt(i));
                    collection.addItem(item);
                }
            }
            public void DeserializeVariable(JsonSerializer serializer)
            {
                this.myVarName = serializer.getStr("varName");
                // The sum is taken from the JSON as is; it is not checked against the loaded level
                // values.
                this.myCurrentSum = serializer.getInt("currentSum", 0);
                // Level values are Put into the existing map without clearing it;
                // DeserializeAchievement calls this only on a newly constructed VariableProgress.
                JsonSerializer.Array collection = serializer.getArray("variableCollection");
                if (collection != null)
                {
                    for (int i = 0; i < collection.size(); i++)
                    {
                        JsonSerializer item = collection.getItem(i);
                        int level = item.getInt("level", 0);
                        int value = item.getInt("value", 0);
                        this.myLevelCollectionMap.Put(level, value);
                    }
                }
            }
        }
    }
}
namespace Events
{
    /// <summary>
    /// Event that carries a single integer index, set once in the constructor.
    /// </summary>
    public class ChangePlayerEvent : ni.events.AbstractEvent
    {
        public int index;
        public ChangePlayerEvent(int index) : base()
        {
            this.index = index;
        }
    }
}
namespace Events
{
    public class IndexSelectedEvent : ni.events.AbstractEvent
    {
        public int index;
        public IndexSelectedEvent(int index) : base()
        {
            this.index = index;
        }
    }
}
namespace Events
{
    /// <summary>
    /// Carries no data; subscribers react to the event type alone.
    /// </summary>
    public class ShopUpdateEvent : ni.events.AbstractEvent
    {
        public ShopUpdateEvent() : base()
        {
        }
    }
}

/*
 * Keeps the saved data of several named players, plus a current player whose values and
 * achievement records take every read and write. loadUserProfile fills the player list from the
 * JSON file, or starts with an empty list when there is no file, and remembers the last chosen
 * name; a caller then picks a player with findOrAddPlayer and setCurrentPlayer. save writes the
 * list and the last chosen name back to the file. The current player's played time is stored under
 * TOTAL_GAME_TIME on each save and each switch of player, and GameTimer is set from the incoming
 * player's stored value.
 */
using System.Collections.Generic;
using System.IO;
using Core;
using ni.game.logic;
using ni.serialization;
using ni.utils.str;
using UnityEngine;

namespace App.Config
{
    /// <summary>
    /// The players' saved data: for each player, named values (int, float, bool, string) and
    /// achievement records, kept as JSON in userProfile.json under Application.persistentDataPath.
    /// The values and records read and written are the current player's, who also keeps the game
    /// time they played.
    /// </summary>
    public class UserProfile
    {
        private const string FILE_NAME = "userProfile.json";
        private const string DEFAULT_PLAYER_NAME = "Player";
        private const string TOTAL_GAME_TIME = "TOTAL_GAME_TIME";

        private class Player
        {
            public string name;
            public JsonSerializer values = new JsonSerializer();
            /// <summary>
            /// Keyed by achievement id and kept in the order each id was first put.
            /// </summary>
            public OrderedMap<int, Achievement> achievements = new OrderedMap<int, Achievement>(false, "");
        }

        private readonly List<Player> myPlayers = new List<Player>();
        /// <summary>
        /// Starts as a player that is not in myPlayers. Values written before setCurrentPlayer go
        /// to this player, and save does not write them, since save only walks myPlayers.
        /// </summary>
        private Player myCurrentPlayer = new Player { name = DEFAULT_PLAYER_NAME };
        private string myLastPlayerName = DEFAULT_PLAYER_NAME;
        /// <summary>
        /// Set only by a successful load or by initAsDefaultValues.
        /// </summary>
        private bool myIsValid;

        public bool isValid()
        {
            return this.myIsValid;
        }

        public static string getFilePath()
        {
            return Path.Combine(Application.persistentDataPath, FILE_NAME);
        }

        /// <summary>
        /// With no file the profile starts from defaults; a file that is not a profile throws.
        /// </summary>
        public void loadUserProfile()
        {
            if (!File.Exists(getFilePath()))
            {
                this.initAsDefaultValues();
                return;
            }
            // A parse that yields null falls through to the same exception as a file without a
            // players array.
            JsonSerializer json = JsonSerializer.createFromString(File.ReadAllText(getFilePath()));
            JsonSerializer.Array players = json == null ? null : json.getArray("players");
            if (players == null)
            {
                throw new ConfigException("Unreadable user profile " + getFilePath());
            }
            // Cleared only after the file is known to hold a players array, so a failed load
            // leaves the earlier list and validity untouched.
            this.myPlayers.Clear();
            for (int i = 0; i < players.size(); i++)
            {
                JsonSerializer item = players.getItem(i);
                // A player without a values object gets an empty one, so later reads and writes
                // don't hit null.
                Player player = new Player { name = item.getString("name"), values = item.getObject("values") ?? new JsonSerializer() };
                JsonSerializer.Array achievements = item.getArray("achievements");
                for (int j = 0; achievements != null && j < achievements.size(); j++)
                {
                    Achievement achievement = new Achievement();
                    achievement.DeserializeAchievement(achievements.getItem(j));
                    // Put by id: if the file lists one id twice, the later record wins but keeps
                    // the first one's position.
                    player.achievements.Put(achievement.GetAchievementId(), achievement);
                }
                this.myPlayers.Add(player);
            }
            // Only the name is restored here; the current player is not changed.
            this.myLastPlayerName = json.getString("lastPlayer", DEFAULT_PLAYER_NAME);
            this.myIsValid = true;
        }

        /// <summary>
        /// No players yet; the default player is chosen first.
        /// </summary>
        public void initAsDefaultValues()
        {
            this.myPlayers.Clear();
            // A fresh default player, again outside myPlayers.
            this.myCurrentPlayer = new Player { name = DEFAULT_PLAYER_NAME };
            this.myLastPlayerName = DEFAULT_PLAYER_NAME;
            this.myIsValid = true;
        }

        public void save(bool flag)
        {
            // Stores the running total in the current player first, so the file holds the time up
            // to this save.
            this.setFloat(TOTAL_GAME_TIME, GameTimer.getTotalGameTime(false));
            JsonSerializer json = new JsonSerializer();
            json.add("lastPlayer", this.myLastPlayerName);
            JsonSerializer.Array players = json.addArray("players", null);
            foreach (Player player in this.myPlayers)
            {
                JsonSerializer item = new JsonSerializer();
                item.add("name", player.name);
                // Written through its text form, so the file's tree gets a newly parsed object
                // instead of the player's own instance.
                item.add("values", JsonSerializer.createFromString(player.values.ToString()));
                JsonSerializer.Array achievements = item.addArray("achievements", null);
                for (int i = 0; i < player.achievements.Count(); i++)
                {
                    JsonSerializer achievement = new JsonSerializer();
                    player.achievements.GetValueAt(i).SerializeAchievement(achievement);
                    achievements.addItem(achievement);
                }
                players.addItem(item);
            }
            // File.WriteAllText fails when the folder is missing; CreateDirectory does nothing if
            // the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(getFilePath(), json.ToString());
        }

        /// <summary>
        /// The player chosen last, to be chosen again at start.
        /// </summary>
        public string getPlayerName()
        {
            return this.myLastPlayerName;
        }

        /// <summary>
        /// The current player's name.
        /// </summary>
        public string getUserName()
        {
            return this.myCurrentPlayer.name;
        }

        /// <summary>
        /// The index of the player of that name, who is added when new.
        /// </summary>
        public int findOrAddPlayer(string playerName)
        {
            // Uses an exact, case-sensitive name match, and the first match wins.
            int index = this.myPlayers.FindIndex(player => player.name == playerName);
            if (index < 0)
            {
                this.myPlayers.Add(new Player { name = playerName });
                // New players are appended, so the new index is the last one; the current player
                // does not change.
                index = this.myPlayers.Count - 1;
            }
            return index;
        }

        /// <summary>
        /// Each player keeps the game time they played.
        /// </summary>
        public void setCurrentPlayer(int index)
        {
            // Stores the outgoing player's time before switching, then loads the incoming
            // player's. For example, leaving player A at 120 seconds for a new player B stores 120
            // in A and sets the timer to 0, since B has no stored value. An index outside the list
            // throws ArgumentOutOfRangeException after A's time has already been stored.
            this.setFloat(TOTAL_GAME_TIME, GameTimer.getTotalGameTime(false));
            this.myCurrentPlayer = this.myPlayers[index];
            // Kept so that save records this player as the one to choose again.
            this.myLastPlayerName = this.myCurrentPlayer.name;
            GameTimer.setTotalGameTime(this.getFloat(TOTAL_GAME_TIME, 0));
        }

        public bool hasValue(string key)
        {
            return this.myCurrentPlayer.values.hasKey(key);
        }

        public void removeValue(string key)
        {
            this.myCurrentPlayer.values.remove(key);
        }

        public int getIntValue(string key)
        {
            return this.myCurrentPlayer.values.getInt(key);
        }

        public void setIntValue(string key, int value)
        {
            this.myCurrentPlayer.values.add(key, value);
        }

        public float getFloat(string key, float def)
        {
            return this.myCurrentPlayer.values.getFloat(key, def);
        }

        public void setFloat(string key, float value)
        {
            this.myCurrentPlayer.values.add(key, value);
        }

        public bool getBoolValue(string key, bool def)
        {
            return this.myCurrentPlayer.values.getBool(key, def);
        }

        public void setBoolValue(string key, bool value)
        {
            this.myCurrentPlayer.values.add(key, value);
        }

        /// <summary>
        /// Str.Empty when there is no such value.
        /// </summary>
        public Str getString(string key)
        {
            return this.myCurrentPlayer.values.getStr(key);
        }

        public void setStringValue(string key, string value)
        {
            this.myCurrentPlayer.values.add(key, value);
        }

        /// <summary>
        /// The achievement's record, or null when it has none.
        /// </summary>
        public Achievement getAchievement(int achieveId)
        {
            return this.myCurrentPlayer.achievements.Get(achieveId);
        }

        public void setAchievement(Achievement achieveData)
        {
            this.myCurrentPlayer.achievements.Put(achieveData.GetAchievementId(), achieveData);
        }

        /// <summary>
        /// Whether the achievement is completed.
        /// </summary>
        public bool isAchievementCompleted(int achieveId)
        {
            Achievement achieveData = this.getAchievement(achieveId);
            // A missing record counts as not completed.
            return achieveData != null && achieveData.GetIsCompleted();
        }

        public void setAchievementCompleted(int achieveId, bool completed)
        {
            // Creates the record on first use, so even setting false leaves a record stored for
            // the id.
            if (this.getAchievement(achieveId) == null)
            {
                this.setAchievement(new Achievement(achieveId));
            }
            this.getAchievement(achieveId).SetIsCompleted(completed);
        }
    }
}

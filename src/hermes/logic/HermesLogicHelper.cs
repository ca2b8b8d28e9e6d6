using System.Collections.Generic;
using App.Config;
using ni.game.based;
using ni.serialization;
using ni.utils.str;

namespace hermes.logic
{
    public static class HermesLogicHelper
    {
        /// <summary>
        /// The faith collected in a gameplay mode; null means the current one.
        /// </summary>
        public static int getFaithInGodsAmount(string gameplayMode)
        {
            return GameServices.userProfile.getIntValue(getFaithKey(gameplayMode));
        }

        public static void setFaithInGodsAmount(int amount, string gameplayMode)
        {
            GameServices.userProfile.setIntValue(getFaithKey(gameplayMode), amount);
        }

        private static string getFaithKey(string gameplayMode)
        {
            return (gameplayMode ?? GameServices.getGameState().String) + "_GLOBAL_FAITH_IN_GODS";
        }

        /// <summary>
        /// Three stars within the level's first target time ("starTimes", in seconds), two within
        /// the second, one otherwise. In the newbie state the three-star target is longer by the
        /// game settings' extra time.
        /// </summary>
        public static int getLevelStarsAmount(int levelTime, LevelObject levelObject)
        {
            JsonSerializer.Array targets = levelObject.getData().getArray("starTimes");
            int threeStars = targets.getItem(0).getInt("time");
            if (GameServices.getGameState() == HermesStrings.str_newbie)
            {
                threeStars += GameSettings.GetNewbieMode3StarsExtraTime();
            }
            if (levelTime <= threeStars)
            {
                return 3;
            }
            return levelTime <= targets.getItem(1).getInt("time") ? 2 : 1;
        }
    }

    /// <summary>
    /// The shop's deals (Config/shop), by name.
    /// </summary>
    public static class ShopManager
    {
        private static Dictionary<Str, ShopItem> myItems;

        public static ShopItem getShopItem(Str dealName)
        {
            if (myItems == null)
            {
                myItems = new Dictionary<Str, ShopItem>();
                JsonSerializer.Array deals = JsonSerializer.createFromTextFile(Str.create("Config/shop")).getArray("deals");
                for (int i = 0; i < deals.size(); i++)
                {
                    ShopItem item = new ShopItem(deals.getItem(i));
                    myItems.Add(item.getName(), item);
                }
            }
            return myItems[dealName];
        }
    }

    /// <summary>
    /// A shop deal: its modifiers multiply gameplay coefficients of a kind for a role.
    /// </summary>
    public class ShopItem
    {
        private readonly Str myName;
        private readonly JsonSerializer.Array myModifiers;

        public ShopItem(JsonSerializer serializer)
        {
            myName = serializer.getStr("name");
            myModifiers = serializer.getArray("modifiers");
        }

        public Str getName()
        {
            return myName;
        }

        public void applyModifiers()
        {
            for (int i = 0; myModifiers != null && i < myModifiers.size(); i++)
            {
                JsonSerializer modifier = myModifiers.getItem(i);
                ni.game.logic.GameplayCoefficientsManager.applyModifier(modifier.getString("kind"), modifier.getStr("role"), modifier.getFloat("value"));
            }
        }
    }
}

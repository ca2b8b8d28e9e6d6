using System.IO;
using System.Linq;
using App.Config;
using hermes;
using ni.game.based.ui;
using ni.ui;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Boots the game as the engine would, with the profile in a fresh folder, and plays it.
    /// </summary>
    public static class GameRun
    {
        public static HermesBootManager boot(string profileText = null)
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Path.GetRandomFileName());
            if (profileText != null)
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(UserProfile.getFilePath(), profileText);
            }
            HermesBootManager boot = new GameObject("Boot").AddComponent<HermesBootManager>();
            boot.Start();
            frames(boot, 1);
            return boot;
        }

        public static void frames(HermesBootManager boot, int count, float seconds = 0.1f)
        {
            for (int i = 0; i < count; i++)
            {
                Time.advance(seconds);
                boot.Update();
            }
        }

        /// <summary>
        /// Fires an action as a button would, then runs a frame.
        /// </summary>
        public static void fire(HermesBootManager boot, string action)
        {
            GameServices.eventRouter.fireEvent(new ni.game.gameresources.events.ActionEvent(action, null));
            frames(boot, 1);
        }

        public static T window<T>(string name) where T : UIWindowBaseObject
        {
            return (T)GameServices.windowManager.getWindows().LastOrDefault(w => w.name == name && w.isActive());
        }

        /// <summary>
        /// Presses the button in the newest open window that has it, then runs a frame.
        /// </summary>
        public static void press(HermesBootManager boot, string buttonName)
        {
            GameServices.windowManager.getWindows().Where(w => w.isActive()).Reverse()
                .Select(w => w.getChildByName<NIButtonBase>(buttonName)).First(b => b != null).press();
            frames(boot, 1);
        }
    }
}

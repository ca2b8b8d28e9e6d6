// Does Unity's part, and no more: creates the boot object, starts it, runs its frames with a
// fixed time step and delivers the player's clicks. Each argument names a button in the open
// windows, pressed in turn once the game is idle (first in the shown windows kept over every
// screen); else an entity of the loaded level, clicked, or pointed at as `@<entity>`; `Escape`
// presses that key for one frame. It prints each window and level that opens, then the screen:
// the level's resources that aren't 0, its info popup while shown, the open windows with their
// buttons and texts. At the end it quits the game as the engine would.
using System;
using System.Linq;
using App.Config;
using hermes;
using ni.game.based;
using ni.game.based.text;
using ni.game.based.ui;
using ni.game.logic.events;
using ni.serialization;
using ni.ui;
using ni.ui.controls;
using ni.utils.str;
using Support;
using UnityEngine;

public static class Program
{
    private const float FRAME_SECONDS = 0.1f;
    private const int MAX_FRAMES_TO_IDLE = 600;

    public static int Main(string[] args)
    {
        HermesBootManager boot = new GameObject("Boot").AddComponent<HermesBootManager>();
        boot.Start();
        foreach (UIWindowBaseObject window in GameServices.windowManager.getWindows().Where(w => w.isActive()))
        {
            Console.WriteLine("window opened: " + window.name);
        }
        GameServices.eventRouter.registerListener<UIWindowLoadedEvent>(evt => Console.WriteLine("window opened: " + evt.windowObject.name));
        GameServices.eventRouter.registerListener<LevelLoadedEvent>(evt => Console.WriteLine("level loaded: " + evt.myLevel.name + " (" + evt.myLevel.GetType().Name + ")"));
        runUntilIdle(boot);

        foreach (string name in args)
        {
            NIButtonBase button = findButton(name);
            GameObjectDescriptor entity = GameServices.levelManager.getLevel() == null ? null
                : GameServices.gameObjectDescriptorManager.getEntities().FirstOrDefault(e => e.getName().String == name.TrimStart('@'));
            if (button != null)
            {
                Console.WriteLine("press " + name);
                button.press();
            }
            else if (name == "Escape")
            {
                Console.WriteLine("press Escape");
                Input.setKeyDown(KeyCode.Escape, true);
                Time.advance(FRAME_SECONDS);
                boot.Update();
                Input.setKeyDown(KeyCode.Escape, false);
            }
            else if (entity != null && name.StartsWith("@"))
            {
                Console.WriteLine("point at " + name.Substring(1));
                entity.hover();
            }
            else if (entity != null)
            {
                Console.WriteLine("click " + name);
                entity.click();
            }
            else
            {
                Console.WriteLine("no button or entity " + name + " on the screen");
                printScreen();
                boot.OnApplicationQuit();
                return 1;
            }
            runUntilIdle(boot);
        }
        printScreen();
        boot.OnApplicationQuit();
        return 0;
    }

    private static void runUntilIdle(HermesBootManager boot)
    {
        for (int i = 0; i < MAX_FRAMES_TO_IDLE; i++)
        {
            Time.advance(FRAME_SECONDS);
            boot.Update();
            if (GameServices.jobProcessor.getJobs().Count == 0 && GameServices.gameplayProcessor.getJobs().Count == 0)
            {
                return;
            }
        }
    }

    private static NIButtonBase findButton(string name)
    {
        foreach (UIWindowBaseObject window in GameServices.getPersistentObjects().OfType<UIWindowBaseObject>()
            .Concat(GameServices.windowManager.getWindows().AsEnumerable().Reverse()).Where(w => w.isActive()))
        {
            NIButtonBase button = window.getChildByName<NIButtonBase>(name);
            if (button != null)
            {
                return button;
            }
        }
        return null;
    }

    private static void printScreen()
    {
        LevelObject level = GameServices.levelManager.getLevel();
        if (level != null)
        {
            Console.WriteLine("level " + level.getLevelNum() + " (" + level.GetType().Name + ")" + (HermesBootManager.myLevelMainUIWindow.isActive() ? ", level UI shown" : ""));
            JsonSerializer.Array resources = JsonSerializer.createFromTextFile(Str.create("Config/gameResources")).getArray("resources");
            for (int i = 0; i < resources.size(); i++)
            {
                float value = GameServices.logicManager.getVariable(resources.getItem(i).getStr("name")).getValue();
                if (value != 0 && resources.getItem(i).getString("tag") != "system")
                {
                    Console.WriteLine("  " + resources.getItem(i).getString("name") + ": " + value);
                }
            }
            if (level.getInfoPopup().isActive())
            {
                printContents(level.getInfoPopup());
            }
        }
        foreach (UIWindowBaseObject window in GameServices.windowManager.getWindows().Where(w => w.isActive()))
        {
            printContents(window);
        }
    }

    private static void printContents(BaseObject shown)
    {
        Console.WriteLine("[" + shown.name + "]");
        shown.forEachChildren<BaseObject>(child =>
        {
            if (child is NIButtonBase button)
            {
                Console.WriteLine("  button " + child.name + (button.isEnabled() ? "" : " (disabled)") + (button.myAction == null ? "" : " -> " + button.myAction));
            }
            else if (child is TextObjectTMP text && child.isActiveDeeply())
            {
                Console.WriteLine("  text " + child.name + ": " + text.getText());
            }
            else if (child is FormattedLine line)
            {
                Console.WriteLine("  line: " + line.getText());
            }
            return true;
        });
    }
}

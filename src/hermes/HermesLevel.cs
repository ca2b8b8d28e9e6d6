using ni.game.logic;
using ni.game.logic.savegame;
using ni.serialization;
using ni.ui;
using ni.utils.str;

namespace hermes
{
    /// <summary>
    /// A level of the game. Tanatos slows the workers by the coefficients the level file gives
    /// ("tanatos"); they are 1 where it is silent.
    /// </summary>
    public class HermesLevel : EELevelObject
    {
        public static UIWindowBaseObject myLevelStartWindow;
        public static float myWorkerRunSpeedTanatosCoeff = 1f;
        public static float myWorkerJobSpeedTanatosCoeff = 1f;

        public override void load(Str path)
        {
            base.load(path);
            JsonSerializer tanatos = myData.getObject("tanatos") ?? new JsonSerializer();
            myWorkerRunSpeedTanatosCoeff = tanatos.getFloat("run", 1f);
            myWorkerJobSpeedTanatosCoeff = tanatos.getFloat("job", 1f);
        }
    }

    /// <summary>
    /// The Olympic village, level 101.
    /// </summary>
    public class OlympicVillageLevel : HermesLevel
    {
    }

    public class HermesGameDataModel : DataModel
    {
    }
}

namespace hermes.ai
{
    /// <summary>
    /// The behaviour of the game's characters.
    /// </summary>
    public static class HermesAI
    {
        public static void initAI()
        {
        }
    }
}

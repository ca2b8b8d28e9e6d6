/*
 * Defines one game resource from JSON: name, icons and a logic variable registered with the logic
 * manager as float or int with a default and a range. It also registers an int companion variable
 * named by adding the incremented-counter suffix and, except for the resource named "workers",
 * listens to the main variable so that every increase is added to that counter.
 * AchieveListenerHolder listens to the same counter, which links resource gains to achievement
 * progress.
 */
using App.Config;
using ni.game.logic;
using ni.serialization;
using ni.utils.calc;
using ni.utils.str;

namespace ni.game.gameresources
{
    public class GameResource : ISerializable
    {
        private static readonly Str str_float = Str.create("float");
        private static readonly Str str_workers = Str.create("workers");
        private static readonly Str str_clearAfterLevelLoading = Str.create("clearAfterLevelLoading");

        private Str myName;
        private Str myIcon;
        private Str myIcon2;

        private CalcVarBase myCalcVar;
        private CalcVarBase myCalcVarIncremented;

        public void serialize(JsonSerializer serializer)
        {
        }

        public void unSerialize(JsonSerializer serializer)
        {
            myName = serializer.getStr("name");
            myIcon = serializer.getStr("icon");
            myIcon2 = serializer.getStr("icon2");

            Str type = serializer.getStr("type");
            string range = serializer.getString("range");
            LogicManager logicManager = GameServices.logicManager;
            Str tag = serializer.getStr("tag");
            // Any type other than "float", a missing one included, makes an int variable.
            if (type == str_float)
            {
                myCalcVar = logicManager.addVariableFloat(myName, tag, serializer.getFloat("default"), range);
            }
            else
            {
                myCalcVar = logicManager.addVariableInt(myName, tag, serializer.getInt("default"), range);
            }

            // Needs myCalcVar set, since the companion's name is built from the main variable's
            // name.
            setupIncrementedCalcVar();
        }

        private void setupIncrementedCalcVar()
        {
            Str incrementedVarName = Str.create(myCalcVar.getName().String + SystemStrings.str_varPostfixIncremetedCounter.String);
            myCalcVarIncremented = GameServices.logicManager.addVariableInt(incrementedVarName, SystemStrings.str_levelLogicResource);
            
            // No listener for "workers", so its counter variable exists but is never raised here.
            if (myCalcVar.getName() != str_workers)
            {
                myCalcVar.addValueListener(setValueListener);
            }
        }

        public void setValueListener(CalcVarBase calcVar, float oldValue, float newValue)
        {
            // Only increases count: 5 to 8 adds 3 and 8 to 2 adds nothing, so this listener never
            // lowers the counter.
            float diff = newValue - oldValue;
            
            if (diff > 0)
            {
                myCalcVarIncremented.inc(diff);
            }
        }

        public Str getName()
        {
            return myName;
        }

        public Str getIcon()
        {
            // With no icon set, the resource name serves as the icon.
            if (Str.isNullOrEmpty(myIcon))
            {
                return myName;
            }

            return myIcon;
        }

        public Str getIcon2()
        {
            return myIcon2;
        }

        public CalcVarBase getValue()
        {
            return myCalcVar;
        }
    }
}

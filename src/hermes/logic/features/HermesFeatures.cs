using ni.game.logic.features;
using ni.manuscript;
using ni.utils.str;

namespace hermes.logic.features
{
    /// <summary>
    /// What an entity gives when its work is completed.
    /// </summary>
    public class WorkCompletedFeature : FeatureBase
    {
    }

    /// <summary>
    /// Catching a worker.
    /// </summary>
    public class CatchFeature : FeatureBase
    {
    }
}

namespace hermes.manuscript
{
    /// <summary>
    /// The script command that opens the tutorial box with a character's face.
    /// </summary>
    public class OpenFaceTutorialBox : ManuscriptFactory
    {
        private static readonly Str str_name = Str.create("openFaceTutorialBox");

        public override Str getName()
        {
            return str_name;
        }
    }
}

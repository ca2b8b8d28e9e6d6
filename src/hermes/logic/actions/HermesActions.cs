/*
 * Declares the game's action types as subclasses of ActionBase. All of them add no members except
 * DelayProgressbarAction, which must be given an int when it is built.
 */
using ni.game.logic.actions;

namespace hermes.logic.actions
{
    // The game's own actions, registered by name for the level data's features to use.
    public class FreeCaughtWorkerAction : ActionBase
    {
    }

    /// <summary>
    /// With no members of its own, this type acts as ActionBase acts. Only its type name sets it
    /// apart, so renaming it changes what any lookup by type name finds.
    /// </summary>
    public class SetSelectorByObjName : ActionBase
    {
    }

    public class FireResourceAddedEvent : ActionBase
    {
    }

    public class CreateIconsCarouselAction : ActionBase
    {
    }

    public class CreateFaithInGodsEffectAction : ActionBase
    {
    }

    public class CreateBaseOfWorker : ActionBase
    {
    }

    public class InsertBrain : ActionBase
    {
    }

    public class TraderCounterAction : ActionBase
    {
    }

    public class BirdOrientationAction : ActionBase
    {
    }

    public class LimitedRotateToTargetAction : ActionBase
    {
    }

    public class RunAroundAction : ActionBase
    {
    }

    public class HarvestEffectAction : ActionBase
    {
    }

    public class RepeaterAction : ActionBase
    {
    }

    public class CheckCraftAction : ActionBase
    {
    }

    public class AddActorToBase : ActionBase
    {
    }

    public class SaveDotPositionsToBlackBoardAction : ActionBase
    {
    }

    public class ChangePartAction : ActionBase
    {
    }

    public class CirclesEffectAction : ActionBase
    {
    }

    public class WeatherLightningAction : ActionBase
    {
    }

    public class OpenFailedMenuAction : ActionBase
    {
    }

    public class SendWorkerAction : ActionBase
    {
    }

    public class ThrowObject : ActionBase
    {
    }

    public class WaitEventAction : ActionBase
    {
    }

    public class TryCancelWorkAction : ActionBase
    {
    }

    public class CheckNearestAction : ActionBase
    {
    }

    public class CheckCollectingAllHidden : ActionBase
    {
    }

    public class WorkerRunAndWorkCoefficientAction : ActionBase
    {
    }

    public class LaunchArmageddonAction : ActionBase
    {
    }

    /// <summary>
    /// Every class above keeps the implicit public parameterless constructor. This one does not,
    /// because it declares its own constructor.
    /// </summary>
    public class DelayProgressbarAction : ActionBase
    {
        /// <summary>
        /// With this constructor declared, C# generates no parameterless one. Each creation must
        /// pass a delay, and a generic where T : new() constraint rejects this type.
        /// </summary>
        public DelayProgressbarAction(int delay)
        {
        }
    }
}

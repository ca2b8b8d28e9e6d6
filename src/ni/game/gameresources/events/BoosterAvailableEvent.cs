/*
 * A payload-free event; listeners can react only to its type being fired.
 */
using ni.events;
namespace ni.game.gameresources.events {
    public class BoosterAvailableEvent : AbstractEvent
    {
        
    }
}

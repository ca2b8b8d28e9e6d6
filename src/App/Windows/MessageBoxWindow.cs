/*
 * When created, the window plays a sound, connects its OK_btn child to a close handler and fires a
 * messageGodBoxCreated ActionEvent. Pressing that button plays another sound and destroys the
 * window.
 */
using ni.game.based.ui;
using ni.game.gameresources.events;
using ni.ui;
using App.Config;

namespace App.Windows
{
    public class MessageBoxWindow : UIWindowBaseObject
    {
        protected override void onCreated()
        {
            base.onCreated();

            GameServices.audioManager.playSFXSound("flying scrolls", false, 8, false);

            NIButton nibutton = this.getChildByName<NIButton>("OK_btn");
            // A window without an OK_btn child still opens and fires the event, but it has no
            // button that closes it.
            if (nibutton != null)
            {
                nibutton.addListener(new NIButtonBase.onButtonPressed(button_onClick));
            }

            GameServices.eventRouter.fireEvent<ActionEvent>(new ActionEvent("messageGodBoxCreated"));
        }

        private void button_onClick(NIButtonBase button)
        {
            GameServices.audioManager.playSFXSound("flying scrolls_1", false, 8, false);

            this.destroy();
        }
    }
}

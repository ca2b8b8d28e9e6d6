/*
 * Specializes BaseObjectFabric for MessageBoxWindow and passes the fixed flags false and true to
 * its base constructor.
 */
using App.Windows;
using ni.game.based;

namespace App.Config
{
    public class MessageBoxFabric : BaseObjectFabric<MessageBoxWindow>
    {
        public MessageBoxFabric() : base(false, true)
        {
			
        }
    }
}

/*
 * An immutable pair of message text and style ID for an in-game popup. The private fields are set
 * only by the constructor. A default-constructed value has a null Message.
 */
using Pelsara.LaneRacers.Database.InGameMessages;

namespace Pelsara.LaneRacers.UI.Popups
{
    /// <summary>
    /// Stores the configuration for a in game popup
    /// </summary>
    public struct MessageConfig
    {
        private string message;
        private InGameMessageID style;

        public MessageConfig(string targetMessage, InGameMessageID targetStyle)
        {
            this.message = targetMessage;
            this.style = targetStyle;
        }

        public string Message => this.message;
        public InGameMessageID Style => this.style;
    }
}

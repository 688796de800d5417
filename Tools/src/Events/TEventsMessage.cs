/*
 * Sends text messages tagged with a level and target media to every subscriber of
 * TEventsMessageToBroadcast. Both Send overloads pack their arguments into a TEventsMessageArgs
 * and raise the event through OnNewMessageToSend. The one-argument form marks both level and media
 * NotApplicable.
 */
using System;

namespace Tools.Events
{
    public class TEventsMessageArgs : EventArgs
    {
        public string Message
        {
            get;
            set;
        }

        public TEventsMessage.MessageLevels Level
        {
            get;
            set;
        }

        public TEventsMessage.MessageMedia Media
        {
            get;
            set;
        }

    }

    public class TEventsMessage
    {
        public enum MessageLevels
        {
            NotApplicable = 0, // Ignore levels in displays
            Header1 = 1,
            Header2 = 2,
            Info1 = 3,
            Info2 = 4,
            Info3 = 5,
            Warning = 6,
            Error = 7
        }

        /// <summary>
        /// Media are bit flags, so they combine: Screen | Log is 0x03 and asks for both outputs.
        /// </summary>
        [Flags]
        public enum MessageMedia
        {
            NotApplicable = 0x00, // Ignore output media onto display
            Screen = 0x01,
            Log = 0x02,
            Popup = 0x04
        }

        public event EventHandler<TEventsMessageArgs> TEventsMessageToBroadcast;

        public void Send(string message, MessageLevels messageLevel, MessageMedia messageMedia)
        {
            TEventsMessageArgs eventArgs = new TEventsMessageArgs
            {
                Message = message,
                Level = messageLevel,
                Media = messageMedia
            };
            OnNewMessageToSend(eventArgs);
        }

        public void Send(string message)
        {
            TEventsMessageArgs eventArgs = new TEventsMessageArgs
            {
                Message = message,
                Level = MessageLevels.NotApplicable,
                Media = MessageMedia.NotApplicable
            };
            OnNewMessageToSend(eventArgs);
        }

        /// <summary>
        /// Virtual so a subclass can intercept each message; with no subscriber the
        /// null-conditional call does nothing.
        /// </summary>
        protected virtual void OnNewMessageToSend(TEventsMessageArgs e)
        {
            TEventsMessageToBroadcast?.Invoke(this, e);
        }
    }
}

/*
 * Announces a modified or unmodified state through the TEventModify event, raised by SetModify
 * with IsModify true and by ClearModify with false. No state is kept, so every call fires, even
 * when the state has not changed.
 */
using System;

namespace Tools.Events
{
    public class TEventsModifyArgs : EventArgs
    {
        public bool IsModify { get; set; }
    }

    public class TEventsModify
    {
        public event EventHandler<TEventsModifyArgs> TEventModify;

        public void SetModify()
        {
            TEventsModifyArgs eventArgs = new TEventsModifyArgs
            {
                IsModify = true
            };
            OnChange(eventArgs);
        }

        public void ClearModify()
        {
            TEventsModifyArgs eventArgs = new TEventsModifyArgs
            {
                IsModify = false
            };
            OnChange(eventArgs);
        }

        protected virtual void OnChange(TEventsModifyArgs e)
        {
            TEventModify?.Invoke(this, e);
        }
    }
}

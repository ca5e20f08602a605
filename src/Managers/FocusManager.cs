/*
 * Turns Unity's application focus and pause callbacks into one static onFocusChanged event. Both
 * callbacks compare the cached focusStatus with Application.isFocused and do nothing when the two
 * match. As a result, a single focus change reported by both callbacks raises the event only once.
 * RuntimeQuit raises a false event when the app still counts as focused.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DataBase;
using UnityEngine;
using Object = UnityEngine.Object;
using UniArmy;


namespace Managers
{
    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    public class FocusManager : Manager
    {
        public static event Action<bool> onFocusChanged;
        private static bool focusStatus = true;

        public override void Init()
        {
            base.Init();

            OnInitComplete();
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            if (focusStatus == Application.isFocused)
                return;

            focusStatus = Application.isFocused;
            if (onFocusChanged != null)
            {
                // The value passed on comes from the callback argument, while the duplicate check
                // uses Application.isFocused.
                if (hasFocus)
                    onFocusChanged(true);
                else
                    onFocusChanged(false);
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (focusStatus == Application.isFocused)
                return;

            focusStatus = Application.isFocused;
            if (onFocusChanged != null)
            {
                if (pauseStatus)
                    onFocusChanged(false);
                else
                    onFocusChanged(true);
            }
        }

        public static void RuntimeQuit()
        {
            // focusStatus is not updated here, so a later loss of focus can still raise its own
            // event.
            if (!focusStatus)
                return;

            if (onFocusChanged != null)
                onFocusChanged(false);
        }
    }
}

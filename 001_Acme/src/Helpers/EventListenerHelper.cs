/*
 * Wraps NGUI event hookups so callers pass plain Actions instead of NGUI delegate signatures.
 * Button handlers are assigned, so each ListenClick or ListenPress replaces the earlier handler of
 * that kind on the object. Slider and input handlers are appended to onChange lists and removed
 * all at once.
 */
using UnityEngine;

namespace Acme.Helpers
{
    public static class EventListenerHelper
    {
        #region UiButton
        public static void ListenClick(this GameObject gameObject, System.Action callback)
        {
            UIEventListener.Get(gameObject).onClick = delegate(GameObject x) { callback(); };
        }

        public static void ListenClick<T>(this GameObject gameObject, System.Action<T> callback, T value)
        {
            // value is captured when the handler is set, so every later click passes that same
            // value.
            UIEventListener.Get(gameObject).onClick = delegate (GameObject x) { callback(value); };
        }


        public static void ListenPress(this GameObject gameObject, System.Action<bool> callback)
        {
            // The callback gets true on press and false on release.
            UIEventListener.Get(gameObject).onPress = delegate(GameObject x, bool y) { callback(y); };
        }

        public static void UnlistenClick(this GameObject gameObject)
        {
            UIEventListener.Get(gameObject).onClick = null;
        }

        public static void UnlistenPress(this GameObject gameObject)
        {
            UIEventListener.Get(gameObject).onPress = null;
        }
        #endregion

        #region UISlider
        public static void ListenChange(this UISlider slider, System.Action<float> callback)
        {
            // The slider's value is read when the change fires, not when the handler is added.
            slider.onChange.Add(new EventDelegate(() => callback(slider.value)));
        }

        public static void UnlistenChange(this UISlider slider)
        {
            // Clears every onChange delegate, including ones added elsewhere.
            slider.onChange.Clear();
        }
        #endregion

        #region UIInput
        public static void ListenChange(this UIInput input, System.Action<string> callback)
        {
            input.onChange.Add(new EventDelegate(() => callback(input.value)));

        }

        public static void UnlistenChange(this UIInput input)
        {
            input.onChange.Clear();
        }
        #endregion
    }
}

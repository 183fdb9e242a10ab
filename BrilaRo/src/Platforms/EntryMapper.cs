using Microsoft.Maui.Handlers;
#if ANDROID
using Android.Widget;
using Android.Views;
using AndroidX.AppCompat.Widget;
#endif
using BrilaRo.Controls;

namespace BrilaRo.Platforms
{
    public static class EntryMapper
    {
        /// <summary>
        /// Called from the element mapper for every BorderedEntry; only entry handlers are mapped.
        /// </summary>
        public static void Map(IElementHandler handler, IElement view)
        {
            if (handler is IEntryHandler entryHandler && view is IEntry entry)
            {
                MapDisabledKeyboard(entryHandler, entry);
            }
        }

        /// <summary>
        /// This affects only DisabledKeyboardEntry. The soft keyboard is turned off once an editor
        /// action fires on the native view.
        /// </summary>
        public static void MapDisabledKeyboard(IEntryHandler handler, IEntry view)
        {
#if ANDROID
            if (view is DisabledKeyboardEntry)
            {
                handler.PlatformView.EditorAction += (s, e) => handler.PlatformView.ShowSoftInputOnFocus = false;
            }
#endif
        }
    }
}

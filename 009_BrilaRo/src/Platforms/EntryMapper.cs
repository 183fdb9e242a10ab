using Microsoft.Maui.Handlers;
using Android.Widget;
using BrilaRo.Controls;
using Android.Views;
using AndroidX.AppCompat.Widget;

namespace BrilaRo.Platforms
{
    public static class EntryMapper
    {
        /// <summary>
        /// This affects only DisabledKeyboardEntry. The soft keyboard is turned off once an editor
        /// action fires on the native view.
        /// </summary>
        public static void MapDisabledKeyboard(IEntryHandler handler, IEntry view)
        {
            if (view is DisabledKeyboardEntry)
            {
                handler.PlatformView.EditorAction += (s, e) => handler.PlatformView.ShowSoftInputOnFocus = false;
            }
        }
    }
}

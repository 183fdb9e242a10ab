using BrilaRo.Services.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
#if ANDROID
using Android.Content.PM;
#endif

namespace BrilaRo.Platforms
{
    public class OrientationService : IOrientationService
    {
        /// <summary>
        /// Only Landscape and Portrait are applied. Any other value leaves the activity's requested
        /// orientation unchanged.
        /// </summary>
        public void SetOrientation(DisplayOrientation orientation)
        {
            // Without a platform activity (plain net10.0) there is no orientation to request.
#if ANDROID
            if (orientation == DisplayOrientation.Landscape)
            {
                Platform.CurrentActivity.RequestedOrientation = ScreenOrientation.Landscape;
            }
            else if (orientation == DisplayOrientation.Portrait)
            {
                Platform.CurrentActivity.RequestedOrientation = ScreenOrientation.Portrait;
            }
#endif
        }
    }
}

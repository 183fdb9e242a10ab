using BrilaRo.Services.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Android.Content.PM;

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
            if (orientation == DisplayOrientation.Landscape)
            {
                Platform.CurrentActivity.RequestedOrientation = ScreenOrientation.Landscape;
            }
            else if (orientation == DisplayOrientation.Portrait)
            {
                Platform.CurrentActivity.RequestedOrientation = ScreenOrientation.Portrait;
            }
        }
    }
}

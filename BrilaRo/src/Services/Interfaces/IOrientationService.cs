/*
 * Declares one operation that sets the device's display orientation.
 */
using Microsoft.Maui.Devices;

namespace BrilaRo.Services.Interfaces;

public interface IOrientationService
{
    void SetOrientation(DisplayOrientation orientation);
}

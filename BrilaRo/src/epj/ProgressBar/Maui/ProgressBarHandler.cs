using Microsoft.Maui.Handlers;
using SkiaSharp.Views.Maui.Handlers;

namespace epj.ProgressBar.Maui
{
    /// <summary>
    /// Handler type that inherits all its behaviour from SkiaSharp's SKCanvasViewHandler.
    /// </summary>
    public class ProgressBarHandler : SKCanvasViewHandler
    {
    }
}

using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration;

public partial class SchedulerControlPage : PageBase
{
    /// <summary>
    /// Creates the page with its view model
    /// </summary>
    public SchedulerControlPage(SchedulerControlPageModel vm)
        : base(vm)
    {
        InitializeComponent();
    }

    /// <summary>
    /// Builds the button shown for each scheduler tile
    /// </summary>
    private DataTemplate CreateTileTemplate()
    {
        // Runs once per tile, giving each its own button.
        return new DataTemplate(() =>
        {
            var button = new Button();
            button.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("UseCustomBackColor",
                    converter: (IValueConverter)FindResource("TextHighlightConverter"),
                    converterParameter: "#006178,#00AEEF"));
            // A tile's context is its schedule item, so the command comes from the context of the
            // element named "parent".
            button.SetBinding(Button.CommandProperty,
                new Binding("BindingContext.ClickTileCommand", source: FindByName("parent")));
            // Passes the tapped item itself.
            button.SetBinding(Button.CommandParameterProperty, new Binding("."));
            button.Style = (Style)FindResource("btnHr");
            return button;
        });
    }

    private object FindResource(string key)
    {
        // Page resources override application ones; a key found in neither yields null.
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}

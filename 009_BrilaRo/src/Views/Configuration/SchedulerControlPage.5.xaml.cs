using Prism;
using Prism.Ioc;
using BrilaRo.Common;
using BrilaRo.ViewModels.Configuration;
using Garlelio.Repositories.Interfaces;
using Prism.Navigation;
using BrilaRo.Resources;
using Garlelio.Data.Models;
using Microsoft.Maui.Controls;


namespace BrilaRo.Views.Configuration;

public partial class SchedulerControlPage : PageBase
{
    private DataTemplate CreateTileTemplate()
    {
        return new DataTemplate(() =>
        {
            var button = new Button();
            button.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding(nameof(ControlSchedulerTileModel.UseCustomBackColor),
                    converter: (IValueConverter)FindStaticResource("TextHighlightConverter"),
                    converterParameter: "#006178,#00AEEF"));
            // The command is read from parent's binding context rather than the tile, so every
            // button runs the page-level ClickTileCommand.
            button.SetBinding(Button.CommandProperty, new Binding("BindingContext.ClickTileCommand", source: parent));
            // "." passes the tile itself as the command parameter.
            button.SetBinding(Button.CommandParameterProperty, new Binding("."));
            button.Style = (Style)FindStaticResource("btnHr");
            return button;
        });
    }

    /// <summary>
    /// Page resources are searched before application resources, so a page key shadows an
    /// application key; returns null when neither has it.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}

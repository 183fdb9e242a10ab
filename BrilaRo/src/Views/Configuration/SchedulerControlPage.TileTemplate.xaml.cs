/*
 * Builds the scheduler tile template: each item becomes a Button whose color, text and click
 * command are bound to a ControlSchedulerTileModel, with converter and style looked up by key
 * through FindResource.
 */
using Garlelio.Data.Models;
using BrilaRo.ViewModels.Configuration;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration;

public partial class SchedulerControlPage : PageBase
{
    /// <summary>
    /// The factory runs once per item, so every tile gets its own Button.
    /// </summary>
    private DataTemplate CreateTileTemplate() => new DataTemplate(CreateTileButton);

    private object CreateTileButton()
    {
        var button = new Button();

        button.SetBinding(
            VisualElement.BackgroundColorProperty,
            new Binding(
                nameof(ControlSchedulerTileModel.UseCustomBackColor),
                converter: FindResource("TextHighlightConverter") as IValueConverter,
                converterParameter: "#006178,#00AEEF"));

        // The button's context is the tile itself, so the command is read from the element named
        // parent instead.
        button.SetBinding(
            Button.CommandProperty,
            new Binding("BindingContext.ClickTileCommand", source: this.FindByName("parent")));

        // Passes the whole tile model to the command.
        button.SetBinding(Button.CommandParameterProperty, new Binding("."));

        button.Style = FindResource("btnHr") as Style;
        // The tile's name and state as text ("H07:True").
        button.SetBinding(Button.TextProperty, new MultiBinding
        {
            StringFormat = "{0}:{1}",
            Bindings = { new Binding(nameof(ControlSchedulerTileModel.TileName)), new Binding(nameof(ControlSchedulerTileModel.UseCustomBackColor)) }
        });

        return button;
    }

    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        // Page resources win, then application resources; otherwise null, which leaves the
        // converter or style unset.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}

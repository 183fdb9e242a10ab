/*
 * Shows Value in a label over an underline and listens for taps on the whole view. Outside edit
 * mode it acts as a plain label. In edit mode the underline appears and a tap runs Command.
 */
using System.Windows.Input;

namespace BrilaRo.Controls;

/// <summary>
/// A value shown as a label; in edit mode it is underlined and a tap runs Command with CommandParameter
/// (e.g. the number pad for that setting).
/// </summary>
public class EditableLabelPicker : ContentView
{
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(string), typeof(EditableLabelPicker), string.Empty);

    public static readonly BindableProperty EditModeProperty =
        BindableProperty.Create(nameof(EditMode), typeof(bool), typeof(EditableLabelPicker), false);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EditableLabelPicker));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EditableLabelPicker));

    public EditableLabelPicker()
    {
        var label = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Colors.White };
        label.SetBinding(Label.TextProperty, new Binding(nameof(Value), source: this));
        var underline = new BoxView { HeightRequest = 2, Color = Colors.LightGray };
        // The underline's visibility follows EditMode directly, marking the value as tappable only
        // while editing.
        underline.SetBinding(IsVisibleProperty, new Binding(nameof(EditMode), source: this));
        Content = new VerticalStackLayout { Children = { label, underline } };

        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) =>
        {
            // Taps are ignored outside edit mode, with no Command, or when CanExecute refuses
            // CommandParameter.
            if (EditMode && Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        };
        // Added to the view itself, so a tap on the label or the underline both count.
        GestureRecognizers.Add(tap);
    }

    public string Value
    {
        get => (string)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public bool EditMode
    {
        get => (bool)GetValue(EditModeProperty);
        set => SetValue(EditModeProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }
}

/*
 * Lays out a three-column grid: a stretching title, the value label and a check box. The value
 * label's text is not bound. It is written by the propertyChanged callbacks of LabelContent and
 * LabelDateTime, so whichever of the two changed last is shown. Only the value label carries the
 * tap gesture.
 */
using System.Windows.Input;

namespace BrilaRo.Controls;

/// <summary>
/// A setting row: the Title, its value (LabelContent, or LabelDateTime for times) and a check box for
/// its on/off state (Selection, two-way). A tap on the value runs the Picker command with
/// PickerParameter (the number pad or option list for that setting).
/// </summary>
public class LabelPickerView : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(LabelPickerView), string.Empty);

    /// <summary>
    /// The callback runs only on a change, so the null default leaves the label empty until content
    /// is set. Null content also shows nothing.
    /// </summary>
    public static readonly BindableProperty LabelContentProperty =
        BindableProperty.Create(nameof(LabelContent), typeof(object), typeof(LabelPickerView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((LabelPickerView)b)._value.Text = n?.ToString());

    /// <summary>
    /// "g" is the current culture's short date plus short time pattern. The default DateTime value
    /// never triggers this callback, so a date equal to the default is not shown.
    /// </summary>
    public static readonly BindableProperty LabelDateTimeProperty =
        BindableProperty.Create(nameof(LabelDateTime), typeof(DateTime), typeof(LabelPickerView), default(DateTime), BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((LabelPickerView)b)._value.Text = ((DateTime)n).ToString("g"));

    public static readonly BindableProperty SelectionProperty =
        BindableProperty.Create(nameof(Selection), typeof(bool), typeof(LabelPickerView), false, BindingMode.TwoWay);

    public static readonly BindableProperty PickerProperty =
        BindableProperty.Create(nameof(Picker), typeof(ICommand), typeof(LabelPickerView));

    public static readonly BindableProperty PickerParameterProperty =
        BindableProperty.Create(nameof(PickerParameter), typeof(object), typeof(LabelPickerView));

    /// <summary>
    /// Written by both callbacks. They can only run after construction, since neither default fires
    /// a change.
    /// </summary>
    private readonly Label _value;

    public LabelPickerView()
    {
        var title = new Label { TextColor = Colors.White, VerticalOptions = LayoutOptions.Center };
        title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
        _value = new Label { TextColor = Colors.White, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
        var check = new CheckBox { VerticalOptions = LayoutOptions.Center };
        // Two-way, so ticking the box updates Selection and, through the page binding, its source.
        check.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(Selection), BindingMode.TwoWay, source: this));

        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) =>
        {
            // Skipped when no command is bound or CanExecute refuses PickerParameter.
            if (Picker != null && Picker.CanExecute(PickerParameter))
                Picker.Execute(PickerParameter);
        };
        // Attached to the value label only, so taps on the title or the check box do not open the
        // picker.
        _value.GestureRecognizers.Add(tap);

        // The star column takes the spare width, pushing the value and the check box to the right
        // edge.
        var row = new Grid { ColumnSpacing = 4, ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) } };
        row.Add(title, 0);
        row.Add(_value, 1);
        row.Add(check, 2);
        Content = row;
    }

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public object LabelContent { get => GetValue(LabelContentProperty); set => SetValue(LabelContentProperty, value); }
    public DateTime LabelDateTime { get => (DateTime)GetValue(LabelDateTimeProperty); set => SetValue(LabelDateTimeProperty, value); }
    public bool Selection { get => (bool)GetValue(SelectionProperty); set => SetValue(SelectionProperty, value); }
    public ICommand Picker { get => (ICommand)GetValue(PickerProperty); set => SetValue(PickerProperty, value); }
    public object PickerParameter { get => GetValue(PickerParameterProperty); set => SetValue(PickerParameterProperty, value); }
}

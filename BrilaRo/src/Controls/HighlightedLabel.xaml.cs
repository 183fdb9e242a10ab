/*
 * A label with a bindable boolean Highlight flag, false by default and bound two-way unless a
 * binding asks otherwise.
 */
namespace BrilaRo.Controls;

public partial class HighlightedLabel : Label
{
    public static readonly BindableProperty HighlightProperty =
        BindableProperty.Create(nameof(Highlight), typeof(bool), typeof(HighlightedLabel), false, BindingMode.TwoWay);


    public HighlightedLabel()
    {
        InitializeComponent(); 
    }


    public bool Highlight
    { 
        get => (bool)GetValue(HighlightProperty);
        set => SetValue(HighlightProperty, value);
    }

    

}

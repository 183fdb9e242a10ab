/*
 * Draws a horizontal bar as a Grid whose first two columns split the width by where Value sits
 * between MinValue and MaxValue. Setting any of those three properties runs UpdateUI through
 * OnDataChanged, which resizes the columns, while BarColor only repaints the ValueBarBorder
 * element. The three range values can be set in any order, since the layout stays unchanged until
 * they form a valid range.
 */
namespace BrilaRo.Controls;

public partial class HorizontalBar : Grid
{
    public static readonly BindableProperty MinValueProperty =
    BindableProperty.Create(nameof(MinValue), typeof(decimal?), typeof(HorizontalBar), propertyChanged: OnDataChanged);

    public static readonly BindableProperty MaxValueProperty =
    BindableProperty.Create(nameof(MaxValue), typeof(decimal?), typeof(HorizontalBar), propertyChanged: OnDataChanged);

    public static readonly BindableProperty ValueProperty =
    BindableProperty.Create(nameof(Value), typeof(decimal?), typeof(HorizontalBar), propertyChanged: OnDataChanged);

    public static readonly BindableProperty BarColorProperty =
    BindableProperty.Create(nameof(BarColor), typeof(Color), typeof(HorizontalBar), defaultValue: Colors.Transparent, propertyChanged: OnBarColorChanged);
    
    private static void OnDataChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is HorizontalBar bar)
        {
            bar.UpdateUI();
        }
    }

    private static void OnBarColorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is HorizontalBar bar && newValue is Color color)
        {
            bar.ValueBarBorder.BackgroundColor = color;
        }
    }

    public decimal? MinValue
    {
        get => (decimal?)GetValue(MinValueProperty);
        set => SetValue(MinValueProperty, value);
    }
        
    public decimal? MaxValue
    {
        get => (decimal?)GetValue(MaxValueProperty);
        set => SetValue(MaxValueProperty, value);
    }

    public decimal? Value
    {
        get => (decimal?)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public Color BarColor
    {
        get => (Color)GetValue(BarColorProperty);
        set => SetValue(BarColorProperty, value);
    }


    public HorizontalBar()
    {
        InitializeComponent();
    }

    private void UpdateUI()
    {
        
        //if the proper values are set then update the ui
        if (MaxValue > MinValue && Value >= MinValue && Value <= MaxValue)
        {
            double valuePercentage = GetValuePercentage();

            // Star widths share the space by ratio: min 2, max 6 and value 5 give 0.75 here and
            // 0.25 for the second column. Both column entries must already exist in the grid.
            ColumnDefinitions[0] = new ColumnDefinition() { Width = new GridLength(valuePercentage, GridUnitType.Star) };
            ColumnDefinitions[1] = new ColumnDefinition() { Width = new GridLength(1-valuePercentage, GridUnitType.Star) };
        }
    }

    /// <summary>
    /// this gets the value percentage of the total range so 
    /// if min is 0 and max is 10 and the value is 5 then 50% = 0.5
    /// </summary>
    private double GetValuePercentage()
    {
        decimal totalRange = MaxValue.Value - MinValue.Value;

        return (double)Math.Abs(((Value.Value - MinValue.Value) / totalRange));
    }

    
}

/*
 * Draws a dot from two nested circles: Radius sets their size, and IsOn picks the inner circle's
 * fill. Each bindable property with a change callback routes to one instance method: Radius to
 * SetSize and IsOn to SetColor. The constructor runs both once so the defaults show before any
 * binding fires. InnerColor has no callback, so a new InnerColor appears only at the next IsOn
 * change or on construction.
 */
using System;

namespace BrilaRo.Controls;

public partial class DotIndicator : Grid
{
    public static readonly BindableProperty RadiusProperty = BindableProperty.Create(
        nameof(Radius), typeof(double), typeof(DotIndicator), 10d, propertyChanged: OnRadiusChanged);

    public static readonly BindableProperty OuterColorProperty = BindableProperty.Create(
        nameof(OuterColor), typeof(Color), typeof(DotIndicator), Color.FromArgb("#213263"));

    public static readonly BindableProperty InnerColorProperty = BindableProperty.Create(
        nameof(InnerColor), typeof(Color), typeof(DotIndicator), Color.FromArgb("#213263"));


    public static readonly BindableProperty IsOnProperty = BindableProperty.Create(
        nameof(IsOn), typeof(bool), typeof(DotIndicator), default(bool), propertyChanged: OnIsOnChanged);


    private static void OnIsOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DotIndicator indicator)
        {
            indicator.SetColor();
        }
    }

    private static void OnRadiusChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DotIndicator indicator)
        {
            indicator.SetSize();
        }
    }

    public double Radius
    {
        get => Convert.ToDouble(GetValue(RadiusProperty));
        set => SetValue(RadiusProperty, value);
    }

    public Color OuterColor
    {
        get => (Color)GetValue(OuterColorProperty);
        set => SetValue(OuterColorProperty, value);
    }

    public Color InnerColor
    {
        get => (Color)GetValue(InnerColorProperty);
        set => SetValue(InnerColorProperty, value);
    }

    public bool IsOn
    {
        get => (bool)GetValue(IsOnProperty);
        set => SetValue(IsOnProperty, value);
    }
    private void SetSize()
    {
        var outerRadius = Radius;
        OuterCircle.HeightRequest = outerRadius;
        OuterCircle.WidthRequest = outerRadius;
        OuterCircle.CornerRadius = outerRadius;

        // The inner circle is 60% of the outer one: with the default Radius of 10 it gets 6 for
        // width, height and corner radius.
        var innerRadius = Radius * 0.6;
        InnerCircle.HeightRequest = innerRadius;
        InnerCircle.WidthRequest = innerRadius;
        InnerCircle.CornerRadius = innerRadius;

    }
    private void SetColor()
    {
        // When off, the fill is a fixed color whatever InnerColor holds.
        InnerCircle.Color = IsOn ? InnerColor : Color.FromArgb("#0A1747");
    }

    public DotIndicator()
    {
        // This must run first, because SetSize and SetColor touch OuterCircle and InnerCircle,
        // which exist only after it.
        InitializeComponent();
        SetSize();
        SetColor();
    }
}

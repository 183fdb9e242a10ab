// Stand-in for epj.ProgressBar.Maui's ProgressBar view (the vendored part lacked it): the bar's colours and range; ProgressBarHandler is its handler.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace epj.ProgressBar.Maui
{
    /// <summary>
    /// A bar filled with ProgressColor (fading into GradientColor when UseGradient is set); with UseRange the
    /// filled band runs from LowerRangeValue to UpperRangeValue, as fractions of the width.
    /// </summary>
    public class ProgressBar : View
    {
        public static readonly BindableProperty ProgressColorProperty =
            BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(ProgressBar), Colors.Blue);

        public static readonly BindableProperty GradientColorProperty =
            BindableProperty.Create(nameof(GradientColor), typeof(Color), typeof(ProgressBar), Colors.Blue);

        public static readonly BindableProperty UseGradientProperty =
            BindableProperty.Create(nameof(UseGradient), typeof(bool), typeof(ProgressBar), false);

        public static readonly BindableProperty UseRangeProperty =
            BindableProperty.Create(nameof(UseRange), typeof(bool), typeof(ProgressBar), false);

        public static readonly BindableProperty LowerRangeValueProperty =
            BindableProperty.Create(nameof(LowerRangeValue), typeof(float), typeof(ProgressBar), 0f);

        public static readonly BindableProperty UpperRangeValueProperty =
            BindableProperty.Create(nameof(UpperRangeValue), typeof(float), typeof(ProgressBar), 1f);

        public Color ProgressColor
        {
            get => (Color)GetValue(ProgressColorProperty);
            set => SetValue(ProgressColorProperty, value);
        }

        public Color GradientColor
        {
            get => (Color)GetValue(GradientColorProperty);
            set => SetValue(GradientColorProperty, value);
        }

        public bool UseGradient
        {
            get => (bool)GetValue(UseGradientProperty);
            set => SetValue(UseGradientProperty, value);
        }

        public bool UseRange
        {
            get => (bool)GetValue(UseRangeProperty);
            set => SetValue(UseRangeProperty, value);
        }

        public float LowerRangeValue
        {
            get => (float)GetValue(LowerRangeValueProperty);
            set => SetValue(LowerRangeValueProperty, value);
        }

        public float UpperRangeValue
        {
            get => (float)GetValue(UpperRangeValueProperty);
            set => SetValue(UpperRangeValueProperty, value);
        }
    }
}

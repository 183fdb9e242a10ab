/*
 * A MAUI vertical layout that builds its children from its XAML part and exposes a bindable
 * FieldControl value that pages can set or bind.
 */
using Microsoft.Maui.Controls;
using Garlelio.Data.Models;


namespace BrilaRo.Controls
{
    public partial class NumInput : VerticalStackLayout
    {
        /// <summary>
        /// No default value is given, so FieldControl reads null until it is set or bound.
        /// </summary>
        public static readonly BindableProperty FieldControlProperty =
            BindableProperty.Create(nameof(FieldControl), typeof(FieldControl), typeof(NumInput));

        public FieldControl FieldControl
        {
            get => (FieldControl)GetValue(FieldControlProperty);
            set => SetValue(FieldControlProperty, value);
        }

        public NumInput()
        {
            InitializeComponent();
        }
    }
}

// Stand-in for CommunityToolkit.Maui: Expander (Views) and ExpandedChangedEventArgs (Core).
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Core
{
    public class ExpandedChangedEventArgs : EventArgs
    {
        public ExpandedChangedEventArgs(bool isExpanded) => IsExpanded = isExpanded;

        public bool IsExpanded { get; }
    }
}

namespace CommunityToolkit.Maui.Views
{
    /// <summary>A view whose content shows only while expanded; raises ExpandedChanged when that changes.</summary>
    public class Expander : ContentView
    {
        /// <summary>
        /// Unlike the toolkit's Expander, this stub has no Header, Direction or Command.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
                propertyChanged: (b, _, n) => ((Expander)b).OnIsExpandedChanged((bool)n));

        public event EventHandler<ExpandedChangedEventArgs> ExpandedChanged;

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(Content) && Content != null) Content.IsVisible = IsExpanded;
        }

        void OnIsExpandedChanged(bool isExpanded)
        {
            if (Content != null) Content.IsVisible = isExpanded;
            ExpandedChanged?.Invoke(this, new ExpandedChangedEventArgs(isExpanded));
        }
    }
}

/*
 * A Grid-based menu that hides itself on tap and, when an expander opens or closes, spins the
 * first Path inside it to 180 or 0 degrees.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;

namespace BrilaRo.Base;

public partial class MenuView : Grid
{
    public MenuView()
    {
        InitializeComponent();
      
    }

    private void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        IsVisible = false;
    }

    private async void MenuItemControl_OnExpandedChanged(object sender, ExpandedChangedEventArgs e)
    {
        if (sender is Expander expander)
        {
            // First throws if the expander has no Path descendant; only the first Path in its
            // visual tree is rotated.
            if(expander.GetVisualTreeDescendants().First(x => x is Microsoft.Maui.Controls.Shapes.Path) is Microsoft.Maui.Controls.Shapes.Path path)
            {
                var rotation = e.IsExpanded ? 180 : 0;
                await path.RotateTo(rotation, 125);
            }
          
        }
    }
}

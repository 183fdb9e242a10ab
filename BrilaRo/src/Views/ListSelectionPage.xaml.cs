/*
 * Code-behind for a page whose constructor only builds its markup-defined layout.
 */
namespace BrilaRo.Views;

/// <summary>
/// หน้าจอรายการเลือก
/// </summary>
public partial class ListSelectionPage
{
	/// <summary>
	/// Controls declared in the markup exist only after this call runs.
	/// </summary>
	public ListSelectionPage() => InitializeComponent();
}

namespace BrilaRo.Views;
/// <summary>
/// หน้าระบบแสดงเครื่องมือ
/// </summary>
public partial class ToolsPage
{
	/// <summary>
	/// Loads the XAML, whose compiled bindings expect a ToolsPageViewModel binding context.
	/// </summary>
	public ToolsPage() => InitializeComponent();
}

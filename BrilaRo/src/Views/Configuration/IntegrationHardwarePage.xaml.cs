/*
 * Code-behind page deriving from PageBase; its constructor only builds the XAML-declared
 * components.
 */
using Garlelio.Managers;
using DynamicData;

namespace BrilaRo.Views.Configuration;

public partial class IntegrationHardwarePage : PageBase
{
	public IntegrationHardwarePage()
	{
		InitializeComponent();
	}
}

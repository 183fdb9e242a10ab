namespace BrilaRo.Views.Configuration;

public partial class DischargeControlPage : PageBase
{
}

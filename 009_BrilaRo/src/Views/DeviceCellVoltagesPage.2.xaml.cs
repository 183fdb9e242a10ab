namespace BrilaRo.Views;

public partial class DeviceCellVoltagesPage : PageBase
{
}

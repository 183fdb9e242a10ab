namespace BrilaRo.Views.Configuration;

public partial class SystemHardwarePage : PageBase
{
}

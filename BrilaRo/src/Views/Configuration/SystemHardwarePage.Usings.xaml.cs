using BrilaRo.ViewModels.Configuration;
namespace BrilaRo.Views.Configuration;

public partial class SystemHardwarePage
{
}

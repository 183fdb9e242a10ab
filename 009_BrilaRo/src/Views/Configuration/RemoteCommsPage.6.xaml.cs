using BrilaRo.Localization;

namespace BrilaRo.Views.Configuration;

public partial class RemoteCommsPage : PageBase
{

}

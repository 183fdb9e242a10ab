
namespace BrilaRo.Views.Configuration;

public partial class RemoteCommsPage : PageBase
{

}

using BrilaRo.ViewModels;
using Prism.Navigation;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Data.Models;
using BrilaRo.Models;
using BrilaRo.Base;

namespace BrilaRo.Views;

public partial class DeviceCellTemperaturesPage : PageBase
{
}

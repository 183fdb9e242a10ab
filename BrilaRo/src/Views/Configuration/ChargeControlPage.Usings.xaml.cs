using Garlelio.Data.Models;
using Garlelio.Repositories.Interfaces;
using BrilaRo.ViewModels.Configuration;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace BrilaRo.Views.Configuration
{
  public partial class ChargeControlPage : PageBase
  {
  }
}

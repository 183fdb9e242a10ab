/*
 * Constructs the page by loading its XAML layout and then calling AddRows.
 */
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;
using Garlelio.Common.Enums;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;

namespace BrilaRo.Views.Configuration
{
    public partial class DischargeControlPage : PageBase
    {
        public DischargeControlPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the XAML elements already exist when it is
            // called.
            AddRows();
        }
    }
}

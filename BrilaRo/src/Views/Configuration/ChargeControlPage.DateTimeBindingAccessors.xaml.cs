/*
 * Static accessor pairs read and write two DateTime values on a ChargeControlPageViewModel: the
 * view model's DeviceTime, and CollectRxTime on its ControlCharge.Status. The readers return a
 * value plus a success flag, and the writers do nothing when the target object is absent.
 */
using System;
using BrilaRo.ViewModels.Configuration;
using Prism.Navigation;

namespace BrilaRo.Views.Configuration
{
    public partial class ChargeControlPage : PageBase
    {
        private static (DateTime Value, bool Result) ShouldDisplayDateTime(ChargeControlPageViewModel viewModel)
        {
            if (viewModel is not null)
            {
                return (viewModel.DeviceTime, true);
            }

            // default yields (DateTime.MinValue, false), so a caller can tell a missing view model
            // from a real time.
            return default;
        }

        private static void SetDateTime(ChargeControlPageViewModel viewModel, DateTime value)
        {
            if (viewModel is not null)
            {
                viewModel.DeviceTime = value;
            }
        }

        private static object GetViewModel(ChargeControlPageViewModel viewModel) => viewModel;

        private static (DateTime Value, bool Result) ShouldCollectDateTime(ChargeControlPageViewModel viewModel)
        {
            // The null-conditional chain makes status null if the view model, ControlCharge or
            // Status is null, and all three cases fall through to the false result.
            var status = viewModel?.ControlCharge?.Status;
            if (status is not null)
            {
                return (status.CollectRxTime, true);
            }

            return default;
        }

        private static void SetCollectTimeDateTime(ChargeControlPageViewModel viewModel, DateTime value)
        {
            // The same chain guards the write, so the value is silently dropped when the status
            // object is absent.
            if (viewModel?.ControlCharge?.Status is not null)
            {
                viewModel.ControlCharge.Status.CollectRxTime = value;
            }
        }

        private static object GetControlledChargeStatusViewModel(ChargeControlPageViewModel viewModel) => viewModel;
        private static object GetControlChargeModel(ChargeControlPageViewModel viewModel) => viewModel.ControlCharge;
        private static object GetControlChargeStatusModel(ChargeControlPageViewModel viewModel) => viewModel.ControlCharge.Status;
    }
}

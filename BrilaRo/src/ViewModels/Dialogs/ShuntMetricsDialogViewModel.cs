/*
 * Shows shunt capacity and state-of-charge figures from the app data cache and lets the user set
 * the SoC percentage and cycle count on the device. When opened with an "IsEdit" parameter it
 * refreshes once and starts a timer whose ticks refresh again on the main thread; closing stops
 * the timer and detaches the handler. A value typed on the numpad or chosen with the full/empty
 * command is shown at once, sent through the command transmitter and stamped in TimeSent, which
 * holds back cache refreshes of those fields for 30 seconds.
 */
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Managers.Interfaces;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Prism.Services;

namespace BrilaRo.ViewModels.Dialogs;

public partial class ShuntMetricsDialogViewModel : ConfigViewModelBase, IDialogAware
{
    readonly IAppDialogService _appDialogService;
    readonly IDeviceManager _deviceManager;
    readonly IAsyncTxManager _asyncTxManager;
    readonly ITimer _timer;
    [ObservableProperty] private ShuntMetricsModel _shuntMetrics = new();

    public ShuntMetricsDialogViewModel(BaseServices baseServices, MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService,
        IAppDialogService appDialogService, IDeviceManager deviceManager, IAsyncTxManager asyncTxManager, ITimer timer) :
        base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.ShuntMetrics,
            menuNavigationService)
    {
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _timer = timer;
        _timer.SetInterval(1000);
    }

    public DialogCloseEvent RequestClose { get; set; }

    [RelayCommand]
    private void Close()
    {
        RequestClose.Invoke();
    }

    public bool CanCloseDialog()
    {
        return true;
    }

    public void OnDialogClosed()
    {
        _timer.Stop();
        _timer.Tick -= TimerOnTick;
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
        // Without an "IsEdit" flag the dialog fills in no data and no timer runs.
        if (parameters.TryGetValue("IsEdit", out bool edit))
        {
            IsEdit = edit;
            RefreshData();
            _timer.Tick += TimerOnTick;
            _timer.Start();
        }
    }

    private void TimerOnTick(object sender, EventArgs e)
    {
        InvokeOnMainThread(RefreshData);
    }

    private void RefreshData()
    {
        var dataCache = AppContextManager.DataCache;
        ShuntMetrics.AcculmNettValue = dataCache.ShuntMetrics.acculmNett.value.ToString();
        // Milliamp-hour counts are divided by 1000 as decimals and shown with three places, so
        // 105250 becomes "105.250".
        ShuntMetrics.CapacityNominalValue = (dataCache.ShuntSetup.NomCapacity_mAh / 1000m).ToString("F3");
        ShuntMetrics.CapacityNettValue = (dataCache.ShuntStatus.NomCapacityToEmpty / 1000m).ToString("F3");
        ShuntMetrics.RecentNettValue = (dataCache.ShuntStatus.RecentNett_mAh / 1000m).ToString("F3");

        // SoC and cycle count are read back only once 30 seconds have passed since the last send,
        // so the value just sent stays on screen instead of the cached one, and a field flagged as
        // open in the numpad is not overwritten.
        if (DateTime.UtcNow.Subtract(ShuntMetrics.TimeSent).TotalSeconds >= 30)
        {
            if (!ShuntMetrics.NumCycleModifying)
                ShuntMetrics.ShuntSocCyclesValue = dataCache.ShuntMetrics.ShuntSocCycles;
            if (!ShuntMetrics.NumSoCModifying) ShuntMetrics.StatusSoC = dataCache.ShuntStatus.SoC;
        }
    }

    protected override void ShowNumpad(NumPadListType type)
    {
        InvokeOnMainThread(async () =>
        {
            // Only the field being edited is flagged, so RefreshData skips just that one while the
            // numpad is open.
            ShuntMetrics.NumCycleModifying = false;
            ShuntMetrics.NumSoCModifying = false;
            switch (type)
            {
                case NumPadListType.ShuntSoCCapacity:
                    ShuntMetrics.NumSoCModifying = true;
                    break;
                case NumPadListType.ShuntSoCCycles:
                    ShuntMetrics.NumCycleModifying = true;
                    break;
            }

            var parameters = new NumpadParams(type, NumberStyles.AllowDecimalPoint)
            {
                Step = 0.5,
                Value = ShuntMetrics.GetSetupModel(type)
            };
            var result = await _appDialogService.DisplayNumpadAsync(type.GetDescription(), parameters);
            // A dismissed numpad returns null and nothing is sent.
            if (result == null) return;
            var valueString = result.Parameters.GetValue<string>("Value");
            // Throws on text that is not a number as the numpad writes it (invariant culture),
            // before any command is sent.
            _ = double.Parse(valueString, CultureInfo.InvariantCulture);

            ShuntMetrics.NumCycleModifying = false;
            ShuntMetrics.NumSoCModifying = false;
            switch (type)
            {
                case NumPadListType.ShuntSoCCapacity:
                    SetSoCCapacity(valueString);
                    break;
                case NumPadListType.ShuntSoCCycles:
                    SetSoCCycles(valueString);
                    break;
            }
        });
    }

    [RelayCommand]
    private void SetToFullOrEmptySoC(string full)
    {
        // Convert.ToBoolean accepts "true" or "false" in any letter case: true sets SoC to 100,
        // false sets it to 0, and any other text throws.
        SetSoCCapacity(Convert.ToBoolean(full) ? "100" : "0");
    }

    private void SetSoCCapacity(string value)
    {
        // Parsed with the invariant culture, as in ShowNumpad; the displayed SoC updates before
        // the command is sent.
        var v = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        ShuntMetrics.StatusSoC = v;
        AppContextManager.CmdTx.Modify_ToSocCapacity(v);
        ShuntMetrics.TimeSent = DateTime.UtcNow;
    }

    private void SetSoCCycles(string value)
    {
        // Parsed with the current culture as a 16-bit unsigned count, so only whole numbers from 0
        // to 65535 pass; "2.5" clears the double check in ShowNumpad but throws here.
        var v = Convert.ToUInt16(value);
        ShuntMetrics.ShuntSocCyclesValue = v;
        AppContextManager.CmdTx.Modify_SocCycles(v);
        ShuntMetrics.TimeSent = DateTime.UtcNow;
    }
}

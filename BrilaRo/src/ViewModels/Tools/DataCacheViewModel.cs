/*
 * Shows a live view of the app's data cache: system status fields, scheduler state, switch
 * counter, poll token and the list of received message-type payloads. Arriving on the page
 * subscribes to the parser's list-changed event and starts a one-second timer. Both feed
 * UpdatePayloads, which refreshes the DataCache model and merges payloads on the main thread.
 * Leaving the page stops the timer and removes both handlers, pairing with OnNavigatedTo.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BrilaRo.Base;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Models;
using Garlelio.Managers.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Navigation;

namespace BrilaRo.ViewModels.Tools;

public partial class DataCacheViewModel : DeviceViewModelBase
{
    /// <summary>
    /// Bound payload list; Merge finds entries by MsgId and updates the first match in place.
    /// </summary>
    [ObservableProperty] private ObservableCollection<RxMsgTypePayloadItemModel> _rxPayloads = new();
    [ObservableProperty] private DataCacheModel _dataCache = new();
    
    private readonly IDeviceManager _deviceManager;
    private readonly ITimer _timer;
    
    public DataCacheViewModel(BaseServices baseServices, MenuViewViewModel menuViewViewModel, StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService, IDeviceManager deviceManager, ITimer timer) : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.MTT_CACHE_DATA, menuNavigationService)
    {
        _deviceManager = deviceManager;
        _timer = timer;
        // A 1000 ms interval refreshes the view about once a second even when the parser raises no
        // event.
        _timer.SetInterval(1000);
    }

    protected override void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        
        DataParser.RxMsgTypePayloadListChanged += DataParserOnRxMsgTypePayloadListChanged;
        
        _timer.Tick += TimerOnTick;
        _timer.Start();

        // Only a New navigation clears and reloads the list; returning by back navigation keeps
        // the existing models for the next merge.
        if (parameters.GetNavigationMode() == NavigationMode.New)
        {
            InvokeOnMainThread(() =>
            {
                RxPayloads.Clear();
            
                List<RxMsgTypePayloadItemSchema>? rxPayloadSchem = AppContextManager.DataCache.RxMsgTypePayloads;
                if(rxPayloadSchem != null)
                {
                    foreach(var item in rxPayloadSchem)
                    {
                        RxPayloads.Add(new RxMsgTypePayloadItemModel(item));
                    }
                }
            }, true, true);
        }
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);
        
        _timer.Stop();
        _timer.Tick -= TimerOnTick;
        
        DataParser.RxMsgTypePayloadListChanged -= DataParserOnRxMsgTypePayloadListChanged;
    }
    
    private void TimerOnTick(object? sender, EventArgs e)
    {
        UpdatePayloads();
    }

    private void DataParserOnRxMsgTypePayloadListChanged(object? sender, EventArgs e)
    {
        UpdatePayloads();
    }

    private void UpdatePayloads()
    {
        // Timer and parser events both land here, and the bound collection and model are changed
        // inside the main-thread call.
        InvokeOnMainThread(() =>
        {
            //Parse data to model
            DataCache.Map(AppContextManager.DataCache.SystemStatus);
            DataCache.OperatingState = AppContextManager.CmdScheduler.OperatingState.ToString();
            DataCache.SwitchCounter = AppContextManager.CmdScheduler.SwitchCounter.ToString();
            DataCache.PollTxToken = _deviceManager.PollTxToken.ToString();

            Merge();
        }, true, true);
    }

    //Merge Payloads (update existing message and add new messages)
    private void Merge()
    {
        // ToList copies the cache's list first, so the loop walks a snapshot taken at this moment.
        foreach (var item in AppContextManager.DataCache.RxMsgTypePayloads.Select(x => x).ToList())
        {
            // Example: the cache holds MsgID 5 and 7 and RxPayloads holds only 5; item 5 is mapped
            // in place and 7 is appended.
            var payload = RxPayloads.FirstOrDefault(x => x.MsgId == item.MsgID);
            if (payload != null)
            {
                payload.Map(item);
            }
            else
            {
                RxPayloads.Add(new RxMsgTypePayloadItemModel(item));
            }
        }
    }
}

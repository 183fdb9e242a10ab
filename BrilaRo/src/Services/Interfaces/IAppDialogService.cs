/*
 * Declares the app's dialogs: alerts shown through a caller-supplied IPageDialogService that
 * report back through a callback, toasts that default to a short duration, and numpad, picker,
 * PIN-code and shunt-metrics dialogs whose result comes back as an IDialogResult.
 */
using System;
using System.Threading.Tasks;
using Garlelio.Data.Models;
using CommunityToolkit.Maui.Core;
using Prism.Services;

namespace BrilaRo.Services.Interfaces;

public interface IAppDialogService
{
    Task DisplayAlertAsync(IPageDialogService pageDialogService, string title, string message, string ok,
        Action callback);

    Task DisplayAlertAsync(IPageDialogService pageDialogService, string title, string message, string accept,
        string cancel, Action<bool> callback);

    Task DisplayToastAsync(string text, ToastDuration duration = ToastDuration.Short);

    Task<IDialogResult> DisplayNumpadAsync(string title, NumpadParams param);

    Task<IDialogResult> DisplayPickerDialogAsync(string title, params string[] selections);

    Task<IDialogResult> DisplayPinCodeAsync();

    Task<IDialogResult> DisplayShuntMetricsAsync(ShuntMetricsParams param);
}

/*
 * Wraps the app's alerts, toasts and named dialogs behind one service, so view models can await a
 * result instead of handling dialog views themselves. Alerts go through the page dialog service
 * that the caller passes in, and an optional callback runs after the alert closes. The numpad,
 * picker, shunt-metrics and PIN dialogs are opened by name through the injected dialog service.
 * Their inputs are packed into one parameter string by repeated appends. The numpad, picker and
 * PIN results pass through Picked, so callers only need a null check to tell a cancelled dialog
 * from a chosen value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Garlelio.Common.Constants;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Maui.Alerts;
using Garlelio.Data.Models;
using Prism.Services;

namespace BrilaRo.Services
{
    public class AppDialogService : IAppDialogService
    {
        #region Fields

        /// <summary>
        /// Prism dialog service used for the named custom dialogs; the alert methods use the page
        /// dialog service handed in on each call instead.
        /// </summary>
        private readonly IDialogService _dialogService;

        #endregion

        #region Ctor

        public AppDialogService(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Shows a one-button alert and runs the callback only after the user dismisses it; with a
        /// null callback it just awaits the alert.
        /// </summary>
        public async Task DisplayAlertAsync(
            IPageDialogService pageDialogService,
            string title,
            string message,
            string ok,
            System.Action? callback)
        {
            await pageDialogService.DisplayAlertAsync(title, message, ok);
            callback?.Invoke();
        }

        public async Task DisplayAlertAsync(
            IPageDialogService pageDialogService,
            string title,
            string message,
            string accept,
            string cancel,
            Action<bool>? callback)
        {
            // isYes is true when the accept button was pressed, and it is handed to the callback
            // only after the alert has closed.
            var isYes = await pageDialogService.DisplayAlertAsync(title, message, accept, cancel);
            callback?.Invoke(isYes);
        }

        public async Task DisplayToastAsync(
            string text,
            CommunityToolkit.Maui.Core.ToastDuration duration = CommunityToolkit.Maui.Core.ToastDuration.Short)
        {
            // A fresh token source is made for each toast and its token is not shared, so nothing
            // here cancels the toast.
            var cancellationTokenSource = new CancellationTokenSource();
            // The third argument, 14, is the toast's text size.
            await Toast.Make(text, duration, 14).Show(cancellationTokenSource.Token);
        }

        public async Task<IDialogResult?> DisplayNumpadAsync(string title, NumpadParams param)
        {
            // Each AppendParam wraps the result of the call inside it, so keys are added from the
            // innermost outwards: Title first, then Value, Min, Max, Step and Type.
            var parameters =
                ParamNames.AppendParam(
                ParamNames.AppendParam(
                ParamNames.AppendParam(
                ParamNames.AppendParam(
                ParamNames.AppendParam(
                ParamNames.AppendParam(ParamNames.Empty,
                    "Title", title),
                    "Value", $"{param.Value}"),
                    "Min", $"{param.Minimum}"),
                    "Max", $"{param.Maximum}"),
                    "Step", $"{param.Step}"),
                    "Type", $"{param.NumberType}");

            // Through Picked, a numpad closed without a Value key comes back as null.
            return Picked(await _dialogService.ShowDialogAsync("NumpadDialog", new DialogParameters(parameters)));
        }

        public async Task<IDialogResult?> DisplayShuntMetricsAsync(ShuntMetricsParams param)
        {
            var parameters =
                ParamNames.AppendParam(ParamNames.Empty,
                    "IsEdit", $"{param.IsEdit}");

            // Unlike the numpad, picker and PIN results, this one is not filtered through Picked,
            // so the caller gets whatever the dialog closes with, even without a Value.
            return await _dialogService.ShowDialogAsync("ShuntMetricsDialog", new DialogParameters(parameters));
        }

        public async Task<IDialogResult?> DisplayPickerDialogAsync(string title, params string[] selections)
        {
            var parameters = ParamNames.AppendParam(ParamNames.Empty, "Title", title);

            // Every selection is appended under the same PickerSelection key, once per entry and
            // in order; an empty selections array leaves only the Title.
            foreach (var selection in selections)
                parameters = ParamNames.AppendParam(parameters, "PickerSelection", selection);

            return Picked(await _dialogService.ShowDialogAsync("PickerDialog", new DialogParameters(parameters)));
        }

        public async Task<IDialogResult?> DisplayPinCodeAsync()
        {
            // The PIN dialog gets no parameters; callers read the entered code back from its Value
            // key.
            return Picked(await _dialogService.ShowDialogAsync("PinCodeDialog"));
        }

        /// <summary>
        /// A dialog closed without a "Value" (close or cancel) gives null, which the callers take
        /// as cancelled.
        /// </summary>
        private static IDialogResult? Picked(IDialogResult? result) =>
            result?.Parameters?.ContainsKey("Value") == true ? result : null;

        #endregion
    }

}

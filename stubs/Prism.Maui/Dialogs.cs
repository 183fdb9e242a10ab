// Stand-in for Prism.Maui (Prism.Services): dialogs shown as modal pages, and alerts answered by the host, written from the app's calls.
using Microsoft.Maui.Controls;
using Prism.Ioc;
using Prism.Navigation;

namespace Prism.Services
{
    public interface IDialogService
    {
        Task<IDialogResult> ShowDialogAsync(string name, IDialogParameters parameters);
    }

    public static class IDialogServiceExtensions
    {
        public static Task<IDialogResult> ShowDialogAsync(this IDialogService dialogService, string name) =>
            dialogService.ShowDialogAsync(name, null);
    }

    public interface IDialogAware
    {
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
        DialogCloseEvent RequestClose { get; set; }
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
    }

    /// <summary>Given to the dialog's view model; invoking it closes the dialog with the parameters as its result.</summary>
    public class DialogCloseEvent
    {
        private readonly Action<IDialogParameters> _close;

        internal DialogCloseEvent(Action<IDialogParameters> close) => _close = close;

        public void Invoke() => Invoke(null);

        public void Invoke(IDialogParameters parameters) => _close(parameters ?? new DialogParameters());
    }

    internal sealed record DialogResult(IDialogParameters Parameters) : IDialogResult;

    /// <summary>
    /// Creates the registered dialog view with its view model, calls OnDialogOpened, and pushes the view (inside a
    /// ContentPage titled with the dialog name) modally on the window, where a host sees it as the top page. When the
    /// view model invokes RequestClose (and CanCloseDialog allows it) the page is popped, OnDialogClosed is called and
    /// the task completes with the parameters given to RequestClose; the awaiting code continues on the closing thread.
    /// </summary>
    internal sealed class DialogService : IDialogService
    {
        private readonly ServiceCollectionContainer _container;
        private readonly PageNavigationService _navigation;

        public DialogService(ServiceCollectionContainer container, PageNavigationService navigation)
        {
            _container = container;
            _navigation = navigation;
        }

        public async Task<IDialogResult> ShowDialogAsync(string name, IDialogParameters parameters)
        {
            var (view, viewModel) = _container.CreateView<View>(_container.Dialogs, name);
            var aware = (IDialogAware)viewModel;
            var page = new ContentPage { Title = name, Content = view };
            var navigation = _navigation.Window?.Navigation ?? throw new InvalidOperationException("No window to show the dialog in.");
            var closed = new TaskCompletionSource<IDialogResult>();
            aware.RequestClose = new DialogCloseEvent(async result =>
            {
                if (closed.Task.IsCompleted || !aware.CanCloseDialog())
                    return;
                try
                {
                    if (navigation.ModalStack.LastOrDefault() == page)
                        await navigation.PopModalAsync(false);
                    aware.OnDialogClosed();
                    closed.TrySetResult(new DialogResult(result));
                }
                catch (Exception ex)
                {
                    closed.TrySetException(ex);
                }
            });
            aware.OnDialogOpened(parameters ?? new DialogParameters());
            await navigation.PushModalAsync(page, false);
            return await closed.Task;
        }
    }

    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    /// <summary>
    /// No platform shows a MAUI alert here, so the host answers: it sets <see cref="AlertHandler"/> to a function
    /// (title, message, acceptButton, cancelButton) returning true for accept, false for cancel; acceptButton is null
    /// for a one-button alert. ConsoleHost prints the alert and reads the choice; tests set a fixed answer.
    /// With no handler every alert is answered with cancel (false).
    /// </summary>
    public class PageDialogService : IPageDialogService
    {
        public static Func<string, string, string, string, Task<bool>> AlertHandler { get; set; }

        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            DisplayAlertAsync(title, message, null, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
            AlertHandler?.Invoke(title, message, acceptButton, cancelButton) ?? Task.FromResult(false);
    }
}

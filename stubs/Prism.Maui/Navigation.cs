// Stand-in for Prism.Maui (Prism.Navigation): page navigation over a NavigationPage in the app's window, written from the app's calls.
using Microsoft.Maui.Controls;
using Prism.AppModel;
using Prism.Ioc;

namespace Prism.Navigation
{
    /// <summary>
    /// Takes the path as a string, where Prism's service takes a Uri and offers string paths
    /// through extensions; it also has no GoBackToRootAsync.
    /// </summary>
    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
        Task<INavigationResult> GoBackToAsync(string name, INavigationParameters parameters);
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public static class INavigationServiceExtensions
    {
        public static Task<INavigationResult> NavigateAsync(this INavigationService navigationService, string name) =>
            navigationService.NavigateAsync(name, null);

        public static Task<INavigationResult> GoBackAsync(this INavigationService navigationService) =>
            navigationService.GoBackAsync(null);
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware { }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    internal sealed record NavigationResult(bool Success, Exception Exception) : INavigationResult;

    /// <summary>
    /// One app-wide navigation service working on the window given by the window creator. Paths: "NavigationPage/A[/B]"
    /// makes a new NavigationPage the window's page; "A[/B]" pushes; each leading "../" removes one page from the top
    /// once the new pages are pushed. Lifecycle order: Initialize (new pages), OnNavigatedFrom (old top),
    /// stack change, OnDisappearing (old top), OnNavigatedTo (new pages), OnAppearing (new top), Destroy (removed pages).
    /// Each view and its view model get the calls. IPageLifecycleAware is called here, not from Page.Appearing, which
    /// only a platform raises. Like Prism, a failure is returned in the result (and written to stderr), not thrown.
    /// </summary>
    internal sealed class PageNavigationService : INavigationService
    {
        private readonly ServiceCollectionContainer _container;

        public PageNavigationService(ServiceCollectionContainer container) => _container = container;

        internal Window Window { get; set; }

        private NavigationPage NavigationPage => Window?.Page as NavigationPage;

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            try
            {
                if (Window == null)
                    throw new InvalidOperationException("No window yet: navigation starts when the app's window is created.");
                var p = Copy(parameters, NavigationMode.New);
                // The path is only split on '/', and a query such as "Page?id=1" is not read into
                // the parameters as Prism does. Such a segment is looked up as a whole name,
                // misses the registry and fails the navigation.
                var segments = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
                var up = segments.TakeWhile(s => s == "..").Count();
                var newRoot = segments.Length > up && segments[up] == nameof(Microsoft.Maui.Controls.NavigationPage);
                var names = segments.Skip(up + (newRoot ? 1 : 0)).ToList();
                if (names.Count == 0)
                    throw new ArgumentException($"'{name}' names no page.");

                var nav = NavigationPage;
                if (!newRoot && nav == null && (Window.Page != null || names.Count > 1))
                    throw new InvalidOperationException($"'{name}' needs a NavigationPage in the window.");
                var stack = nav?.Navigation.NavigationStack.ToList() ?? (Window.Page != null ? new List<Page> { Window.Page } : new());
                var from = stack.LastOrDefault();
                var removed = newRoot ? stack : stack.Skip(Math.Max(0, stack.Count - up)).ToList();

                var created = names.Select(n => _container.CreateView<Page>(_container.Pages, n).View).ToList();
                foreach (var page in created)
                    Call<IInitialize>(page, a => a.Initialize(p));
                Call<INavigatedAware>(from, a => a.OnNavigatedFrom(p));

                if (newRoot || nav == null)
                {
                    Window.Page = newRoot ? nav = new NavigationPage(created[0]) : created[0];
                    foreach (var page in created.Skip(1))
                        await nav.PushAsync(page, false);
                }
                else
                {
                    foreach (var page in created)
                        await nav.PushAsync(page, false);
                    foreach (var page in removed)
                        nav.Navigation.RemovePage(page);
                }

                Call<IPageLifecycleAware>(from, a => a.OnDisappearing());
                foreach (var page in created)
                    Call<INavigatedAware>(page, a => a.OnNavigatedTo(p));
                Call<IPageLifecycleAware>(created[^1], a => a.OnAppearing());
                foreach (var page in removed)
                    Call<IDestructible>(page, a => a.Destroy());
                return new NavigationResult(true, null);
            }
            catch (Exception ex)
            {
                return Failed(name, ex);
            }
        }

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => GoBackAsync(null, parameters);

        public Task<INavigationResult> GoBackToAsync(string name, INavigationParameters parameters) => GoBackAsync(name, parameters);

        /// <summary>Goes back one page, or (with a name) to the topmost page registered under that name below the top.</summary>
        private async Task<INavigationResult> GoBackAsync(string name, INavigationParameters parameters)
        {
            try
            {
                var nav = NavigationPage;
                var stack = nav?.Navigation.NavigationStack.ToList() ?? new List<Page>();
                var target = name == null || stack.Count < 2 ? stack.Count - 2
                    : stack.FindLastIndex(stack.Count - 2, pg => _container.Pages.TryGetValue(name, out var reg) && reg.View == pg.GetType());
                if (target < 0)
                    throw new InvalidOperationException(name == null ? "There is no page to go back to." : $"'{name}' is not below the current page.");

                var p = Copy(parameters, NavigationMode.Back);
                var from = stack[^1];
                var removed = stack.Skip(target + 1).ToList();
                Call<INavigatedAware>(from, a => a.OnNavigatedFrom(p));
                foreach (var page in removed.SkipLast(1))
                    nav.Navigation.RemovePage(page);
                await nav.PopAsync(false);
                Call<IPageLifecycleAware>(from, a => a.OnDisappearing());
                Call<INavigatedAware>(stack[target], a => a.OnNavigatedTo(p));
                Call<IPageLifecycleAware>(stack[target], a => a.OnAppearing());
                foreach (var page in removed)
                    Call<IDestructible>(page, a => a.Destroy());
                return new NavigationResult(true, null);
            }
            catch (Exception ex)
            {
                return Failed(name ?? "back", ex);
            }
        }

        private static NavigationParameters Copy(INavigationParameters source, NavigationMode mode)
        {
            var copy = new NavigationParameters { Mode = mode };
            foreach (var pair in source ?? Enumerable.Empty<KeyValuePair<string, object>>())
                copy.Add(pair.Key, pair.Value);
            return copy;
        }

        /// <summary>Calls the action on the view and on its view model, where they implement T.</summary>
        internal static void Call<T>(Page page, Action<T> action) where T : class
        {
            if (page is T view) action(view);
            if (page?.BindingContext is T viewModel && !ReferenceEquals(viewModel, page)) action(viewModel);
        }

        private static INavigationResult Failed(string name, Exception ex)
        {
            Console.Error.WriteLine($"[Prism stand-in] navigation '{name}' failed: {ex}");
            return new NavigationResult(false, ex);
        }
    }
}

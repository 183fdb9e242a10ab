using System.Reflection;
using ConsoleHost;
using Microsoft.Maui.Controls;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;

namespace BrilaRo.App.Tests;

[Collection(AppCollection.Name)]
public class PageTests(AppFixture app)
{
    /// <summary>What PrismStartup registered: name -> (view, view model), read from the Prism stand-in's registry.</summary>
    private static IDictionary<string, (Type View, Type ViewModel)> Registered(string map)
    {
        var container = ContainerLocator.Current;
        return (IDictionary<string, (Type View, Type ViewModel)>)container.GetType()
            .GetField(map, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(container);
    }

    /// <summary>
    /// Each page pushed through the app's navigation service (on the UI thread), then popped again: built with its XAML and
    /// resources, bound to its view model. With no device selected some OnNavigatedTo handlers fail after the page is shown.
    /// </summary>
    [Fact]
    public async Task EveryRegisteredPageOpensWithItsViewModel()
    {
        var navigation = ContainerLocator.Current.Resolve<INavigationService>();
        var pages = Registered("Pages");
        Assert.Contains("WelcomePage", pages.Keys);
        var failures = new List<string>();
        foreach (var (name, (view, viewModel)) in pages)
        {
            var below = ConsolePlatform.CurrentPage;
            var result = await ConsolePlatform.Invoke(() => navigation.NavigateAsync(name));
            ConsolePlatform.WaitIdle(50);
            var top = ConsolePlatform.CurrentPage;
            if (!result.Success)
                failures.Add($"{name}: {result.Exception}");
            else if (top.GetType() != view || !viewModel.IsInstanceOfType(top.BindingContext))
                failures.Add($"{name}: on top {top.GetType().Name} bound to {top.BindingContext?.GetType().Name}");
            if (top != below)
            {
                var back = await ConsolePlatform.Invoke(() => navigation.GoBackAsync());
                if (!back.Success) failures.Add($"{name} back: {back.Exception}");
            }
        }
        Assert.True(failures.Count == 0, string.Join("\n\n", failures));
    }

    /// <summary>Each dialog shown through the app's dialog service, then closed by its view model.</summary>
    [Fact]
    public async Task EveryRegisteredDialogOpensWithItsViewModelAndCloses()
    {
        var dialogs = ContainerLocator.Current.Resolve<IDialogService>();
        var registered = Registered("Dialogs");
        Assert.NotEmpty(registered);
        var failures = new List<string>();
        foreach (var (name, (view, viewModel)) in registered)
        {
            var shown = ConsolePlatform.Invoke(() => dialogs.ShowDialogAsync(name));
            AppFixture.WaitFor(() => shown.IsCompleted || ConsolePlatform.CurrentPage is ContentPage { Content: var c } && c.GetType() == view, 5000);
            if (shown.IsFaulted)
            {
                failures.Add($"{name}: {shown.Exception}");
                continue;
            }
            var content = ((ContentPage)ConsolePlatform.CurrentPage).Content;
            if (content.GetType() != view || !viewModel.IsInstanceOfType(content.BindingContext))
                failures.Add($"{name}: shown {content.GetType().Name} bound to {content.BindingContext?.GetType().Name}");
            ConsolePlatform.Invoke(() => ((IDialogAware)content.BindingContext).RequestClose.Invoke());
            if (await Task.WhenAny(shown, Task.Delay(5000)) != shown || shown.IsFaulted)
                failures.Add($"{name}: did not close {shown.Exception}");
        }
        Assert.True(failures.Count == 0, string.Join("\n\n", failures));
    }
}

// Stand-in for Prism.Maui (Prism.PrismAppBuilder and UsePrism): wires the container, navigation and dialogs into a MauiAppBuilder.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;

namespace Prism
{
    /// <summary>
    /// RegisterTypes runs at once (into builder.Services); OnInitialized runs in MauiAppBuilder.Build(), once
    /// ContainerLocator.Current resolves from the app's services; OnAppStart runs when the app's window is created.
    /// </summary>
    public sealed class PrismAppBuilder
    {
        private readonly ServiceCollectionContainer _container;
        private readonly PageNavigationService _navigation;
        private readonly List<Action<IContainerProvider>> _initialized = new();
        private Func<IContainerProvider, INavigationService, Task> _onAppStart;

        internal PrismAppBuilder(ServiceCollectionContainer container, PageNavigationService navigation)
        {
            _container = container;
            _navigation = navigation;
        }

        public PrismAppBuilder RegisterTypes(Action<IContainerRegistry> registerTypes)
        {
            registerTypes(_container);
            return this;
        }

        public PrismAppBuilder OnInitialized(Action<IContainerProvider> onInitialized)
        {
            _initialized.Add(onInitialized);
            return this;
        }

        public PrismAppBuilder OnAppStart(Func<IContainerProvider, INavigationService, Task> onAppStart)
        {
            _onAppStart = onAppStart;
            return this;
        }

        internal void Initialize(IServiceProvider services)
        {
            _container.SetServiceProvider(services);
            ContainerLocator.Current = _container;
            foreach (var action in _initialized)
                action(_container);
        }

        /// <summary>Makes an empty window the navigation target and starts OnAppStart (which sets its page).</summary>
        internal Window CreateWindow()
        {
            var window = new Window();
            _navigation.Window = window;
            _onAppStart?.Invoke(_container, _navigation)?.ContinueWith(
                t => Console.Error.WriteLine($"[Prism stand-in] OnAppStart failed: {t.Exception}"),
                TaskContinuationOptions.OnlyOnFaulted);
            return window;
        }

        internal sealed class Initializer(PrismAppBuilder prism) : IMauiInitializeService
        {
            public void Initialize(IServiceProvider services) => prism.Initialize(services);
        }

        /// <summary>
        /// Application.CreateWindow asks the IWindowCreator in activationState.Context.Services first. So a host starts the
        /// app with: var app = (IApplication)mauiApp.Services.GetRequiredService&lt;IApplication&gt;();
        /// app.CreateWindow(new ActivationState(new MauiContext(mauiApp.Services))); — this runs OnAppStart
        /// (with a null activation state MAUI would not ask the creator and throws "Either set MainPage or override CreateWindow").
        /// </summary>
        internal sealed class WindowCreator(PrismAppBuilder prism) : IWindowCreator
        {
            public Window CreateWindow(Application app, IActivationState activationState) => prism.CreateWindow();
        }
    }
}

namespace Microsoft.Maui
{
    using Prism;

    public static class PrismAppExtensions
    {
        /// <summary>Registers Prism's services, then runs <paramref name="configure"/> (app registrations may replace them).</summary>
        public static MauiAppBuilder UsePrism(this MauiAppBuilder builder, Action<PrismAppBuilder> configure)
        {
            var container = new ServiceCollectionContainer(builder.Services);
            var navigation = new PageNavigationService(container);
            var prism = new PrismAppBuilder(container, navigation);
            builder.Services.AddSingleton<IContainerExtension>(container);
            builder.Services.AddSingleton<IContainerProvider>(container);
            builder.Services.AddSingleton<IContainerRegistry>(container);
            builder.Services.AddSingleton<INavigationService>(navigation);
            builder.Services.AddSingleton<IDialogService>(new DialogService(container, navigation));
            builder.Services.AddSingleton<IPageDialogService, PageDialogService>();
            builder.Services.AddSingleton<IEventAggregator, EventAggregator>();
            builder.Services.AddSingleton<IWindowCreator>(new PrismAppBuilder.WindowCreator(prism));
            builder.Services.AddSingleton<IMauiInitializeService>(new PrismAppBuilder.Initializer(prism));
            configure(prism);
            return builder;
        }
    }
}

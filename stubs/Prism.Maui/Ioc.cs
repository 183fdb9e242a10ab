// Stand-in for Prism.Maui (Prism.Ioc): a container facade over the MauiAppBuilder's Microsoft.Extensions.DependencyInjection.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public interface IContainerRegistry
    {
        void Register(Type from, Type to);
        void RegisterSingleton(Type from, Type to);
        void RegisterScoped(Type from, Type to);
        void RegisterInstance(Type type, object instance);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry { }

    public static class ContainerLocator
    {
        /// <summary>The app's container; resolves once MauiAppBuilder.Build() has run.</summary>
        public static IContainerExtension Current { get; internal set; }
    }

    public static class ContainerRegistryExtensions
    {
        public static void Register<TFrom, TTo>(this IContainerRegistry r) where TTo : TFrom => r.Register(typeof(TFrom), typeof(TTo));
        public static void RegisterSingleton<T>(this IContainerRegistry r) => r.RegisterSingleton(typeof(T), typeof(T));
        public static void RegisterSingleton<TFrom, TTo>(this IContainerRegistry r) where TTo : TFrom => r.RegisterSingleton(typeof(TFrom), typeof(TTo));
        public static void RegisterScoped<T>(this IContainerRegistry r) => r.RegisterScoped(typeof(T), typeof(T));
        public static void RegisterScoped<TFrom, TTo>(this IContainerRegistry r) where TTo : TFrom => r.RegisterScoped(typeof(TFrom), typeof(TTo));
        public static void RegisterInstance<T>(this IContainerRegistry r, T instance) => r.RegisterInstance(typeof(T), instance);

        /// <summary>The navigation (or dialog) name is the view's type name.</summary>
        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry r) where TView : Page =>
            ((ServiceCollectionContainer)r).RegisterView(false, typeof(TView), typeof(TViewModel));

        public static void RegisterDialog<TView, TViewModel>(this IContainerRegistry r) where TView : View =>
            ((ServiceCollectionContainer)r).RegisterView(true, typeof(TView), typeof(TViewModel));
    }

    public static class ContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider c) => (T)c.Resolve(typeof(T));
    }

    /// <summary>
    /// Registrations go straight into builder.Services. After Build, everything resolves from the app's root
    /// IServiceProvider (MauiAppBuilder builds it without scope validation), so a RegisterScoped type lives once per app.
    /// </summary>
    internal sealed class ServiceCollectionContainer : IContainerExtension
    {
        private readonly IServiceCollection _services;
        private IServiceProvider _provider;

        internal readonly Dictionary<string, (Type View, Type ViewModel)> Pages = new();
        internal readonly Dictionary<string, (Type View, Type ViewModel)> Dialogs = new();

        public ServiceCollectionContainer(IServiceCollection services) => _services = services;

        internal void SetServiceProvider(IServiceProvider services) => _provider = services;

        public void Register(Type from, Type to) => _services.AddTransient(from, to);
        public void RegisterSingleton(Type from, Type to) => _services.AddSingleton(from, to);
        public void RegisterScoped(Type from, Type to) => _services.AddScoped(from, to);
        public void RegisterInstance(Type type, object instance) => _services.AddSingleton(type, instance);

        /// <summary>Registers a page or dialog view under its type name, with the view model to bind to it.</summary>
        internal void RegisterView(bool dialog, Type view, Type viewModel)
        {
            var map = dialog ? Dialogs : Pages;
            _services.AddTransient(view);
            _services.AddTransient(viewModel);
            map[view.Name] = (view, viewModel);
        }

        public object Resolve(Type type) =>
            (_provider ?? throw new InvalidOperationException("The container resolves only after MauiAppBuilder.Build()."))
            .GetRequiredService(type);

        /// <summary>Creates a registered view and binds its view model (kept if the view already made one of that type).</summary>
        internal (TView View, object ViewModel) CreateView<TView>(Dictionary<string, (Type View, Type ViewModel)> map, string name) where TView : BindableObject
        {
            if (!map.TryGetValue(name, out var reg))
                throw new KeyNotFoundException($"'{name}' is not registered.");
            var view = (TView)Resolve(reg.View);
            if (!reg.ViewModel.IsInstanceOfType(view.BindingContext))
                view.BindingContext = Resolve(reg.ViewModel);
            return (view, view.BindingContext);
        }
    }
}

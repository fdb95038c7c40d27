// Stand-in for Prism (Prism.Forms): the container registry/provider, handed on to the Unity container.
using System;
using System.Collections.Generic;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Unity;
using Unity.Resolution;

namespace Prism.Ioc
{
    internal class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        private readonly IUnityContainer _container = new UnityContainer();
        private readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>(StringComparer.Ordinal);

        internal static UnityContainerExtension Current { get; private set; }

        public UnityContainerExtension()
        {
            Current = this;
            _container.RegisterInstance<IContainerProvider>(this);
            _container.RegisterInstance<IContainerRegistry>(this);
            _container.RegisterSingleton<IEventAggregator, EventAggregator>();
            _container.RegisterFactory<INavigationService>(c => new PageNavigationService(this, null));
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) => Resolve(type, view as Xamarin.Forms.Element));
        }

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>();
            return this;
        }

        public IContainerRegistry Register<T>()
        {
            _container.RegisterType<T>();
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>();
            return this;
        }

        public IContainerRegistry RegisterSingleton<T>()
        {
            _container.RegisterSingleton<T>();
            return this;
        }

        public IContainerRegistry RegisterInstance<T>(T instance)
        {
            _container.RegisterInstance(instance);
            return this;
        }

        public IContainerRegistry RegisterForNavigation<TView>(string name = null)
        {
            _pages[name ?? typeof(TView).Name] = typeof(TView);
            return this;
        }

        public IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name = null)
        {
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
            return RegisterForNavigation<TView>(name);
        }

        public T Resolve<T>() => _container.Resolve<T>();

        public object Resolve(Type type) => _container.Resolve(type);

        // Resolves a page or view model whose INavigationService is bound to the given element.
        internal object Resolve(Type type, Xamarin.Forms.Element element)
        {
            return _container.Resolve(type, new DependencyOverride(typeof(INavigationService), new PageNavigationService(this, element)));
        }

        internal object Resolve(Type type, INavigationService navigationService)
        {
            return _container.Resolve(type, new DependencyOverride(typeof(INavigationService), navigationService));
        }

        internal Type GetPageType(string name)
        {
            if (_pages.TryGetValue(name, out var type))
            {
                return type;
            }
            // In this stub the name "NavigationPage" resolves even without a registration. Prism
            // needs RegisterForNavigation<NavigationPage>() before that name can be navigated to.
            if (name == nameof(Xamarin.Forms.NavigationPage))
            {
                return typeof(Xamarin.Forms.NavigationPage);
            }
            throw new InvalidOperationException($"No page is registered for navigation under the name '{name}'.");
        }
    }
}

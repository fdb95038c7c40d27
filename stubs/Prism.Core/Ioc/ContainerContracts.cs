// Stand-in for Prism (Prism.Core): container registration and resolution contracts.
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        T Resolve<T>();

        object Resolve(Type type);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry Register<T>();

        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry RegisterSingleton<T>();

        IContainerRegistry RegisterInstance<T>(T instance);

        IContainerRegistry RegisterForNavigation<TView>(string name = null);

        IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name = null);
    }
}

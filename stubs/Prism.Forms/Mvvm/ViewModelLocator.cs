// Stand-in for Prism (Prism.Forms): view-model autowiring by naming convention or explicit mapping.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue == true)
            {
                ViewModelLocationProvider.AutoWireViewModelChanged(bindable, (view, viewModel) => ((BindableObject)view).BindingContext = viewModel);
            }
        }
    }

    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<string, Type> _mappings = new Dictionary<string, Type>();
        private static Func<object, Type, object> _factory = (view, type) => Activator.CreateInstance(type);

        public static void Register(string viewTypeName, Type viewModelType) => _mappings[viewTypeName] = viewModelType;

        public static void SetDefaultViewModelFactory(Func<object, Type, object> viewModelFactory) => _factory = viewModelFactory;

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContext)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType != null)
            {
                setDataContext(view, _factory(view, viewModelType));
            }
        }

        // X.Views.A.FooPage -> X.ViewModels.A.FooPageViewModel; X.Views.BarView -> X.ViewModels.BarViewModel.
        private static Type GetViewModelType(Type viewType)
        {
            if (_mappings.TryGetValue(viewType.ToString(), out var mapped))
            {
                return mapped;
            }
            // The naming rule is fixed in this stub; Prism lets
            // SetDefaultViewTypeToViewModelTypeResolver replace it.
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View", StringComparison.Ordinal) ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(name);
        }
    }
}

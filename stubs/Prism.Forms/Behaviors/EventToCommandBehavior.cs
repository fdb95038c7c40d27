// Stand-in for Prism (Prism.Forms): runs a command when an event of the associated element is raised.
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterParameterProperty =
            BindableProperty.Create(nameof(EventArgsConverterParameter), typeof(object), typeof(EventToCommandBehavior));

        private BindableObject _associatedObject;
        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        public object EventArgsConverterParameter
        {
            get => GetValue(EventArgsConverterParameterProperty);
            set => SetValue(EventArgsConverterParameterProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnAssociatedBindingContextChanged;
            AddEventHandler(EventName);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            RemoveEventHandler();
            bindable.BindingContextChanged -= OnAssociatedBindingContextChanged;
            _associatedObject = null;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnAssociatedBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject?.BindingContext;
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            if (behavior._associatedObject != null)
            {
                behavior.RemoveEventHandler();
                behavior.AddEventHandler((string)newValue);
            }
        }

        private void AddEventHandler(string eventName)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return;
            }
            // The most derived declaration wins, so an event hidden with `new` is the one used.
            for (var type = _associatedObject.GetType(); type != null && _eventInfo == null; type = type.BaseType)
            {
                _eventInfo = type.GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            }
            if (_eventInfo == null)
            {
                throw new ArgumentException($"EventToCommandBehavior: no event '{eventName}' on {_associatedObject.GetType()}.");
            }
            var method = typeof(EventToCommandBehavior).GetMethod(nameof(OnEventRaised), BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = method.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(_associatedObject, _handler);
        }

        private void RemoveEventHandler()
        {
            if (_eventInfo != null && _handler != null)
            {
                _eventInfo.RemoveEventHandler(_associatedObject, _handler);
            }
            _eventInfo = null;
            _handler = null;
        }

        private void OnEventRaised(object sender, EventArgs eventArgs)
        {
            var command = Command;
            if (command == null)
            {
                return;
            }
            // Prism's behavior also has an EventArgsParameterPath property that can fill a null
            // parameter from a property of the event args. This stub has no such property, so only
            // the converter can supply a parameter when CommandParameter is null.
            var parameter = CommandParameter;
            if (parameter == null && EventArgsConverter != null && eventArgs != null && eventArgs != EventArgs.Empty)
            {
                parameter = EventArgsConverter.Convert(eventArgs, typeof(object), EventArgsConverterParameter, CultureInfo.CurrentUICulture);
            }
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}

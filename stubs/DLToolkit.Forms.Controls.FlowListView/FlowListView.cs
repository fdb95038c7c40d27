// Stand-in for DLToolkit.Forms.Controls.FlowListView: a ListView that lays its items out FlowColumnCount to a row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    /// <summary>
    /// FlowItemsSource (items, or groups of items when IsGroupingEnabled) is cut into rows of FlowColumnCount
    /// items, which become the ListView's ItemsSource; each row shows one FlowColumnTemplate per item.
    /// Tapping an item runs FlowItemTappedCommand with it.
    /// </summary>
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount),
            typeof(int), typeof(FlowListView), 1, propertyChanged: Rebuild);
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource),
            typeof(IEnumerable), typeof(FlowListView), null, propertyChanged: Rebuild);
        public static readonly BindableProperty FlowItemTappedCommandProperty = BindableProperty.Create(nameof(FlowItemTappedCommand),
            typeof(ICommand), typeof(FlowListView), null);
        public static readonly BindableProperty FlowRowBackgroundColorProperty = BindableProperty.Create(nameof(FlowRowBackgroundColor),
            typeof(Color), typeof(FlowListView), Color.Transparent);
        /// <summary>
        /// This stub stores the value but never reads it, so each row is a Grid of equal star
        /// columns; DLToolkit's FlowListView lays a row out with an AbsoluteLayout instead of a
        /// Grid when this is true.
        /// </summary>
        public static readonly BindableProperty FlowUseAbsoluteLayoutInternallyProperty = BindableProperty.Create(nameof(FlowUseAbsoluteLayoutInternally),
            typeof(bool), typeof(FlowListView), false);
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate),
            typeof(DataTemplate), typeof(FlowListView), null, propertyChanged: Rebuild);

        private readonly List<INotifyCollectionChanged> _watched = new List<INotifyCollectionChanged>();
        private BindingBase _flowGroupDisplayBinding;

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new RowCell(this));
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public IEnumerable FlowItemsSource
        {
            get => (IEnumerable)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public ICommand FlowItemTappedCommand
        {
            get => (ICommand)GetValue(FlowItemTappedCommandProperty);
            set => SetValue(FlowItemTappedCommandProperty, value);
        }

        public Color FlowRowBackgroundColor
        {
            get => (Color)GetValue(FlowRowBackgroundColorProperty);
            set => SetValue(FlowRowBackgroundColorProperty, value);
        }

        public bool FlowUseAbsoluteLayoutInternally
        {
            get => (bool)GetValue(FlowUseAbsoluteLayoutInternallyProperty);
            set => SetValue(FlowUseAbsoluteLayoutInternallyProperty, value);
        }

        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        /// <summary>Applied to each source group to get the Key its header shows (not itself bound).</summary>
        public BindingBase FlowGroupDisplayBinding
        {
            get => _flowGroupDisplayBinding;
            set
            {
                _flowGroupDisplayBinding = value;
                Rebuild();
            }
        }

        /// <summary>What a tap on an item's cell does: runs FlowItemTappedCommand with the item.</summary>
        private void TapItem(object item)
        {
            // Only the command runs in this stub; DLToolkit's FlowListView first sets
            // FlowLastTappedItem to the item and raises its FlowItemTapped event, then runs the
            // command the same way.
            var command = FlowItemTappedCommand;
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsGroupingEnabledProperty.PropertyName)
            {
                Rebuild();
            }
        }

        private static void Rebuild(BindableObject bindable, object oldValue, object newValue) => ((FlowListView)bindable).Rebuild();

        private void Rebuild()
        {
            foreach (var collection in _watched)
            {
                collection.CollectionChanged -= OnSourceChanged;
            }
            _watched.Clear();

            var source = FlowItemsSource;
            if (source == null)
            {
                ItemsSource = null;
                return;
            }

            Watch(source);
            int columns = Math.Max(1, FlowColumnCount);
            if (IsGroupingEnabled)
            {
                var groups = new List<FlowGroup>();
                foreach (var group in source)
                {
                    Watch(group);
                    groups.Add(new FlowGroup(GroupKey(group), Rows(group as IEnumerable, columns)));
                }
                ItemsSource = groups;
            }
            else
            {
                ItemsSource = Rows(source, columns);
            }
        }

        private void Watch(object collection)
        {
            if (collection is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged += OnSourceChanged;
                _watched.Add(observable);
            }
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private static List<IList<object>> Rows(IEnumerable items, int columns)
        {
            var all = items?.Cast<object>().ToList() ?? new List<object>();
            var rows = new List<IList<object>>();
            for (int i = 0; i < all.Count; i += columns)
            {
                rows.Add(all.GetRange(i, Math.Min(columns, all.Count - i)));
            }
            return rows;
        }

        private object GroupKey(object group)
        {
            if (!(FlowGroupDisplayBinding is Binding binding))
            {
                return group;
            }
            var probe = new KeyProbe();
            probe.SetBinding(KeyProbe.ValueProperty, new Binding(binding.Path, BindingMode.OneWay, binding.Converter,
                binding.ConverterParameter, binding.StringFormat, group));
            return probe.GetValue(KeyProbe.ValueProperty);
        }

        /// <summary>One group of rows; its header binds to Key.</summary>
        public class FlowGroup : List<IList<object>>
        {
            public FlowGroup(object key, IEnumerable<IList<object>> rows) : base(rows)
            {
                Key = key;
            }

            public object Key { get; }
        }

        private sealed class KeyProbe : BindableObject
        {
            public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(KeyProbe), null);
        }

        /// <summary>A row: one column per item, each from FlowColumnTemplate with the item as its binding context.</summary>
        private sealed class RowCell : ViewCell
        {
            private readonly FlowListView _owner;

            public RowCell(FlowListView owner)
            {
                _owner = owner;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var grid = new Grid { ColumnSpacing = 0, BackgroundColor = _owner.FlowRowBackgroundColor };
                int columns = Math.Max(1, _owner.FlowColumnCount);
                for (int i = 0; i < columns; i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }

                var row = BindingContext as IList<object> ?? new List<object>();
                for (int i = 0; i < row.Count; i++)
                {
                    var item = row[i];
                    var content = _owner.FlowColumnTemplate?.CreateContent();
                    var view = content as View ?? ((ViewCell)content).View;
                    view.BindingContext = item;
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) => _owner.TapItem(item);
                    view.GestureRecognizers.Add(tap);
                    Grid.SetColumn(view, i);
                    grid.Children.Add(view);
                }
                View = grid;
            }
        }
    }
}

// Stand-in for Xamarin.CommunityToolkit: TabView, a strip of tab headers over the selected item's content.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum TabStripPlacement
    {
        Top,
        Bottom
    }

    public class TabSelectionChangedEventArgs : EventArgs
    {
        public TabSelectionChangedEventArgs(int newPosition)
        {
            NewPosition = newPosition;
        }

        public int NewPosition { get; }
    }

    /// <summary>
    /// All items' contents are in the tree from the start (only the selected one visible), so named
    /// children exist and inherit the binding context at once. Tapping a header selects its tab.
    /// </summary>
    [ContentProperty(nameof(TabItems))]
    public class TabView : ContentView
    {
        public static readonly BindableProperty TabStripPlacementProperty = BindableProperty.Create(nameof(TabStripPlacement),
            typeof(TabStripPlacement), typeof(TabView), TabStripPlacement.Top, propertyChanged: (b, o, n) => ((TabView)b).Place());
        public static readonly BindableProperty TabStripBackgroundColorProperty = BindableProperty.Create(nameof(TabStripBackgroundColor),
            typeof(Color), typeof(TabView), Color.Default, propertyChanged: (b, o, n) => ((TabView)b)._strip.BackgroundColor = (Color)n);
        public static readonly BindableProperty TabContentBackgroundColorProperty = BindableProperty.Create(nameof(TabContentBackgroundColor),
            typeof(Color), typeof(TabView), Color.Default, propertyChanged: (b, o, n) => ((TabView)b)._contents.BackgroundColor = (Color)n);
        public static readonly BindableProperty TabIndicatorColorProperty = BindableProperty.Create(nameof(TabIndicatorColor),
            typeof(Color), typeof(TabView), Color.Default, propertyChanged: (b, o, n) => ((TabView)b).Refresh());
        /// <summary>
        /// Stored but never read in this stub, so swiping never changes the tab. In the toolkit,
        /// swiping the content moves between tabs while this is true.
        /// </summary>
        public static readonly BindableProperty IsSwipeEnabledProperty = BindableProperty.Create(nameof(IsSwipeEnabled),
            typeof(bool), typeof(TabView), true);
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex),
            typeof(int), typeof(TabView), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((TabView)b).OnSelected((int)n));

        private readonly StackLayout _strip = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        private readonly Grid _contents = new Grid();

        public TabView()
        {
            var root = new Grid { RowSpacing = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.Children.Add(_strip);
            root.Children.Add(_contents);
            Content = root;
            Place();
            TabItems.CollectionChanged += (s, e) =>
            {
                Rebuild();
                // The first tab's selection is announced once the page that holds the view is set up.
                if (TabItems.Count == 1 && e.NewItems != null)
                {
                    Device.BeginInvokeOnMainThread(() => SelectionChanged?.Invoke(this, new TabSelectionChangedEventArgs(SelectedIndex)));
                }
            };
        }

        public event EventHandler<TabSelectionChangedEventArgs> SelectionChanged;

        public ObservableCollection<TabViewItem> TabItems { get; } = new ObservableCollection<TabViewItem>();

        public TabStripPlacement TabStripPlacement
        {
            get => (TabStripPlacement)GetValue(TabStripPlacementProperty);
            set => SetValue(TabStripPlacementProperty, value);
        }

        public Color TabStripBackgroundColor
        {
            get => (Color)GetValue(TabStripBackgroundColorProperty);
            set => SetValue(TabStripBackgroundColorProperty, value);
        }

        public Color TabContentBackgroundColor
        {
            get => (Color)GetValue(TabContentBackgroundColorProperty);
            set => SetValue(TabContentBackgroundColorProperty, value);
        }

        public Color TabIndicatorColor
        {
            get => (Color)GetValue(TabIndicatorColorProperty);
            set => SetValue(TabIndicatorColorProperty, value);
        }

        public bool IsSwipeEnabled
        {
            get => (bool)GetValue(IsSwipeEnabledProperty);
            set => SetValue(IsSwipeEnabledProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        private void Place()
        {
            bool top = TabStripPlacement == TabStripPlacement.Top;
            Grid.SetRow(_strip, top ? 0 : 1);
            Grid.SetRow(_contents, top ? 1 : 0);
            ((Grid)Content).RowDefinitions[0].Height = top ? GridLength.Auto : GridLength.Star;
            ((Grid)Content).RowDefinitions[1].Height = top ? GridLength.Star : GridLength.Auto;
        }

        private void Rebuild()
        {
            _strip.Children.Clear();
            _contents.Children.Clear();
            foreach (var item in TabItems)
            {
                var label = new Label { HorizontalTextAlignment = TextAlignment.Center, Padding = new Thickness(12, 10) };
                label.SetBinding(Label.TextProperty, new Binding(nameof(TabViewItem.Text), source: item));
                var header = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand };
                header.Children.Add(label);
                header.Children.Add(new BoxView { HeightRequest = 2 });
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => SelectedIndex = TabItems.IndexOf(item);
                header.GestureRecognizers.Add(tap);
                _strip.Children.Add(header);
                _contents.Children.Add(item);
                item.PropertyChanged -= OnItemChanged;
                item.PropertyChanged += OnItemChanged;
            }
            Refresh();
        }

        private void OnItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IsVisible))
            {
                Refresh();
            }
        }

        private void OnSelected(int index)
        {
            Refresh();
            SelectionChanged?.Invoke(this, new TabSelectionChangedEventArgs(index));
        }

        private void Refresh()
        {
            for (int i = 0; i < TabItems.Count && i < _strip.Children.Count; i++)
            {
                var item = TabItems[i];
                bool selected = i == SelectedIndex;
                var header = (StackLayout)_strip.Children[i];
                var label = (Label)header.Children[0];
                label.TextColor = selected && item.TextColorSelected != Color.Default ? item.TextColorSelected : item.TextColor;
                label.FontAttributes = selected ? item.FontAttributesSelected : item.FontAttributes;
                header.Children[1].BackgroundColor = TabIndicatorColor;
                header.Children[1].IsVisible = selected;
                item.IsVisible = selected;
            }
        }
    }

    /// <summary>One tab: its header texts and, as its content, the view shown when it is selected.</summary>
    public class TabViewItem : ContentView
    {
        /// <summary>
        /// Only the header's text, colours and font are kept here. The toolkit's item also has an
        /// icon and a badge, which this stub neither stores nor draws.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TabViewItem), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TabViewItem), Color.Default);
        public static readonly BindableProperty TextColorSelectedProperty = BindableProperty.Create(nameof(TextColorSelected), typeof(Color), typeof(TabViewItem), Color.Default);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(TabViewItem), FontAttributes.None);
        public static readonly BindableProperty FontAttributesSelectedProperty = BindableProperty.Create(nameof(FontAttributesSelected), typeof(FontAttributes), typeof(TabViewItem), FontAttributes.None);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color TextColorSelected
        {
            get => (Color)GetValue(TextColorSelectedProperty);
            set => SetValue(TextColorSelectedProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public FontAttributes FontAttributesSelected
        {
            get => (FontAttributes)GetValue(FontAttributesSelectedProperty);
            set => SetValue(FontAttributesSelectedProperty, value);
        }
    }
}

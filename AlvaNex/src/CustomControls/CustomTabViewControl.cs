/*
 * Builds tabs from a StackLayout holding two grids: a header row with one column per tab, and a
 * content grid inside a ScrollView. AddTab appends a tab item, creates its header label and
 * underline bound to this control's styling, adds its content hidden, and selects the first tab
 * added. ItemSource, the header columns and the content children are filled in the same order, so
 * a tab's index is its position in all three. SelectTab shows exactly one content and one
 * underline and raises PositionChanged, and InitializeEachTabItemContent forwards Prism navigation
 * parameters to each content and its binding context.
 */
using System;
using System.Collections.ObjectModel;
using Prism.Navigation;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// Tabs with a header row and all tab contents created at once; only the selected content is
    /// visible. Tapping a header selects it and raises PositionChanged.
    /// </summary>
    public class CustomTabViewControl : ContentView
    {
        public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(CustomTabViewControl), Color.Default);
        public static readonly BindableProperty HeaderSelectionUnderlineColorProperty = BindableProperty.Create(nameof(HeaderSelectionUnderlineColor), typeof(Color), typeof(CustomTabViewControl), Color.White);
        public static readonly BindableProperty HeaderSelectionUnderlineThicknessProperty = BindableProperty.Create(nameof(HeaderSelectionUnderlineThickness), typeof(double), typeof(CustomTabViewControl), 2d);
        public static readonly BindableProperty HeaderTabTextColorProperty = BindableProperty.Create(nameof(HeaderTabTextColor), typeof(Color), typeof(CustomTabViewControl), Color.White);
        public static readonly BindableProperty HeaderTabTextFontAttributesProperty = BindableProperty.Create(nameof(HeaderTabTextFontAttributes), typeof(FontAttributes), typeof(CustomTabViewControl), FontAttributes.None);
        public static readonly BindableProperty HeaderTabTextFontSizeProperty = BindableProperty.Create(nameof(HeaderTabTextFontSize), typeof(double), typeof(CustomTabViewControl), 12d);
        /// <summary>
        /// AddTab reads this when each tab is added, so changing it later leaves existing header
        /// columns at their old width.
        /// </summary>
        public static readonly BindableProperty TabSizeOptionProperty = BindableProperty.Create(nameof(TabSizeOption), typeof(GridLength), typeof(CustomTabViewControl), GridLength.Star);

        /// <summary>
        /// Zero spacing lets neighbouring header cells and their underlines touch.
        /// </summary>
        private readonly Grid _headers = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
        /// <summary>
        /// Contents are added with no row or column, so they all share the first cell and overlap;
        /// visibility decides which one shows.
        /// </summary>
        private readonly Grid _contents = new Grid();

        public CustomTabViewControl()
        {
            // The header row's background follows HeaderBackgroundColor through a binding to this
            // control.
            _headers.SetBinding(BackgroundColorProperty, new Binding(nameof(HeaderBackgroundColor), source: this));
            Content = new StackLayout { Spacing = 0, Children = { _headers, new ScrollView { Content = _contents, VerticalOptions = LayoutOptions.FillAndExpand } } };
        }

        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public ObservableCollection<CustomTabItem> ItemSource { get; } = new ObservableCollection<CustomTabItem>();

        /// <summary>
        /// -1 means no tab is selected yet; AddTab uses it to select the first tab, and
        /// PositionChanged then reports OldPosition -1.
        /// </summary>
        public int SelectedTabIndex { get; private set; } = -1;

        public Color HeaderBackgroundColor
        {
            get => (Color)GetValue(HeaderBackgroundColorProperty);
            set => SetValue(HeaderBackgroundColorProperty, value);
        }

        public Color HeaderSelectionUnderlineColor
        {
            get => (Color)GetValue(HeaderSelectionUnderlineColorProperty);
            set => SetValue(HeaderSelectionUnderlineColorProperty, value);
        }

        public double HeaderSelectionUnderlineThickness
        {
            get => (double)GetValue(HeaderSelectionUnderlineThicknessProperty);
            set => SetValue(HeaderSelectionUnderlineThicknessProperty, value);
        }

        public Color HeaderTabTextColor
        {
            get => (Color)GetValue(HeaderTabTextColorProperty);
            set => SetValue(HeaderTabTextColorProperty, value);
        }

        public FontAttributes HeaderTabTextFontAttributes
        {
            get => (FontAttributes)GetValue(HeaderTabTextFontAttributesProperty);
            set => SetValue(HeaderTabTextFontAttributesProperty, value);
        }

        public double HeaderTabTextFontSize
        {
            get => (double)GetValue(HeaderTabTextFontSizeProperty);
            set => SetValue(HeaderTabTextFontSizeProperty, value);
        }

        public GridLength TabSizeOption
        {
            get => (GridLength)GetValue(TabSizeOptionProperty);
            set => SetValue(TabSizeOptionProperty, value);
        }

        /// <summary>
        /// Adds the tab's header and content; the first tab added is selected.
        /// </summary>
        public void AddTab(CustomTabItem tab)
        {
            // Taken before Add, so it equals the new tab's position; the tap command keeps this
            // value, e.g. the third tab added always selects index 2.
            var index = ItemSource.Count;
            ItemSource.Add(tab);

            var label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, Padding = new Thickness(5, 12) };
            // Font attributes and family come from the tab, while colour and size come from this
            // control, all bound so later changes still reach the label.
            label.SetBinding(Label.TextProperty, new Binding(nameof(CustomTabItem.HeaderText), source: tab));
            label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(CustomTabItem.HeaderTabTextFontAttributes), source: tab));
            label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(CustomTabItem.HeaderTabTextFontFamily), source: tab));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(HeaderTabTextColor), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(HeaderTabTextFontSize), source: this));
            // Hidden until SelectTab shows it; End alignment keeps it on the bottom edge of the
            // header cell.
            var underline = new BoxView { VerticalOptions = LayoutOptions.End, IsVisible = false };
            underline.SetBinding(BoxView.ColorProperty, new Binding(nameof(HeaderSelectionUnderlineColor), source: this));
            // Thickness is applied as the underline's requested height.
            underline.SetBinding(HeightRequestProperty, new Binding(nameof(HeaderSelectionUnderlineThickness), source: this));
            var header = new Grid { Children = { label, underline } };
            header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectTab(index)) });
            // Kept on the tab so SelectTab can toggle the underline by index.
            tab.Underline = underline;

            // One column is added for each tab, and the header is placed in the column matching
            // its index.
            _headers.ColumnDefinitions.Add(new ColumnDefinition { Width = TabSizeOption });
            Grid.SetColumn(header, index);
            _headers.Children.Add(header);

            // Stays hidden until selected; for the first tab, the SelectTab(0) call below shows it
            // at once.
            tab.Content.IsVisible = false;
            _contents.Children.Add(tab.Content);

            // Only the first tab added triggers a selection; later tabs stay hidden until
            // selected.
            if (SelectedTabIndex < 0)
            {
                SelectTab(0);
            }
        }

        public void SelectTab(int position)
        {
            // Re-selecting the current tab or passing an index outside 0 to Count-1 returns
            // without any change or event.
            if (position == SelectedTabIndex || position < 0 || position >= ItemSource.Count)
            {
                return;
            }

            var oldPosition = SelectedTabIndex;
            // Every tab is visited, so exactly one content and one underline end up visible.
            for (var i = 0; i < ItemSource.Count; i++)
            {
                ItemSource[i].Content.IsVisible = i == position;
                ItemSource[i].Underline.IsVisible = i == position;
            }

            SelectedTabIndex = position;
            // E.g. moving from tab 0 to tab 2 raises NewPosition 2 and OldPosition 0.
            PositionChanged?.Invoke(this, new PositionChangedEventArgs { NewPosition = position, OldPosition = oldPosition });
        }

        /// <summary>
        /// Hands the page's navigation parameters to every tab content and its view model.
        /// </summary>
        public void InitializeEachTabItemContent(INavigationParameters parameters)
        {
            // Both the content and its binding context get Initialize before OnNavigatedTo, and
            // each call happens only when that object implements the Prism interface.
            foreach (var tab in ItemSource)
            {
                (tab.Content as IInitialize)?.Initialize(parameters);
                (tab.Content?.BindingContext as IInitialize)?.Initialize(parameters);
                (tab.Content as INavigationAware)?.OnNavigatedTo(parameters);
                (tab.Content?.BindingContext as INavigationAware)?.OnNavigatedTo(parameters);
            }
        }
    }

    /// <summary>
    /// One tab: header text and font, and the content view shown when it is selected.
    /// </summary>
    public class CustomTabItem : BindableObject
    {
        /// <summary>
        /// Bindable so that a header label bound to these values updates when they change after the
        /// tab is added.
        /// </summary>
        public static readonly BindableProperty HeaderTabTextFontAttributesProperty = BindableProperty.Create(nameof(HeaderTabTextFontAttributes), typeof(FontAttributes), typeof(CustomTabItem), FontAttributes.None);
        public static readonly BindableProperty HeaderTabTextFontFamilyProperty = BindableProperty.Create(nameof(HeaderTabTextFontFamily), typeof(string), typeof(CustomTabItem));

        /// <summary>
        /// HeaderText and Content are fixed here; HeaderText is a plain property, so its header
        /// label takes the value when the tab is added.
        /// </summary>
        public CustomTabItem(string headerText, View content)
        {
            HeaderText = headerText;
            Content = content;
        }

        public string HeaderText { get; }

        public View Content { get; }

        public FontAttributes HeaderTabTextFontAttributes
        {
            get => (FontAttributes)GetValue(HeaderTabTextFontAttributesProperty);
            set => SetValue(HeaderTabTextFontAttributesProperty, value);
        }

        public string HeaderTabTextFontFamily
        {
            get => (string)GetValue(HeaderTabTextFontFamilyProperty);
            set => SetValue(HeaderTabTextFontFamilyProperty, value);
        }

        /// <summary>
        /// Set by AddTab and null before the tab is added to a control, so SelectTab relies on
        /// every tab in ItemSource having come through AddTab.
        /// </summary>
        internal BoxView Underline { get; set; }
    }

    public class PositionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both positions are indexes into ItemSource; OldPosition is -1 on the first selection.
        /// </summary>
        public int NewPosition { get; set; }

        public int OldPosition { get; set; }
    }
}

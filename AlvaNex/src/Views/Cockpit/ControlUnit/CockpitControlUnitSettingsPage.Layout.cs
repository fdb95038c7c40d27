/*
 * Builds the cockpit control-unit settings view in code rather than XAML. It is a vertical scroll
 * of shadowed button grids, some paired two to a row, with a tappable configuration-wizard strip
 * at the end. Each button forwards its Pressed and Released events to separate view-model
 * commands, which are bound by path name. Styles, colours and converters come from
 * FindStaticResource, and captions come from Translate.
 */
using AlvaNex.CustomControls;
using AlvaNex.Localization.Helpers;
using Prism.Behaviors;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.ControlUnit
{
    public partial class CockpitControlUnitSettingsPage : ContentView
    {
        /// <summary>
        /// The view model is autowired before anything is built, so the command bindings created
        /// below have a binding context to resolve against.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical
            };

            var settingsLayout = new StackLayout
            {
                Padding = new Thickness(25d, 20d),
                Spacing = 10d
            };

            settingsLayout.Children.Add(CreateButtonGrid(LayoutOptions.Start,
                CreateControlButton("Cockpit_Tabbed_Settings_Confirm_Alarm", LayoutOptions.StartAndExpand,
                    "ConfirmAlarmPressed", "ConfirmAlarmReleased")));

            settingsLayout.Children.Add(CreateButtonGrid(LayoutOptions.Start,
                CreateControlButton("Cockpit_Tabbed_Settings_Confirm_Maintenance_Warning", LayoutOptions.StartAndExpand,
                    "ConfirmMaintenanceWarningPressed", "ConfirmMaintenanceWarningReleased")));

            settingsLayout.Children.Add(CreateButtonRow(new Thickness(0d, 10d, 0d, 0d),
                CreateButtonGrid(LayoutOptions.FillAndExpand,
                    CreateControlButton("Cockpit_Tabbed_Settings_Test_Alarm_Relay", LayoutOptions.FillAndExpand,
                        "TestAlarmRelayPressed", "TestAlarmRelayReleased")),
                CreateButtonGrid(LayoutOptions.FillAndExpand,
                    CreateControlButton("Cockpit_Tabbed_Settings_Test_Custom_Relay_0", LayoutOptions.FillAndExpand,
                        "TestCustomRelay0Pressed", "TestCustomRelay0Released"))));

            settingsLayout.Children.Add(CreateButtonRow(new Thickness(0d),
                CreateButtonGrid(LayoutOptions.FillAndExpand,
                    CreateControlButton("Cockpit_Tabbed_Settings_Test_Custom_Relay_1", LayoutOptions.FillAndExpand,
                        "TestCustomRelay1Pressed", "TestCustomRelay1Released")),
                CreateButtonGrid(LayoutOptions.FillAndExpand,
                    CreateControlButton("Cockpit_Tabbed_Settings_Test_Custom_Relay_2", LayoutOptions.FillAndExpand,
                        "TestCustomRelay2Pressed", "TestCustomRelay2Released"))));

            settingsLayout.Children.Add(CreateButtonRow(new Thickness(0d, 0d, 0d, 10d),
                CreateButtonGrid(LayoutOptions.FillAndExpand,
                    CreateControlButton("Cockpit_Tabbed_Settings_Test_Alarm_Horn", LayoutOptions.FillAndExpand,
                        "TestAlarmHornPressed", "TestAlarmHornReleased")),
                CreateButtonGrid(LayoutOptions.FillAndExpand,
                    CreateControlButton("Cockpit_Tabbed_Settings_Test_Alarm_Buzzer", LayoutOptions.FillAndExpand,
                        "TestAlarmBuzzerPressed", "TestAlarmBuzzerReleased"))));

            settingsLayout.Children.Add(CreateButtonGrid(LayoutOptions.Start,
                CreateControlButton("Cockpit_Tabbed_Settings_Reset_Statistics", LayoutOptions.StartAndExpand,
                    "ResetStatisticsPressed", "ResetStatisticsReleased")));

            var wizardLayout = new StackLayout
            {
                BackgroundColor = (Color)FindStaticResource("Tangerine"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Style = (Style)FindStaticResource("ButtonShadowStyle"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var wizardTap = new TapGestureRecognizer();
            wizardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ConfigurationWizard"));
            wizardLayout.GestureRecognizers.Add(wizardTap);

            wizardLayout.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ic_wrench.png",
                VerticalOptions = LayoutOptions.Center
            });

            wizardLayout.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)FindStaticResource("CockpitSettingsConfigurationWizardLabelStyle"),
                Text = Translate("Cockpit_Tabbed_Settings_Configuration_Wizard"),
                VerticalOptions = LayoutOptions.Center
            });

            settingsLayout.Children.Add(wizardLayout);

            scrollView.Content = settingsLayout;
            SetValue(ContentView.ContentProperty, scrollView);
        }

        /// <summary>
        /// The two default column definitions are equal star widths, so each button takes half the
        /// row. The margins passed in add 10 above the first pair and 10 below the last.
        /// </summary>
        private Grid CreateButtonRow(Thickness margin, Grid leftGrid, Grid rightGrid)
        {
            var row = new Grid
            {
                Margin = margin,
                ColumnSpacing = 10d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            row.ColumnDefinitions.Add(new ColumnDefinition());
            row.ColumnDefinitions.Add(new ColumnDefinition());

            Grid.SetColumn(leftGrid, 0);
            row.Children.Add(leftGrid);
            Grid.SetColumn(rightGrid, 1);
            row.Children.Add(rightGrid);
            return row;
        }

        private Grid CreateButtonGrid(LayoutOptions verticalOptions, View button)
        {
            var grid = new Grid
            {
                Style = (Style)FindStaticResource("ButtonGridShadowStyle"),
                VerticalOptions = verticalOptions
            };
            grid.Children.Add(button);
            return grid;
        }

        private CustomEventButton CreateControlButton(string textKey, LayoutOptions verticalOptions, string pressedCommand, string releasedCommand)
        {
            var button = new CustomEventButton
            {
                Style = (Style)FindStaticResource("CockpitControlUnitButtonStyle"),
                Text = Translate(textKey),
                VerticalOptions = verticalOptions
            };
            button.Behaviors.Add(CreateCommandBehavior("Pressed", pressedCommand));
            button.Behaviors.Add(CreateCommandBehavior("Released", releasedCommand));
            return button;
        }

        private EventToCommandBehavior CreateCommandBehavior(string eventName, string commandPath)
        {
            var behavior = new EventToCommandBehavior();
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding(commandPath));
            behavior.EventArgsConverter = (IValueConverter)FindStaticResource("EventArgsConverter");
            behavior.EventName = eventName;
            return behavior;
        }

        /// <summary>
        /// The view's own resources are checked first, then the application's. The application
        /// indexer throws if the key exists in neither.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // ProvideValue is given no service provider, and its result is cast straight to the
            // caption string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}

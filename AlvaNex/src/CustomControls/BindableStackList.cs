/*
 * Lays out one template-built view per item of ItemsSource in a StackLayout. Each view gets the
 * item as its BindingContext and a single-tap recognizer that runs Command with that item. The
 * children are rebuilt only when a new ItemsSource value is assigned; the list is not watched for
 * added or removed items. ItemTemplate and Command are read during that rebuild, so they must be
 * set before ItemsSource, and changing them later leaves existing children untouched.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlvaNex.CustomControls 
{
    public class BindableStackList : StackLayout
    {
        #region Properties
        /// <summary>
        /// Its change callback rebuilds all children from the new list.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IList),
            typeof(BindableStackList),
            null,
            BindingMode.OneWay,
            null,
            (bindableObject, oldValue, newValue) => ((BindableStackList)bindableObject).OnItemSourceChanged(newValue),
            null,
            null,
            null);

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
        private void OnItemSourceChanged(object newValue)
        {
            // A value that is not an IList becomes null here.
            var list = newValue as IList;

            // Children are cleared first, so a null list leaves the layout empty instead of
            // keeping old rows.
            Children.Clear();

            if (list is null)
                return;

            foreach (var item in list)
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.NumberOfTapsRequired = 1;
                // Command is copied into each recognizer now, so a Command assigned later reaches
                // only rows built afterwards.
                tapGestureRecognizer.Command = Command;
                tapGestureRecognizer.CommandParameter = item;

                // ItemTemplate must be non-null for a non-empty list, and its root must be a View;
                // a cell-type root such as ViewCell makes this cast throw.
                View content = (View)ItemTemplate.CreateContent();
                content.BindingContext = item;
                content.GestureRecognizers.Add(tapGestureRecognizer);
                Children.Add(content);
            }
        }

       
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
          nameof(ItemTemplate),
          typeof(DataTemplate),
          typeof(BindableStackList),
          null,
          BindingMode.OneWay,
          null,
          null,
          null,
          null,
          null);
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

       

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
         nameof(Command),
         typeof(ICommand),
         typeof(BindableStackList),
         null,
         BindingMode.OneWay,
         null,
         null,
         null,
         null,
         null);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
        #endregion

        public BindableStackList() 
        {
        }

      
    }
}

/*
 * Lets a view model drive the conditions checkbox row and receive its state back through bindable
 * IsChecked, Text and CommandTextLink properties; the constructor builds the XAML layout.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Controls
{
    /// <summary>
    /// The "I accept the general conditions" checkbox. IsChecked binds two-way; tapping the text
    /// runs CommandTextLink (showing the conditions) and leaves the checkbox as it is.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppGeneralConditionsCheckBox : StackLayout
    {
        /// <summary>
        /// TwoWay by default, so the accepted state reaches the view model without an explicit
        /// binding mode; it starts unchecked.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(AppGeneralConditionsCheckBox), false, BindingMode.TwoWay);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(AppGeneralConditionsCheckBox));

        /// <summary>
        /// An ICommand rather than an event, so the bound view model decides what the text tap does
        /// without any code in the control.
        /// </summary>
        public static readonly BindableProperty CommandTextLinkProperty =
            BindableProperty.Create(nameof(CommandTextLink), typeof(ICommand), typeof(AppGeneralConditionsCheckBox));

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand CommandTextLink
        {
            get => (ICommand)GetValue(CommandTextLinkProperty);
            set => SetValue(CommandTextLinkProperty, value);
        }

        public AppGeneralConditionsCheckBox()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}

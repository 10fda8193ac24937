/*
 * Keeps the checkbox state and its caption in bindable properties, so the XAML layout and outside
 * bindings read and write the same values through GetValue and SetValue; the constructor builds
 * the layout with InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Controls
{
    /// <summary>
    /// A checkbox with its text beside it. IsChecked binds two-way.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppCheckBox : StackLayout
    {
        /// <summary>
        /// TwoWay by default, so a binding to IsChecked needs no Mode to carry taps back to the
        /// view model; it starts unchecked.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(AppCheckBox), false, BindingMode.TwoWay);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(AppCheckBox));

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

        public AppCheckBox()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}

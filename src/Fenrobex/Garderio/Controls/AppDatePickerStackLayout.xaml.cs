/*
 * Exposes a captioned date picker row through bindable Text, Date and MinimumDate properties; the
 * constructor builds the XAML layout with InitializeComponent.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Controls
{
    /// <summary>
    /// A date picker with its caption in front. Date binds two-way and starts as today;
    /// MinimumDate defaults to the DatePicker's own minimum, 1 January 1900.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppDatePickerStackLayout : StackLayout
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(AppDatePickerStackLayout));

        /// <summary>
        /// defaultValueCreator runs separately for each instance, so every control's default is the
        /// date it was created on rather than one date fixed when the type loads; it takes
        /// precedence over the default(DateTime) argument.
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(AppDatePickerStackLayout), default(DateTime), BindingMode.TwoWay,
                defaultValueCreator: _ => DateTime.Today);

        /// <summary>
        /// No binding mode is given, so the default one-way mode applies and the minimum only flows
        /// into the control, never back to the source.
        /// </summary>
        public static readonly BindableProperty MinimumDateProperty =
            BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(AppDatePickerStackLayout), new DateTime(1900, 1, 1));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public AppDatePickerStackLayout()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}

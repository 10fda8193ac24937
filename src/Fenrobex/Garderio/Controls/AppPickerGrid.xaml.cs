/*
 * Wraps a named picker in a tappable grid: Title and ItemsSource are bindable properties for the
 * XAML, and Grid_Tapped moves focus to the picker, which opens it.
 */
using System;
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Controls
{
    /// <summary>
    /// A picker with a caret beside it, laid out like the pickers of ChangeDataRequestPage; a tap
    /// anywhere on the row opens the picker.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppPickerGrid : Grid
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(AppPickerGrid));

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(AppPickerGrid));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public AppPickerGrid()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }

        /// <summary>
        /// Focus is requested only when the picker is not focused yet, so a second tap while its
        /// list is open does not refocus it.
        /// </summary>
        private void Grid_Tapped(object sender, EventArgs e)
        {
            if (!picker.IsFocused)
            {
                picker.Focus();
            }
        }
    }
}

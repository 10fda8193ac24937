/*
 * Builds the page's XAML layout by running InitializeComponent inside App.ExecuteInTryCatch when
 * constructed.
 */
namespace Fenrobex.Garderio.Views
{
    public partial class UserManualPage : BaseContentPage
    {
        public UserManualPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}

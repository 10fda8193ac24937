/*
 * Page that builds its XAML-declared controls inside App.ExecuteInTryCatch when constructed.
 */
namespace Fenrobex.Garderio.Views;

public partial class ClientDataViewSearchPage : BaseContentPage
{
    public ClientDataViewSearchPage()
    {
        App.ExecuteInTryCatch(() =>
        {
            InitializeComponent();
        }, true);
    }
}

/*
 * Wraps a page's current content in a grid and lays a tinted panel with a spinning
 * ActivityIndicator over it. The panel's visibility is bound to IsBusy on the page's binding
 * context, so the overlay appears while the view model is busy. Call this after Content is set: it
 * reads the existing content, and calling it again would nest another wrapper.
 */
using Xamarin.Forms;

namespace Fenrobex.Garderio.Extensions
{
    public static class ContentPageExtensions
    {
        public static void AddProgressDisplay(this ContentPage page, ActivityIndicator activityIndicator)
        {
            var originalChild = page.Content;
            var grid = new Grid();
            // The original content and the progress panel share the grid's single cell. The panel
            // is added later, so it draws on top and covers the content while visible.
            grid.Children.Add(originalChild);

            // In eight-digit hex the first two digits are alpha, which makes the overlay partly
            // transparent. The star, auto and star rows put the spinner in the middle row, centred
            // vertically.
            var progressGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#64FFE0B2"),
                Padding = new Thickness(50),
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength (1, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength (1, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength (1, GridUnitType.Star)},
                },
            };

            // This binding resolves "IsBusy" against the inherited BindingContext, so it works
            // only if that object exposes an IsBusy property.
            progressGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            var mLoad = new ActivityIndicator
            {
                IsEnabled = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsRunning = true
            };

            progressGrid.Children.Add(mLoad, 0, 1);

            grid.Children.Add(progressGrid);

            page.Content = grid;
        }
    }
}

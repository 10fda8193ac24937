/*
 * Wires up a form page: pressing return in one entry moves focus to the next, tapping a picker's
 * area opens that picker, and leaving the page closes open pickers and cleans up the view model.
 */
using Fenrobex.Garderio.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeDataRequestPage : BaseContentPage
    {
        public ChangeDataRequestPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();

                // Return in the description moves to email, and return in email moves to the
                // confirm button.
                entryDescription.Completed += (sender, args) => entryEmail.Focus();

                entryEmail.Completed += (sender, args) => btnConfirm.Focus();                
            }, true);
        }

        private void PickerComplaintErrorType_Tapped(object sender, EventArgs e)
        {
            pickerComplaintErrorType.Focus();
        }

        private void PickerMember_Tapped(object sender, EventArgs e)
        {            
            if (!pickerMember.IsFocused)
            {
                pickerMember.Focus();
            }
        }

        private void PickerProduct_Tapped(object sender, EventArgs e)
        {           
            // A disabled product picker stays closed, and one that already has focus is not
            // focused again.
            if (!pickerProduct.IsFocused && pickerProduct.IsEnabled)
            {
                pickerProduct.Focus();
            }
        }

        protected override void OnDisappearing()
        {
            // The unfocus calls are queued on the main thread, so they may run after Cleanup and
            // the base call below.
            Device.BeginInvokeOnMainThread(() =>
            {
                pickerProduct.Unfocus();
                pickerMember.Unfocus();
                pickerComplaintErrorType.Unfocus();
            });
            ViewModel.Cleanup();
            base.OnDisappearing();
        }

    }
}

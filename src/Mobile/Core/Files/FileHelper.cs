/*
 * Saves a byte array as a file on Android and opens it in a viewer app. SaveAndOpenFile picks the
 * path by OS version: on Android 11 and later the user chooses a location through a system
 * document picker, and older versions write into the public Downloads folder. The picker path
 * relies on MainActivity: a SaveFileBegin message carries the create-document intent out, and a
 * SaveFileComplete message brings the result back. Files are opened either by a content Uri or
 * through a FileProvider Uri for a file path.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using Android.OS;
using Java.IO;
using AndroidX.Core.Content;
using Android.Graphics;
using Android;
using Xamarin.Forms;
using Android.Content;
using Android.Widget;
using Android.Content.PM;
using Android.Net;
using Fenrobex.Garderio.Droid;
using Android.Runtime;
using Android.Provider;
using Android.Database;

namespace Mobile.Core.Files;

public class FileHelper
{
    public string SaveToStorage(string fileName, byte[] bytes, bool setReadable = true)
    {
        // The file goes directly into the shared Downloads folder. An existing file with the same
        // name is overwritten by WriteAllBytes.
        var storageDirPub = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;

        var filePath = storageDirPub + "/" + fileName;

        System.IO.File.WriteAllBytes(filePath, bytes);

        // Make it visible to the user
        var file = new Java.IO.File(filePath);

        file.SetReadable(setReadable);

        return filePath;

    }

    public void SaveToScopedStorageAndOpen(string fileName, byte[] bytes)
    {
        // filePath is used only to pick the MIME type and as the initial location hint for the
        // picker.
        String filePath = "";
        var storageDirPub = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
        filePath = storageDirPub + "/" + fileName;

        Intent intent = new Intent(Intent.ActionCreateDocument);
        intent.AddCategory(Intent.CategoryOpenable);
        intent.SetType(GetMimeType(filePath));
        intent.PutExtra(Intent.ExtraTitle, fileName);
        intent.PutExtra("android.provider.extra.INITIAL_URI", filePath);

        // The subscription is registered before the begin message is sent, so the result message
        // from MainActivity finds a handler. The bytes are captured by the lambda until the result
        // arrives.
        Xamarin.Forms.MessagingCenter.Subscribe<MainActivity, Intent>(this, Fenrobex.Garderio.Consts.SaveFileComplete, (sender, resultIntent) =>
        {
            try
            {
                // A null result or null Data means the user cancelled the picker. Nothing is
                // written, but the finally block still unsubscribes.
                if (resultIntent != null && resultIntent.Data != null)
                {
                    var ostream = Android.App.Application.Context.ContentResolver.OpenOutputStream(resultIntent.Data); 
                    ostream.Write(bytes);
                    ostream.Flush();
                    ostream.Close();

                    OpenFile(resultIntent.Data);
                }
            }
            catch (Exception ex)
            {
                // Write and open errors inside the callback are shown as a toast, because the
                // caller has already returned and cannot catch them.
                Toast.MakeText(Android.App.Application.Context, ex.Message, ToastLength.Long).Show();
            }
            finally
            {
                // Unsubscribing after every result stops a later save from running this handler
                // again with the old bytes.
                Xamarin.Forms.MessagingCenter.Unsubscribe<MainActivity, Intent>(this, Fenrobex.Garderio.Consts.SaveFileComplete);
            }
        });

        Xamarin.Forms.MessagingCenter.Send(this, Fenrobex.Garderio.Consts.SaveFileBegin, intent);
    }

    public string getRealFileNameFromURI(global::Android.Net.Uri uri)
    {
        string result = string.Empty;
        var projection = new string[] { MediaStore.MediaColumns.DisplayName, MediaStore.MediaColumns.MimeType, MediaStore.MediaColumns.DocumentId };
        using (ICursor cursor = Android.App.Application.Context.ContentResolver.Query(uri, projection, null, null, null))
        {
            // If the query returns several rows, the display name of the last row is kept. A null
            // cursor or no rows gives an empty string.
            while (cursor != null && cursor.MoveToNext()) 
            {     
               result = cursor.GetString(cursor.GetColumnIndex(MediaStore.MediaColumns.DisplayName));
            }

        }
        return result;
    }

    public void OpenFile(global::Android.Net.Uri uri)
    {
        Intent intent = new Intent(Intent.ActionView);
        intent.SetData(uri);
        // No MIME type is set here, so the viewer is resolved from the Uri alone. NewTask is
        // needed because the call starts from the application context rather than from an
        // activity.
        intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission | ActivityFlags.NewDocument);
        Android.App.Application.Context.StartActivity(intent);
    }

    public void OpenFile(string filePath)
    {
        var file = new Java.IO.File(filePath);

        // The authority "<package>.fileprovider" must match a FileProvider declared in the app
        // manifest, or GetUriForFile throws. The read-permission flag below lets the viewer open
        // the file.
        var fileUri = AndroidX.Core.Content.FileProvider.GetUriForFile(Android.App.Application.Context, Android.App.Application.Context.PackageName + ".fileprovider", file);

        Intent intent = new Intent(Intent.ActionView);
        intent.SetDataAndType(fileUri, GetMimeType(filePath));
        intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission | ActivityFlags.NewDocument);
        Android.App.Application.Context.StartActivity(intent);
    }

    public void SaveAndOpenFile(string fileName, byte[] bytes)
    {
        // Android 11 and later use the picker. Older versions write straight to Downloads. A
        // failure goes to the caller, whose handler reports it.
        if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
        {
            SaveToScopedStorageAndOpen(fileName, bytes);
        }
        else
        {
            var filePath = SaveToStorage(fileName, bytes);
            OpenFile(filePath);
        }
    }

    public string GetMimeType(string filePath)
    {
        // Lower-casing makes the match case-insensitive: "Report.PDF" maps to "application/pdf". A
        // path without an extension gets "", which falls to the default.
        string extension = System.IO.Path.GetExtension(filePath).ToLower();

        string mimeType = "";
        switch (extension)
        {
            case ".txt":
                mimeType = "text/plain";
                break;
            case ".doc":
                mimeType = "application/msword";
                break;
            case ".docx":
                mimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                break;
            case ".pdf":
                mimeType = "application/pdf";
                break;
            case ".xls":
                mimeType = "application/vnd.ms-excel";
                break;
            case ".xlsx":
                mimeType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                break;
            case ".jpg":
            case ".jpeg":
                mimeType = "image/jpeg";
                break;
            case ".png":
                mimeType = "image/png";
                break;
            default:
                // Any unlisted extension gets the wildcard type, which leaves the choice of app to
                // the user.
                mimeType = "*/*";
                break;
        }

        return mimeType;
    }



}

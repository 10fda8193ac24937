/*
 * Base class for native dialogs. It formats an exception into an error message and passes it to
 * the virtual Show(title, message), which subclasses must override because the base version
 * throws.
 */
using System;
using Mobile.Interfaces.Dialog;

namespace Mobile.Core.Dialog;

public class NativeDialogBase : INativeDialog
{
    public virtual void Show(string title, string message)
    {
        throw new NotImplementedException("Implement in inherited classes!!!");
    }

    /// <summary>
    /// Used to display our alert dialog
    /// </summary>
    /// <param name="ex"></param>
    /// <param name="userMessage"></param>
    public void Show(Exception ex, string userMessage = null)
    {
        // Example: Message "Timeout" with userMessage "Save failed" gives "User message:Save
        // failed\r\nERROR:Timeout:<stack trace>".
        string msg = ex.Message + ":" + ex.StackTrace;
        if (userMessage != null)
        {
            msg = "User message:" + userMessage + "\r\nERROR:" + msg;
        }

        Show("ERROR", msg);
    }

}

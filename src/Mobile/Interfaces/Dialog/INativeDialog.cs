/*
 * Contract for showing a native dialog, either for an exception or for a title and message.
 */
using System;

namespace Mobile.Interfaces.Dialog
{
    public interface INativeDialog
    {
        void Show(Exception ex, string userMessage = null);

        void Show(string title, string message);
    }
}

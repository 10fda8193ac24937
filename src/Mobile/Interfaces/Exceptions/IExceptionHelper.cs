/*
 * Contract for handling an exception, with an optional alert and an optional connection check.
 */
using System;
using System.Threading.Tasks;

namespace Mobile.Interfaces.Exceptions
{
    public interface IExceptionHelper
    {
        Task HandleException(Exception ex, bool dispAlert = true, bool checkConnection = true);
    }
}

/*
 * Defines an exception that carries a numeric error code, and a handler that reacts to any
 * exception. The handler may read a server error number to decide on logout or deactivation,
 * alerts the user, reports the error to App Center, then runs the callbacks. The order is fixed:
 * read the code, show at most one alert, track the error, then call deactivation before logout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Mobile.Core.Exceptions;


public class BusinessException : Exception
{
    /// <summary>
    /// Defaults to -1 when no code is given.
    /// </summary>
    public int ErrorCode { get; set; }

    public BusinessException(string errorMessage, int errorCode = -1)
        : base(errorMessage)
    {
        ErrorCode = errorCode;
    }


    public static BusinessException Create(string message, params string[] values)
    {
        // The values fill the message placeholders: Create("Missing {0}", "name") gives the
        // message "Missing name" with ErrorCode -1.
        return new BusinessException(string.Format(message, values));
    }

    public static BusinessException Create(int errorCode, string message, params string[] values)
    {
        return new BusinessException(string.Format(message, values), errorCode);
    }

}

/// <summary>
/// Shared exception handler. The connectivity check and the dialog service are required, while the
/// logout and deactivation callbacks are optional.
/// </summary>
public class ExceptionHelperBase : Mobile.Interfaces.Exceptions.IExceptionHelper
{
    private Mobile.Interfaces.Dialog.IAppDialogService dialogSvc;

    private readonly Action _onLogoutRequired;
    private readonly Action _onDeactivationRequired;
    private readonly Func<bool> _internetConnectionCheck; 

    public ExceptionHelperBase(Mobile.Interfaces.Dialog.IAppDialogService dialogService, Func<bool> internetConnectionCheck, Action onLogoutRequired = null, Action onDeactivationRequired = null)
    {
        dialogSvc = dialogService;
        _onLogoutRequired = onLogoutRequired;
        _onDeactivationRequired = onDeactivationRequired; 
        _internetConnectionCheck = internetConnectionCheck;
    }

    public virtual async Task HandleException(Exception ex, bool dispAlert = true, bool checkConnection = true)
    {
        string message = ex.Message;

        bool deactivate = false;
        bool logout = false;
        int code = Fenrobex.Garderio.MobileAPI.Utils.Const.MobileErrorCode.Unknown;

        // Codes are read only when a logout or deactivation callback exists. Otherwise code stays
        // Unknown and both flags stay false.
        if (_onLogoutRequired != null || _onDeactivationRequired != null)
        {
            // Only this exception type carries an error number. Any other exception keeps code
            // Unknown and triggers neither callback.
            if (ex is Fenrobex.Garderio.MobileAPI.Utils.ExceptionMessage e)
            {
                code = e.GetErrorNumber();
                deactivate = Fenrobex.Garderio.MobileAPI.Utils.Const.MobileErrorCode.DeactivateErrorList.Contains(code);
                logout = Fenrobex.Garderio.MobileAPI.Utils.Const.MobileErrorCode.LogoutErrorList.Contains(code);
            }
        }

        string alertText = "";
        bool alertShown = false;

        // A failed connectivity check shows the fixed connection message instead of the exception
        // text, and alertShown then stops a second alert below.
        if (checkConnection && !_internetConnectionCheck.Invoke())
        {
            alertShown = true;
            alertText = "Preverite internetno povezavo";
            await dialogSvc.DisplayAlert("Napaka", alertText, "V redu");
        }

        if (dispAlert && !alertShown)
        {
            alertShown = true;
            alertText = message;
            // Runs only when dispAlert is true and no connectivity alert was shown, so the user
            // sees at most one alert per call.
            await dialogSvc.DisplayAlert("Napaka", message, "V redu");
        }

        // Every handled exception is tracked, whether or not an alert was shown. The properties
        // record the code, the alert decision and the flags, for later diagnosis.
        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(code), $"{code}" }, { nameof(dispAlert), $"{dispAlert}" }, { nameof(alertShown), $"{alertShown}" }, { nameof(alertText), $"{alertText}" }, { nameof(logout), $"{logout}" }, { nameof(deactivate), $"{deactivate}" } });
         
        
        if (deactivate)
            _onDeactivationRequired?.Invoke();
        
        // Deactivation also forces logout, so a deactivating code runs both callbacks,
        // deactivation first.
        if (deactivate || logout)
            _onLogoutRequired?.Invoke();
    }

}

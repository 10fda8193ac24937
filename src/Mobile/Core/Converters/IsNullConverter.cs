/*
 * Two Xamarin.Forms value converters that turn a bound value into a bool by testing it against
 * null: one returns true for null, the other returns true for non-null. Both are one-way, so
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mobile.Core.Converters;


public class IsNullToBoolConverter : IValueConverter
{
	#region IValueConverter Members

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		try
		{
			// Only null counts. An empty string or zero returns false here.
			return (value == null);
		}
		catch
		{
			return true;
		}
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	#endregion
}

public class IsNotNullToBoolConverter : IValueConverter
{
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            // Mirrors IsNullToBoolConverter: an empty string or zero returns true, because only
            // null counts as missing.
            return (value != null);
        }
        catch
        {
            return false;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    #endregion
}

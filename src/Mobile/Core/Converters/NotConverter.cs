using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mobile.Core.Converters;


/// <summary>
/// Negates a bool both ways. A value that is not a bool converts to false, so the result is true.
/// </summary>
public class NotConverter : IValueConverter
{
	#region IValueConverter Members

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return !(value is bool b && b);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return !(value is bool b && b);
	}

	#endregion
}

using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mobile.Core.Converters;


/// <summary>
/// Returns true when the bound value is a string that is neither null nor empty.
/// ConvertBack throws, so bind one-way only.
/// </summary>
public class StringNotEmptyConverter : IValueConverter
{
	#region IValueConverter Members

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return !string.IsNullOrEmpty(value as string);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	#endregion
}

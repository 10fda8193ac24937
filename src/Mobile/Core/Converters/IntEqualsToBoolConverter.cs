using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mobile.Core.Converters;


/// <summary>
/// Returns true when the bound number equals the ConverterParameter (an int or a string such as
/// "0"). Anything that cannot be read as an int gives false. ConvertBack throws, so bind one-way only.
/// </summary>
public class IntEqualsToBoolConverter : IValueConverter
{
	#region IValueConverter Members

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		try
		{
			return System.Convert.ToInt32(value, CultureInfo.InvariantCulture) == System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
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

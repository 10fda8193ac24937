using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mobile.Core.Converters;


/// <summary>
/// Multiplies the bound number by the ConverterParameter (a number or an invariant-culture string
/// such as "0.5") and returns a double. With no parameter the factor is 1; a value that is not a
/// number gives 0. ConvertBack throws, so bind one-way only.
/// </summary>
public class MultiplyToDoubleConverter : IValueConverter
{
	#region IValueConverter Members

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		try
		{
			double factor = parameter == null ? 1 : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
			return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) * factor;
		}
		catch
		{
			return 0d;
		}
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	#endregion
}

using System;
using System.Globalization;

using Xamarin.Forms;

namespace Mobile.Core.Converters;


/// <summary>
/// Bool To String Converter
/// </summary>
public class BoolToStringConverter : IValueConverter
{
	protected string cFalse = "";
	protected string cTrue = "";
	public BoolToStringConverter()
	{

	}
	public BoolToStringConverter(string sTrue, string sFalse)
	{
		cFalse = sFalse;
		cTrue = sTrue;
	}
	#region IValueConverter Members

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		string sTrue = cTrue, sFalse = cFalse;
		try
		{
			// A string parameter "yes,no" sets the true and false texts. A single value sets the
			// true text and clears the false text. They apply to this call only.
			if (parameter is string)
			{
				string[] par = System.Convert.ToString(parameter).Split(',');
				if (par.Length == 1)
				{
					sFalse = "";
					sTrue = par[0];
				}
				else if (par.Length == 2)
				{
					try
					{
						sTrue = par[0];
						sFalse = par[1];
					}
					catch { }
				}
			}
			return System.Convert.ToBoolean(value) ? sTrue : sFalse;
		}
		catch
		{

		}

		// Reached only when value cannot convert to bool. A Color parameter is returned, otherwise
		// the false text.
		if (parameter is Color)
		{
			return parameter;
		}
		return sFalse;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	#endregion
}

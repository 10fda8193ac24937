using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mobile.Core.Converters;


/// <summary>
/// Turns a ListView's ItemTappedEventArgs into the tapped item, so a command gets the row's data.
/// Other values give null. ConvertBack throws, so bind one-way only.
/// </summary>
public class ItemTappedEventArgsConverter : IValueConverter
{
	#region IValueConverter Members

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return (value as ItemTappedEventArgs)?.Item;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	#endregion
}

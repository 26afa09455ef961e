/*
 * WPF one-way value converter that shows a number with thousands separators. ConvertBack throws
 * NotSupportedException, so bindings can only flow from source to target.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace File_Query_Unix_Launcher.Converters
{
  class ReadableIntConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      int intValue;

      try
      {
        intValue = System.Convert.ToInt32(value);
      }
      catch (Exception)
      {
        return "";
      }

      // The #,0 pattern groups digits using the current thread culture, not the culture argument;
      // for example, 8324 becomes "8,324" under en-US. Input that ToInt32 rejects yields an empty
      // string instead.
      return string.Format("{0:#,0}", intValue);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}

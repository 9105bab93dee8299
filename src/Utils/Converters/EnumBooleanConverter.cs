/*
 * Binds radio buttons to an enum value. Convert returns true when the bound value equals the
 * ConverterParameter. ConvertBack returns the parameter for a checked button and UnsetValue for an
 * unchecked one, so unchecking leaves the source unchanged. ProvideValue returns the converter
 * itself, so it can be used inline in markup.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace NorreZo.Utils.Converters
{
    public class EnumBooleanConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.Equals(false))
                return DependencyProperty.UnsetValue;
            return parameter;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

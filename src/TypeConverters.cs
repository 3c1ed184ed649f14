using System;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// These converters turn table text into ScFloat, ScInt, ScLong and ScString; only string sources
/// are accepted.
/// </summary>
public class ScFloatConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        // Table and save text uses a dot, whatever the device's locale. Malformed or empty text
        // throws FormatException, null throws ArgumentNullException.
        return (ScFloat)float.Parse(value as string, CultureInfo.InvariantCulture);
    }
}

public class ScIntConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        // Values beyond the int range throw OverflowException; ScLong behaves the same for long.
        return (ScInt)int.Parse(value as string);
    }
}

public class ScLongConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        return (ScLong)long.Parse(value as string);
    }
}

public class ScStringConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        return (ScString)(value as string);
    }
}

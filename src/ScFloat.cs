using System;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// A float of the tables and saves, held plainly in value. It converts to and from float
/// implicitly (an int converts through float), so arithmetic and comparisons work on the float.
/// </summary>
[TypeConverter(typeof(ScFloatConverter))]
[Serializable]
public struct ScFloat
{
	public float value;

	public ScFloat(float value)
	{
		this.value = value;
	}

	//float to ScFloat
	public static implicit operator ScFloat(float x)
	{
		return new ScFloat(x);
	}

	//ScFloat to float
	public static implicit operator float(ScFloat x)
	{
		return x.value;
	}

	public override bool Equals(object o)
	{
		return o is ScFloat && ((ScFloat)o).value.Equals(value);
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public override string ToString()
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}
}

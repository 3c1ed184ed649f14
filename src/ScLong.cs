using System;
using System.ComponentModel;

/// <summary>
/// A long of the saves, held plainly. It converts to and from long implicitly, so arithmetic and
/// comparisons work on the long.
/// </summary>
[TypeConverter(typeof(ScLongConverter))]
[Serializable]
public struct ScLong
{
	public long value;

	public ScLong(long value)
	{
		this.value = value;
	}

	//long to ScLong
	public static implicit operator ScLong(long x)
	{
		return new ScLong(x);
	}

	//ScLong to long
	public static implicit operator long(ScLong x)
	{
		return x.value;
	}

	public override bool Equals(object o)
	{
		return o is ScLong && ((ScLong)o).value == value;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public override string ToString()
	{
		return value.ToString();
	}
}

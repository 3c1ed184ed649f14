using System;
using System.ComponentModel;

/// <summary>
/// An int of the tables and saves, held plainly. It converts to and from int implicitly, so
/// arithmetic and comparisons work on the int; the table reader turns text into it.
/// </summary>
[TypeConverter(typeof(ScIntConverter))]
[Serializable]
public struct ScInt
{
	public int value;

	public ScInt(int value)
	{
		this.value = value;
	}

	//int to ScInt
	public static implicit operator ScInt(int x)
	{
		return new ScInt(x);
	}

	//ScInt to int
	public static implicit operator int(ScInt x)
	{
		return x.value;
	}

	//ScInt to string, for (string) casts such as amount.text = (string)item.Value
	public static explicit operator string(ScInt x)
	{
		return x.ToString();
	}

	public override bool Equals(object o)
	{
		return o is ScInt && ((ScInt)o).value == value;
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

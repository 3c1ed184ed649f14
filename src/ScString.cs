/*
 * Keeps a string as its UTF-8 bytes XORed with the repeating key k and converts implicitly from
 * and to string; equality compares the masked bytes, while hashing and ToString go through the
 * decoded string.
 */
using System;
using System.ComponentModel;

//스트링 암호화용도
[TypeConverter(typeof(ScStringConverter))]
[Serializable]
public struct ScString
{
	public readonly static byte[] k = { 0x01, 0x02, 0x03, 0x04 };

	public byte[] value;
	static bool ByteArrayCompare(byte[] a1, byte[] a2)
	{
		if (a1.Length != a2.Length)
			return false;

		for (int i = 0; i < a1.Length; i++)
			if (a1[i] != a2[i])
				return false;

		return true;
	}

	ScString(string value)
	{
		this.value = System.Text.Encoding.UTF8.GetBytes(value);
		for (int i = 0; i < this.value.Length; i++)
		{
			// Byte i uses k[i % 4], so byte 5 uses k[1]; XORing again with the same key restores
			// the byte, which the string conversion relies on.
			this.value[i] ^= k[i % k.Length];
		}
	}

	//string to ScString
	public static implicit operator ScString(string x)
	{
		return new ScString(x);
	}

	public static bool operator ==(ScString x, ScString y)
	{
		return ByteArrayCompare(x.value, y.value);
	}

	public static bool operator !=(ScString x, ScString y)
	{
		return !ByteArrayCompare(x.value, y.value);
	}

	//ScString to string
	public static implicit operator string(ScString x)
	{
		// Decodes a copy so the stored bytes stay masked.
		byte[] data = (byte[])x.value.Clone();
		for (int i = 0; i < x.value.Length; i++)
		{
			data[i] ^= k[i % k.Length];
		}

		return System.Text.Encoding.UTF8.GetString(data);
	}

	public override bool Equals(object o)
	{
		try
		{
			byte[] v = this.value;
			// An argument that is not a ScString fails this cast and ends in the catch, giving
			// false.
			ScString s = (ScString)o;
			return ByteArrayCompare(v, s.value);
		}
		catch
		{
			return false;
		}
	}

	public override int GetHashCode()
	{
		return ToString().GetHashCode();
	}

	public override string ToString()
	{
		return this;
	}
}

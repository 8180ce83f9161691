using System;
using System.IO;

/// <summary>
/// Ascii85 decoder working on groups of five characters, each digit from 33 to 117.
/// </summary>
internal static class Base85Codec
{
	// Decodes a Base85 (Ascii85) string into bytes.
	public static byte[] DecodeBase85(string str)
	{
		if (str == null)
		{
			throw new Exception();
		}

		int count;
		uint work;

		using (MemoryStream ms = new MemoryStream(str.Length * 4 / 5))
		{
			count = 0;
			work = 0;

			foreach (char c in str)
			{
				// 'z' at the start of a group stands for four zero bytes.
				if (c == 'z' && count == 0)
				{
					WriteChunk(ms, work, 0);
				}
				else 
				{
					if (c < 33 || c > 117)
					{
						throw new Exception();
					}

					// checked makes groups above 32 bits throw OverflowException.
					work = checked(work + (uint)(powersOf85[count] * (c - 33)));
					count++;
					if (count == 5)
					{
						WriteChunk(ms, work, 0);
						count = 0;
						work = 0;
					}
				}
			}

			// A trailing group of two to four characters yields one to three bytes; four
			// characters give three bytes.
			if (count == 1) // A single trailing character is not a valid group.
			{
				throw new Exception();
			}
			else if (count > 1) // Pad the partial group with the highest digit 'u'.
			{
				for (int i = count; i < 5; i++)
				{
					work = checked(work + 84 * powersOf85[i]);
				}
				WriteChunk(ms, work, (5 - count));
			}

			return ms.ToArray();
		}
	}

	/// <summary>
	/// Powers of 85 from the most significant digit down: 85^4 to 85^0.
	/// </summary>
	private static readonly uint[] powersOf85 = { 52200625, 614125, 7225, 85, 1 };

	// Writes a big-endian 32-bit value, leaving out the given number of trailing bytes.
	private static void WriteChunk(Stream s, uint value, int excessBytes)
	{
		s.WriteByte((byte)(value >> 24));
		if (excessBytes == 3)
			return;

		s.WriteByte((byte)((value >> 16) & 255));
		if (excessBytes == 2)
			return;

		s.WriteByte((byte)((value >> 8) & 255));
		if (excessBytes == 1)
			return;

		s.WriteByte((byte)(value & 255));
	}
}

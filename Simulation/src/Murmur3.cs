/*
 * Computes the 32-bit x86 MurmurHash3 of the first len bytes of key with a seed, plus a self test.
 * Whole 4-byte blocks are mixed into h1 and up to three tail bytes are folded in. Then the length
 * and FMix32 finish the hash.
 */
using System;
using System.Text;

public class Murmur3
{
	public static uint MurmurHash3_x86_32 (byte[] key, uint len, uint seed)
	{
		uint h1, k1;
		uint nblocks = len >> 2;


		// body
		h1 = seed;

		int index = 0;

		for (uint r = nblocks; r > 0; r--)
		{
			// Reads blocks with BitConverter, so byte order follows the platform's; key must hold
			// at least len bytes.
			k1 = BitConverter.ToUInt32 ( key, index );
			k1 *= 0xcc9e2d51;
			k1 = Rotl32 ( k1, 15 );
			k1 *= 0x1b873593;

			h1 ^= k1;
			h1 = Rotl32 ( h1, 13 );
			h1 = h1 * 5 + 0xe6546b64;

			index += 4;
		}

		// Turns the block count into the tail's byte offset. For len 7 there is one block, so the
		// offset is 4, and case 3 reads bytes 6, 5 and 4.
		nblocks <<= 2;

		// tail
		k1 = 0;



		switch (len & 3)
		{
		case 3:
			k1 ^= (uint) key [2 + nblocks] << 16;
			goto case 2;
		case 2:
			k1 ^= (uint) key [1 + nblocks] << 8;
			goto case 1;
		case 1:
			k1 ^= key [nblocks];
			k1 *= 0xcc9e2d51;
			k1 = Rotl32 ( k1, 15 );
			k1 *= 0x1b873593;
			h1 ^= k1;
			break;
		}


		// finalization
		h1 ^= len;
		h1 = FMix32 ( h1 );


		return h1;
	}



	static uint FMix32 (uint h)
	{
		h ^= h >> 16;
		h *= 0x85ebca6b;
		h ^= h >> 13;
		h *= 0xc2b2ae35;
		h ^= h >> 16;

		return h;
	}

	static uint Rotl32 ( uint x, byte r )
	{
		return (x << r) | (x >> (32 - r));
	}

	/// <summary>
	/// Verifies the MurmurHash functionality, may not be up to date
	/// </summary>
	/// <returns><c>true</c>, Successful, <c>false</c> Unsuccessful.</returns>
	public static bool VerificationTest ()
	{
		// Hashes each prefix of length i of the bytes 0, 1, 2 and so on, with seed 256 minus i.
		// The results are stored in order, and the hash of all 1024 bytes is compared with a fixed
		// value.
		byte[] key = new byte[256];
		byte[] hashes = new byte[ 256 * 4 ];

		for (uint i = 0; i < 256; i++)
		{
			key [i] = (byte)i;
			uint h = MurmurHash3_x86_32 ( key, i, 256 - i );
			Buffer.BlockCopy ( BitConverter.GetBytes(h), 0, hashes, (int)i * 4, 4 );
		}

		uint verification = MurmurHash3_x86_32(hashes, 1024, 0);
		if ( 0xB0F57EE3 != verification )
		{
			return false;
		}

		return true;
	}
}

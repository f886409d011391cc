// Stand-in for the RsyncNet library (not its source): weak rolling checksum, strong block hash and block hashing of a basis file.
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace RsyncNet.Hash
{
	public interface IRollingChecksum
	{
		uint Value { get; }
		void Process(byte[] data, int offset, int count);
		void Roll(byte outByte, byte inByte);
		void Drop(byte outByte);
	}

	public interface IHashAlgorithm
	{
		byte[] ComputeHash(byte[] data, int offset, int count);
	}

	// Adler-32 style checksum as rsync uses it: a = sum of bytes, b = sum of running sums, both mod 2^16.
	public class RollingChecksum : IRollingChecksum
	{
		uint a, b;
		int length;

		public uint Value { get { return (b << 16) | a; } }

		public void Process(byte[] data, int offset, int count)
		{
			a = 0; b = 0; length = count;
			for (int i = 0; i < count; i++) { a += data[offset + i]; b += a; }
			a &= 0xFFFF; b &= 0xFFFF;
		}

		// Slides the window one byte: outByte leaves at the front, inByte enters at the back.
		public void Roll(byte outByte, byte inByte)
		{
			a = (a - outByte + inByte) & 0xFFFF;
			b = (b - (uint)length * outByte + a) & 0xFFFF;
		}

		// Shrinks the window by its first byte (used on the tail of a file).
		public void Drop(byte outByte)
		{
			a = (a - outByte) & 0xFFFF;
			b = (b - (uint)length * outByte) & 0xFFFF;
			length--;
		}
	}

	public class HashBlock
	{
		public long Offset;
		public int Length;
		public uint Checksum;
		public byte[] Hash;
	}

	public class HashBlockGenerator
	{
		readonly IRollingChecksum rollingChecksum;
		readonly IHashAlgorithm hashAlgorithm;
		readonly int blockSize;

		public HashBlockGenerator(IRollingChecksum rollingChecksum, IHashAlgorithm hashAlgorithm, int blockSize)
		{
			this.rollingChecksum = rollingChecksum;
			this.hashAlgorithm = hashAlgorithm;
			this.blockSize = blockSize;
		}

		public IEnumerable<HashBlock> ProcessStream(Stream stream)
		{
			byte[] buffer = new byte[blockSize];
			long offset = 0;
			int count;
			while ((count = stream.ReadAtLeast(buffer, blockSize, false)) > 0)
			{
				rollingChecksum.Process(buffer, 0, count);
				yield return new HashBlock { Offset = offset, Length = count, Checksum = rollingChecksum.Value, Hash = hashAlgorithm.ComputeHash(buffer, 0, count) };
				offset += count;
			}
		}
	}
}

namespace RsyncNet.Libraries
{
	public class HashAlgorithmWrapper<T> : RsyncNet.Hash.IHashAlgorithm where T : HashAlgorithm
	{
		readonly T algorithm;

		public HashAlgorithmWrapper(T algorithm) { this.algorithm = algorithm; }

		public byte[] ComputeHash(byte[] data, int offset, int count) { return algorithm.ComputeHash(data, offset, count); }
	}
}

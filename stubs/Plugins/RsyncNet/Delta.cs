// Stand-in for the RsyncNet library (not its source): rsync delta generation and a delta stream that rebuilds a file from its basis.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using RsyncNet.Hash;

namespace RsyncNet
{
	public class Statistics
	{
		public int MatchedBlocks, LiteralRuns;
		public long MatchedBytes, LiteralBytes;

		public void Dump()
		{
			Console.WriteLine("RsyncNet: {0} matched blocks ({1} bytes), {2} literal runs ({3} bytes)", MatchedBlocks, MatchedBytes, LiteralRuns, LiteralBytes);
		}
	}
}

namespace RsyncNet.Delta
{
	public interface IDelta
	{
		long Offset { get; }
		long Length { get; }
	}

	// Bytes to copy from the old (basis) file.
	public class CopyDelta : IDelta
	{
		public long Offset { get; set; }
		public long Length { get; set; }
	}

	// Bytes of the new file sent as they are; read from the new file when the deltas are sent.
	public class LiteralDelta : IDelta
	{
		public long Offset { get; set; }
		public long Length { get; set; }
	}

	public class DeltaGenerator
	{
		readonly IRollingChecksum checksum;
		readonly IHashAlgorithm hashAlgorithm;
		int blockSize;
		Dictionary<uint, List<HashBlock>> blocks = new Dictionary<uint, List<HashBlock>>();

		public Statistics Statistics { get; private set; } = new Statistics();

		public DeltaGenerator(IRollingChecksum rollingChecksum, IHashAlgorithm hashAlgorithm)
		{
			checksum = rollingChecksum;
			this.hashAlgorithm = hashAlgorithm;
		}

		public void Initialize(int blockSize, IEnumerable<HashBlock> hashes)
		{
			this.blockSize = blockSize;
			blocks.Clear();
			foreach (HashBlock block in hashes)
			{
				if (!blocks.TryGetValue(block.Checksum, out List<HashBlock> list))
					blocks[block.Checksum] = list = new List<HashBlock>();
				list.Add(block);
			}
		}

		// Scans the whole new file at once, so the stream can be rewound and sent right after.
		public IEnumerable<IDelta> GetDeltas(Stream newFile, Action<float> progress)
		{
			MemoryStream ms = new MemoryStream();
			newFile.CopyTo(ms);
			byte[] data = ms.GetBuffer();
			int n = (int)ms.Length, pos = 0, literalStart = 0, window = Math.Min(blockSize, n), reported = 0;
			List<IDelta> deltas = new List<IDelta>();
			Statistics = new Statistics();
			checksum.Process(data, 0, window);
			while (pos < n && blocks.Count > 0)
			{
				HashBlock match = null;
				if (blocks.TryGetValue(checksum.Value, out List<HashBlock> candidates))
				{
					byte[] hash = null;
					foreach (HashBlock block in candidates)
					{
						if (block.Length != window) continue;
						hash = hash ?? hashAlgorithm.ComputeHash(data, pos, window);
						if (hash.AsSpan().SequenceEqual(block.Hash)) { match = block; break; }
					}
				}
				if (match != null)
				{
					AddLiteral(deltas, literalStart, pos - literalStart);
					CopyDelta last = deltas.Count > 0 ? deltas[deltas.Count - 1] as CopyDelta : null;
					if (last != null && last.Offset + last.Length == match.Offset) last.Length += window;
					else deltas.Add(new CopyDelta { Offset = match.Offset, Length = window });
					Statistics.MatchedBlocks++;
					Statistics.MatchedBytes += window;
					pos += window;
					literalStart = pos;
					window = Math.Min(blockSize, n - pos);
					checksum.Process(data, pos, window);
				}
				else if (pos + window < n)
					checksum.Roll(data[pos], data[pos++ + window]);
				else
				{
					checksum.Drop(data[pos++]);
					window--;
				}
				if (progress != null && pos - reported >= 65536) { reported = pos; progress((float)pos / n); }
			}
			AddLiteral(deltas, literalStart, n - literalStart);
			if (progress != null) progress(1f);
			return deltas;
		}

		void AddLiteral(List<IDelta> deltas, long offset, long length)
		{
			if (length <= 0) return;
			deltas.Add(new LiteralDelta { Offset = offset, Length = length });
			Statistics.LiteralRuns++;
			Statistics.LiteralBytes += length;
		}
	}

	// Stream format: per delta a tag byte, 'C' + basis offset (int64 LE) + length (int64 LE), or 'L' + length + the bytes; 'E' ends it.
	public class DeltaStreamer
	{
		readonly byte[] buffer;

		public DeltaStreamer(int bufferSize) { buffer = new byte[Math.Max(bufferSize, 16)]; }

		public void Send(IEnumerable<IDelta> deltas, Stream newFileStream, Stream output, Action<float, string> progress)
		{
			List<IDelta> list = new List<IDelta>(deltas);
			for (int i = 0; i < list.Count; i++)
			{
				IDelta delta = list[i];
				bool copy = delta is CopyDelta;
				buffer[0] = (byte)(copy ? 'C' : 'L');
				BinaryPrimitives.WriteInt64LittleEndian(buffer.AsSpan(1), delta.Offset);
				BinaryPrimitives.WriteInt64LittleEndian(buffer.AsSpan(copy ? 9 : 1), delta.Length);
				output.Write(buffer, 0, copy ? 17 : 9);
				if (!copy)
				{
					newFileStream.Position = delta.Offset;
					CopyBytes(newFileStream, output, delta.Length);
				}
				if (progress != null) progress((float)(i + 1) / list.Count, copy ? "copy" : "data");
			}
			output.WriteByte((byte)'E');
		}

		public void Receive(Stream deltaStream, Stream basisStream, Stream output)
		{
			int tag;
			while ((tag = deltaStream.ReadByte()) != 'E')
			{
				if (tag == 'C')
				{
					deltaStream.ReadExactly(buffer, 0, 16);
					basisStream.Position = BinaryPrimitives.ReadInt64LittleEndian(buffer);
					CopyBytes(basisStream, output, BinaryPrimitives.ReadInt64LittleEndian(buffer.AsSpan(8)));
				}
				else if (tag == 'L')
				{
					deltaStream.ReadExactly(buffer, 0, 8);
					CopyBytes(deltaStream, output, BinaryPrimitives.ReadInt64LittleEndian(buffer));
				}
				else
					throw new InvalidDataException("Bad delta stream tag " + tag);
			}
			output.Flush();
		}

		void CopyBytes(Stream from, Stream to, long length)
		{
			while (length > 0)
			{
				int count = (int)Math.Min(buffer.Length, length);
				from.ReadExactly(buffer, 0, count);
				to.Write(buffer, 0, count);
				length -= count;
			}
		}
	}
}

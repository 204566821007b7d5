// Stand-in for the chart engine's BitWriter (Dundas.Charting.WebControl.Utilities): writes bit
// fields (most significant bit first, as SWF records need) and little-endian integers to a stream.
// Byte writes first flush a partial byte, padded with zero bits.
using System.IO;

namespace Dundas.Charting.WebControl.Utilities
{
	internal class BitWriter
	{
		readonly Stream stream;
		int bits, bitCount;

		public BitWriter() : this(new MemoryStream()) { }

		public BitWriter(Stream stream) { this.stream = stream; }

		public Stream BaseStream { get { return stream; } }

		/// <summary>The number of bytes written to the stream through this writer.</summary>
		public long BytesWritten { get; private set; }

		public void WriteBit(bool bit)
		{
			bits = (bits << 1) | (bit ? 1 : 0);
			if (++bitCount == 8)
			{
				bitCount = 0;
				Put((byte)bits);
				bits = 0;
			}
		}

		/// <summary>The low <paramref name="count"/> bits of the value, highest first (two's complement when signed).</summary>
		public void WriteBitValue(int value, int count, bool signed)
		{
			for (int i = count - 1; i >= 0; i--)
				WriteBit(((value >> (i < 32 ? i : 31)) & 1) != 0);
		}

		/// <summary>Writes the bits of a started byte, padded with zeros.</summary>
		public void Flush()
		{
			while (bitCount != 0)
				WriteBit(false);
			stream.Flush();
		}

		public void WriteByte(byte value)
		{
			Flush();
			Put(value);
		}

		public void WriteBytes(byte[] values)
		{
			foreach (byte b in values)
				WriteByte(b);
		}

		public void WriteSI16(short value)
		{
			WriteByte((byte)value);
			WriteByte((byte)(value >> 8));
		}

		public void WriteSI32(int value)
		{
			WriteSI16((short)value);
			WriteSI16((short)(value >> 16));
		}

		public void Close()
		{
			Flush();
			stream.Close();
		}

		void Put(byte value)
		{
			stream.WriteByte(value);
			BytesWritten++;
		}
	}
}

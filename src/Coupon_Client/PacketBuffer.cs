using System;
using System.IO;
using System.Text;

namespace Common
{
	/// <summary>
	/// One packet of the coupon server's wire format: a frame is a little-endian ushort body length,
	/// then the body; the body starts with the packet id (short) and goes on with the fields in
	/// order (byte, short, int as little-endian, string as a ushort byte length and UTF-8 bytes).
	/// Built with the put methods, read back in the same order with the get methods.
	/// </summary>
	public class PacketBuffer
	{
		private MemoryStream m_Data;
		private BinaryReader m_Reader = null;
		private BinaryWriter m_Writer = null;
		private short m_nPacket;

		public PacketBuffer(short _packet)
		{
			m_Data = new MemoryStream();
			m_Writer = new BinaryWriter(m_Data);
			m_nPacket = _packet;
			m_Writer.Write(_packet);
		}

		private PacketBuffer(byte[] _body)
		{
			m_Data = new MemoryStream(_body);
			m_Reader = new BinaryReader(m_Data);
			m_nPacket = m_Reader.ReadInt16();
		}

		public short getPacket() { return m_nPacket; }
		public byte getByte() { return m_Reader.ReadByte(); }
		public short getShort() { return m_Reader.ReadInt16(); }
		public int getInt32() { return m_Reader.ReadInt32(); }

		public string getString()
		{
			int length = m_Reader.ReadUInt16();
			return Encoding.UTF8.GetString(m_Reader.ReadBytes(length));
		}

		public void putByte(byte _value) { m_Writer.Write(_value); }
		public void putShort(short _value) { m_Writer.Write(_value); }
		public void putInt32(int _value) { m_Writer.Write(_value); }

		public void putString(string _value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(_value ?? string.Empty);
			m_Writer.Write((ushort)bytes.Length);
			m_Writer.Write(bytes);
		}

		/// <summary>
		/// Writes a value by its type: byte, short, int or string.
		/// </summary>
		public void put(object _value)
		{
			if(_value is byte) putByte((byte)_value);
			else if(_value is short) putShort((short)_value);
			else if(_value is int) putInt32((int)_value);
			else if(_value is string) putString((string)_value);
			else throw new ArgumentException("PacketBuffer cannot write " + _value);
		}

		/// <summary>
		/// Sends the packet as one frame.
		/// </summary>
		public void write(Stream _stream)
		{
			byte[] body = m_Data.ToArray();
			byte[] frame = new byte[2 + body.Length];
			frame[0] = (byte)(body.Length & 0xff);
			frame[1] = (byte)(body.Length >> 8);
			Buffer.BlockCopy(body, 0, frame, 2, body.Length);
			_stream.Write(frame, 0, frame.Length);
			_stream.Flush();
		}

		/// <summary>
		/// Reads the next frame; null when the other side closed the connection.
		/// </summary>
		public static PacketBuffer read(Stream _stream)
		{
			byte[] header = readFully(_stream, 2);
			if(header == null) return null;

			byte[] body = readFully(_stream, header[0] | (header[1] << 8));
			if(body == null) return null;

			return new PacketBuffer(body);
		}

		private static byte[] readFully(Stream _stream, int _length)
		{
			byte[] bytes = new byte[_length];
			int done = 0;
			while(done < _length)
			{
				int n = _stream.Read(bytes, done, _length - done);
				if(n <= 0) return null;
				done += n;
			}
			return bytes;
		}
	}
}

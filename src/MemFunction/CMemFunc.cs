using System;

namespace MemFunction
{
	/// <summary>
	/// Little-endian readers over the packed table files, and the keyed MAC that the loaders check
	/// them with. The _S forms read at offset and move offset past what they read.
	/// </summary>
	public class CMemFunc
	{
		public byte MEM_ReadUint8(byte[] pData, int offset)
		{
			return pData[offset];
		}

		public ushort MEM_ReadUint16(byte[] pData, int offset)
		{
			return (ushort)(pData[offset] | (pData[offset + 1] << 8));
		}

		public uint MEM_ReadUint24(byte[] pData, int offset)
		{
			return (uint)(pData[offset] | (pData[offset + 1] << 8) | (pData[offset + 2] << 16));
		}

		public uint MEM_ReadUint32(byte[] pData, int offset)
		{
			return (uint)(pData[offset] | (pData[offset + 1] << 8) | (pData[offset + 2] << 16) | (pData[offset + 3] << 24));
		}

		public float MEM_ReadFloat32(byte[] pData, int offset)
		{
			return BitConverter.ToSingle(BitConverter.GetBytes(MEM_ReadUint32(pData, offset)), 0);
		}

		public ushort MEM_ReadUint16_S(byte[] pData, ref int offset)
		{
			ushort value = MEM_ReadUint16(pData, offset);
			offset += 2;
			return value;
		}

		public uint MEM_ReadUint24_S(byte[] pData, ref int offset)
		{
			uint value = MEM_ReadUint24(pData, offset);
			offset += 3;
			return value;
		}

		public uint MEM_ReadUint32_S(byte[] pData, ref int offset)
		{
			uint value = MEM_ReadUint32(pData, offset);
			offset += 4;
			return value;
		}

		public void MEM_Skip_S(byte[] pData, ref int offset, int nSize)
		{
			offset += nSize;
		}

		/// <summary>
		/// Keyed MAC over the first len bytes of data: FNV-1a seeded with the 4-byte key, each byte
		/// mixed with the key byte of its position. The table files end with the MAC of everything
		/// before their 8-byte trailer under the key stored last; the loaders take the same MAC of
		/// each sheet's records under their session key and compare it again in CheckValid.
		/// </summary>
		public uint MakeMAC(byte[] data, int len, byte[] key)
		{
			uint mac = 2166136261u ^ MEM_ReadUint32(key, 0);
			for (int i = 0; i < len; i++)
			{
				mac ^= (uint)(data[i] ^ key[i & 3]);
				mac *= 16777619u;
			}
			return mac;
		}
	}
}

/*
 * Tests CMemFunc in three ways. The first checks its little-endian readers, where the _S forms
 * advance a shared offset by what they read and the plain forms read at a fixed index. The second
 * checks that every shipped gamedata_*.bytes table ends with a four-byte MAC followed by a
 * four-byte key, and that the MAC is MakeMAC over all bytes before those eight. The third checks
 * that MakeMAC changes with every byte in its span and with the key, but ignores bytes past the
 * span.
 */
using System;
using System.IO;
using MemFunction;
using Xunit;

namespace Tests.Data
{
	public class CMemFuncTests
	{
		[Fact]
		public void ReadsLittleEndianAndTheSFormsMovePastWhatTheyRead()
		{
			var mem = new CMemFunc();
			byte[] data = { 0x02, 0x00, 0x10, 0x20, 0x30, 0x01, 0x02, 0x03, 0x04, 0xAA };
			int offset = 0;

			// Offsets trace the sizes read: 0x02 0x00 give 2 and move to 2, then 0x10 0x20 0x30
			// give 0x302010 and move to 5, then four bytes move to 9, and the final 0xAA is never
			// read.
			Assert.Equal(2, mem.MEM_ReadUint16_S(data, ref offset));
			Assert.Equal(2, offset);
			Assert.Equal(0x302010u, mem.MEM_ReadUint24_S(data, ref offset));
			Assert.Equal(5, offset);
			Assert.Equal(0x04030201u, mem.MEM_ReadUint32_S(data, ref offset));
			Assert.Equal(9, offset);
			// A negative count moves the offset back, here from 9 to the start.
			mem.MEM_Skip_S(data, ref offset, -9);
			Assert.Equal(0, offset);
			// The plain form reads at a fixed index and moves nothing, so bytes 2 and 3, 0x10 and
			// 0x20, give 0x2010.
			Assert.Equal(0x2010, mem.MEM_ReadUint16(data, 2));
			Assert.Equal(1.5f, mem.MEM_ReadFloat32(BitConverter.GetBytes(1.5f), 0));
		}

		[Fact]
		public void EveryShippedTableCarriesTheMacOfItsBytesUnderItsKey()
		{
			var mem = new CMemFunc();
			string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Data"), "gamedata_*.bytes");
			Assert.NotEmpty(files);
			foreach (string file in files)
			{
				byte[] data = File.ReadAllBytes(file);
				byte[] key = new byte[4];
				// The key is the last four bytes and the MAC the four before it, and the MAC spans
				// everything ahead of those eight.
				Array.Copy(data, data.Length - 4, key, 0, 4);
				uint mac = BitConverter.ToUInt32(data, data.Length - 8);
				Assert.True(mem.MakeMAC(data, data.Length - 8, key) == mac, Path.GetFileName(file));
			}
		}

		[Fact]
		public void MacCoversEveryByteOfTheSpanAndTheKeyButNothingPastTheSpan()
		{
			var mem = new CMemFunc();
			byte[] data = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
			byte[] key = { 9, 8, 7, 6 };
			uint mac = mem.MakeMAC(data, 8, key);

			for (int i = 0; i < 8; i++)
			{
				byte[] changed = (byte[])data.Clone();
				// Flipping one bit in each of the eight span bytes in turn must always change the
				// MAC.
				changed[i] ^= 0x40;
				Assert.NotEqual(mac, mem.MakeMAC(changed, 8, key));
			}
			Assert.NotEqual(mac, mem.MakeMAC(data, 8, new byte[] { 9, 8, 7, 7 }));
			// The ninth byte lies outside the eight-byte span, so changing it leaves the MAC as it
			// was.
			data[8] = 0;
			Assert.Equal(mac, mem.MakeMAC(data, 8, key));
		}
	}
}

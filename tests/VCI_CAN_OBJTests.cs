/*
 * Pins the native layout of VCI_CAN_OBJ by marshalling a populated frame into a 24-byte unmanaged
 * buffer. It checks each field's byte offset, then marshals the frame back.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace ModbusRTU.Tests
{
    public class VCI_CAN_OBJTests
    {
        [Fact]
        public void MarshalsToTheDriversTwentyFourByteLayoutAndBack()
        {
            VCI_CAN_OBJ frame = new VCI_CAN_OBJ();
            frame.Init();
            frame.ID = 0x12345678;
            frame.TimeStamp = 0x9ABCDEF0;
            frame.TimeFlag = 1;
            frame.SendType = 2;
            frame.RemoteFlag = 3;
            frame.ExternFlag = 4;
            frame.DataLen = 8;
            for (int i = 0; i < 8; i++)
            {
                frame.Data[i] = (byte)(0xA0 + i);
            }
            frame.Reserved[0] = 0xF1;
            frame.Reserved[2] = 0xF3;

            // Expected layout: ID at 0, TimeStamp at 4, five one-byte flags at 8–12, Data at 13–20
            // and Reserved at 21–23. That gives 4+4+5+8+3 = 24 bytes with no padding.
            Assert.Equal(24, Marshal.SizeOf(typeof(VCI_CAN_OBJ)));
            IntPtr ptr = Marshal.AllocHGlobal(24);
            try
            {
                Marshal.StructureToPtr(frame, ptr, false);
                byte[] raw = new byte[24];
                Marshal.Copy(ptr, raw, 0, 24);

                // BitConverter reads in host byte order, so these checks assume a little-endian
                // machine.
                Assert.Equal(0x12345678, BitConverter.ToInt32(raw, 0));
                Assert.Equal(0x9ABCDEF0, BitConverter.ToUInt32(raw, 4));
                Assert.Equal(new byte[] { 1, 2, 3, 4, 8 }, new ArraySegment<byte>(raw, 8, 5));
                Assert.Equal(frame.Data, new ArraySegment<byte>(raw, 13, 8));
                // Reserved[1] was never set, so offset 22 must stay zero.
                Assert.Equal(new byte[] { 0xF1, 0, 0xF3 }, new ArraySegment<byte>(raw, 21, 3));

                VCI_CAN_OBJ back = (VCI_CAN_OBJ)Marshal.PtrToStructure(ptr, typeof(VCI_CAN_OBJ));
                Assert.Equal(frame.ID, back.ID);
                Assert.Equal(frame.Data, back.Data);
            }
            finally
            {
                // Freeing happens in finally, so the native buffer is released even when an
                // assertion throws.
                Marshal.FreeHGlobal(ptr);
            }
        }
    }
}

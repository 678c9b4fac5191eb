/*
 * Runs USBCamTools against the stub libraries, where no camera exists. It checks that opening does
 * nothing harmful and that a frame passed to BufferCB comes back raw and as a bitmap.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using DirectShowLib;
using IRImageView;
using Xunit;

public class UsbCamToolsTests
{
    [Fact]
    public void WithNoCameraThereIsNothingToOpen()
    {
        USBCamTools tools = new USBCamTools();

        Assert.Empty(tools.getDevices());
        // Opening index 0 with no devices must not throw, while CaptureVideo fails.
        tools.openDevice(0);
        Assert.ThrowsAny<Exception>(() => tools.CaptureVideo(new DsDevice()));
    }

    [Fact]
    public void AFrameIsHandedOnRawAndAsAnInfraredBitmap()
    {
        USBCamTools tools = new USBCamTools();
        // Four rows of 640 two-byte samples.
        byte[] frame = new byte[640 * 2 * 4];
        for (int i = 0; i < frame.Length; i += 2)
            frame[i] = (byte)(i / 8);
        byte[] raw = null;
        Bitmap bitmap = null;
        bool? visible = null;
        tools.IrRawEvent += (sender, bytes) => raw = bytes;
        tools.IrBmpEvent += (sender, isVisible, bmp) => { visible = isVisible; bitmap = bmp; };

        // Pinning keeps the array's address fixed while BufferCB reads from the pointer.
        GCHandle handle = GCHandle.Alloc(frame, GCHandleType.Pinned);
        try
        {
            tools.BufferCB(0, handle.AddrOfPinnedObject(), frame.Length);
        }
        finally
        {
            handle.Free();
        }

        Assert.Equal(frame, raw);
        Assert.False(visible);
        // The 5120 bytes hold 2560 samples, which at 640 per row gives 4 rows.
        Assert.Equal(new Size(640, 4), bitmap.Size);
    }
}

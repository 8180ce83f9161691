using System;
using System.IO;

/// <summary>
/// Stream wrapper that masks every byte with the key combined with that byte's absolute position,
/// so reading and writing at the same offset undo each other.
/// </summary>
internal sealed class XorStream : System.IO.Stream
{
    private readonly int key;
    private System.IO.Stream innerStream;

    public XorStream(System.IO.Stream stream, int key)
    {
        this.SetInnerStream(stream);
        this.key = key;
    }

    public System.IO.Stream GetInnerStream()
    {
        return innerStream;
    }

    private void SetInnerStream(System.IO.Stream stream)
    {
        innerStream = stream;
    }

    public override bool CanRead
    {
        get
        {
            return this.GetInnerStream().CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return this.GetInnerStream().CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return this.GetInnerStream().CanWrite;
        }
    }

    public override void Flush()
    {
        this.GetInnerStream().Flush();
    }

    public override long Length
    {
        get
        {
            return this.GetInnerStream().Length;
        }
    }

    public override long Position
    {
        get
        {
            return this.GetInnerStream().Position;
        }
        set
        {
            this.GetInnerStream().Position = value;
        }
    }

    private byte XorByte(byte value, long position)
    {
        // The mask is the low byte of key OR position, e.g. key 0x10 at position 3 gives 0x13; the
        // byte is XORed with that mask.
        byte mask = (byte)(this.key | position);
        return (byte)(value ^ mask);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        byte[] array = new byte[count];
        Buffer.BlockCopy(buffer, offset, array, 0, count);
        // The position is taken before writing so each byte's mask matches the offset where it
        // lands.
        long position = this.Position;
        for (int i = 0; i < count; i++)
        {
            array[i] = this.XorByte(array[i], position + i);
        }
        this.GetInnerStream().Write(array, 0, count);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Only the bytes actually read are unmasked; the rest of the buffer is left untouched.
        long position = this.Position;
        byte[] array = new byte[count];
        int read = this.GetInnerStream().Read(array, 0, count);
        for (int i = 0; i < read; i++)
        {
            buffer[i + offset] = this.XorByte(array[i], position + i);
        }
        return read;
    }

    /// <summary>
    /// Seeking passes straight through, and since the mask depends only on position, random access
    /// still decodes correctly.
    /// </summary>
    public override long Seek(long offset, SeekOrigin origin)
    {
        return this.GetInnerStream().Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this.GetInnerStream().SetLength(value);
    }
}

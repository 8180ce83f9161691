#pragma warning disable 109
using System.IO;
using System.Linq;
		 
/// <summary>
/// Packs an int into a single byte on the wire.
/// </summary>
internal sealed class SmallIntPayload : global::BinaryPayload2
{
    private int value;

    public SmallIntPayload( int value )
    {
        this.SetValue( value );
    }

    public SmallIntPayload( byte[] bytes ) : base( bytes )
    {
    }

    public int GetValue()
    {
        return this.value;
    }

    private void SetValue( int value )
    {
		this.value = value;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
		{
		    using (BinaryWriter writer = new BinaryWriter( stream ))
		    {
		        // Only the low 8 bits are kept, so 300 is sent as 44 and -1 as 255.
		        writer.Write( (byte) this.GetValue() );
		        return stream.ToArray();
		    }
		}

    }

    public override void Deserialize( byte[] bytes )
    {
        using (MemoryStream stream = new MemoryStream( bytes ))
		{
		    using (BinaryReader reader = new BinaryReader( stream ))
		    {
		        // Reads the byte back as 0 to 255, so negative values do not survive a round trip.
		        this.SetValue( reader.ReadByte() );
		        return;
		    }
		}

    }
}

/*
 * Holds a list of palette entries and converts it to and from a compact binary form. The format is
 * an Int32 count followed by ten bytes per entry: the RGB of the diffuse colour, the RGB of the
 * specular colour, the RGB of the overlay colour, and a premium flag. Alpha is never stored, so
 * loaded colours always come back fully opaque.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public sealed class ColorPaletteData
{
	List<PaletteColor> _palette;

	/// <summary>
	/// Copies each entry one at a time into a new list, so adding to or removing from either
	/// palette does not change the other.
	/// </summary>
	public ColorPaletteData(ColorPaletteData other)
	{
		_palette = new List<PaletteColor>(other.Count());
		for (int i = 0; i < other.Count(); ++i)
		{
			_palette.Add(other[i]);
		}
	}

	/// <summary>
	/// Two entries take 4 + 2 × 10 = 24 bytes. A negative count makes the List constructor throw,
	/// and data that ends too soon makes the reader throw EndOfStreamException.
	/// </summary>
	public ColorPaletteData(byte[] data)
	{
		using ( var stream = new MemoryStream(data) )
		{			
			using ( BinaryReader reader = new BinaryReader(stream) )
			{
				int size = reader.ReadInt32();
				
				_palette = new List<PaletteColor>(size);
				
				for (int i = 0; i < size; ++i)
				{
					byte diffuseR = reader.ReadByte();
					byte diffuseG = reader.ReadByte();
					byte diffuseB = reader.ReadByte();
					
					byte specularR = reader.ReadByte();
					byte specularG = reader.ReadByte();
					byte specularB = reader.ReadByte();
					
					byte overlayColorR = reader.ReadByte();
					byte overlayColorG = reader.ReadByte();
					byte overlayColorB = reader.ReadByte();
					
					bool premium = reader.ReadBoolean();
					
					_palette.Add(
						new PaletteColor(
							new Color32(diffuseR, diffuseG, diffuseB, 0xFF),
							new Color32(specularR, specularG, specularB, 0xFF),
							new Color32(overlayColorR, overlayColorG, overlayColorB, 0xFF),
							premium));
				}
			}
		}
	}

	public PaletteColor this[int i]
	{
		get
		{
			return _palette[i];
		}
	}
	
	public int Count()
	{
		return _palette.Count;
	}	

	/// <summary>
	/// Writes the entries in the exact field order that the byte constructor reads them, so the two
	/// must change together.
	/// </summary>
	public byte[] GetBytes()
	{
		byte[] data;
		using ( var stream = new MemoryStream() )
		{
			using ( BinaryWriter writer = new BinaryWriter(stream) )
			{
				// Write our color size.
				writer.Write(_palette.Count);
				
				// Write our color list.
				for (int i = 0; i < _palette.Count; ++i)
				{
					writer.Write(_palette[i].diffuse.r);
					writer.Write(_palette[i].diffuse.g);
					writer.Write(_palette[i].diffuse.b);
					
					writer.Write(_palette[i].specular.r);
					writer.Write(_palette[i].specular.g);
					writer.Write(_palette[i].specular.b);
					
					writer.Write(_palette[i].overlayColor.r);
					writer.Write(_palette[i].overlayColor.g);
					writer.Write(_palette[i].overlayColor.b);
					
					writer.Write(_palette[i].isPremium);
				}
			}
			// ToArray runs after the writer has been disposed, which guarantees every write has
			// been flushed. A MemoryStream still allows ToArray after it is closed.
			data = stream.ToArray();
		}
		return data;
	}
}

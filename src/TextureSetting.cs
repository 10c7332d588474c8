/*
 * A serializable texture entry that keeps its size as an enum and converts it to and from pixel
 * counts.
 */
using UnityEngine;

[System.Serializable]
public class TextureSetting{
	public Texture2D texture;

	public TextureSize size;
	public enum TextureSize{ Size_32, Size_64, Size_128, Size_256, Size_512, Size_1024, Size_2048};
	
	public TextureFormat format;
	public enum TextureFormat { COMPRESSED, UNCOMPRESSED, UNCOMPRESSED_16};

	public void SetSize (int newSize)
	{
		// Values other than the seven listed leave size unchanged; for example, SetSize(100) keeps
		// the previous size.
		if(newSize==32)size = TextureSize.Size_32;
		if(newSize==64)size = TextureSize.Size_64;
		if(newSize==128)size = TextureSize.Size_128;
		if(newSize==256)size = TextureSize.Size_256;
		if(newSize==512)size = TextureSize.Size_512;
		if(newSize==1024)size = TextureSize.Size_1024;
		if(newSize==2048)size = TextureSize.Size_2048;
	}

	public int GetSize()
	{
		if(size == TextureSize.Size_32)return 32;
		if(size == TextureSize.Size_64)return 64;
		if(size == TextureSize.Size_128)return 128;
		if(size == TextureSize.Size_256)return 256;
		if(size == TextureSize.Size_512)return 512;
		if(size == TextureSize.Size_1024)return 1024;
		// Size_2048 and any other enum value not matched above map to 2048.
		return 2048;
	}
}

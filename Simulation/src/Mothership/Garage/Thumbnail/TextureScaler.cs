/*
 * Box-filter resampling: reads the pixels of the second texture, averages them into a buffer sized
 * to the first texture, and writes that buffer into the first texture.
 */
using UnityEngine;

namespace Mothership.Garage.Thumbnail
{
	public class TextureScaler 
	{


		public static void ResizeTexture( Texture2D pSource, Texture2D pDest)
		{
			//*** Get All the source pixels
			Color[]	aSourceColor = pDest.GetPixels(0);
			Vector2 vSourceSize = new Vector2(pDest.width,pDest.height);

			//*** Calculate New Size
			float xWidth = pSource.width;
			float xHeight = pSource.height;
			//*** Make New
			int xLength = (int)xWidth * (int)xHeight;
			Color[] aColor = new Color[xLength];

			// Size of one target pixel measured in read-texture pixels.
			Vector2 vPixelSize = new Vector2(vSourceSize.x / xWidth, vSourceSize.y / xHeight);

			{
				for(int i=0;i<xLength;i++)
				{
					// Get Source Pixel Index
					int xPixelX = i % pSource.width;
                    int xPixelY = Mathf.FloorToInt(i / pSource.width);
                     
					Vector2 vPixelPosition = new Vector2(xPixelX/(float)pSource.width*vSourceSize.x,xPixelY/(float)pSource.height*vSourceSize.y);

					// Each target pixel averages the read pixels in a window centred on its scaled
					// position, clamped to the read texture. E.g. reading 4x4 into 2x2, the pixel
					// size is 2; target x=1 maps to 2, and the window floor(1) to ceil(3) covers x
					// 1 and 2; target x=0 maps to 0, and the clamped window covers only x 0.
					int startX = (int)Mathf.Max(Mathf.Floor(vPixelPosition.x - vPixelSize.x * 0.5f), 0.0f);
					int endX = (int)Mathf.Min(Mathf.Ceil(vPixelPosition.x + vPixelSize.x * 0.5f), vSourceSize.x);
					int startY = (int)Mathf.Max(Mathf.Floor(vPixelPosition.y - vPixelSize.y * 0.5f), 0.0f);
					int endY = (int)Mathf.Min(Mathf.Ceil(vPixelPosition.y + vPixelSize.y * 0.5f), vSourceSize.y);
					Color newColor = new Color();
					float numColors = 0.0f;

					// Average Pixels based on the area of source texel that contributes to this destination texel
					for (int y = startY; y < endY; y++)
	                {
	                    for (int x = startX; x < endX; x++)
	                    {
							newColor += aSourceColor[(int)(y * vSourceSize.x + x)];
	                        numColors += 1.0f;
	                    }
					}
					aColor[i] = newColor / numColors;



				}
			}

			//*** Set Pixels
			pSource.SetPixels(aColor);
			// Apply uploads the written pixels to the GPU.
			pSource.Apply();
		}
	}
}

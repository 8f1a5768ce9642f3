// Stand-in for the JPGEncoder script, outside code that can't be had: it hands the encoding on to SkiaSharp.
using SkiaSharp;
using UnityEngine;

public class JPGEncoder
{
    private readonly byte[] bytes;

    public bool isDone { get; private set; }

    public JPGEncoder(Texture2D texture, float quality)
    {
        SKColor[] pixels = new SKColor[texture.width * texture.height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = new SKColor(texture.rgb[i * 3], texture.rgb[i * 3 + 1], texture.rgb[i * 3 + 2]);
        using (SKBitmap bitmap = new SKBitmap(texture.width, texture.height))
        {
            bitmap.Pixels = pixels;
            using (SKData data = bitmap.Encode(SKEncodedImageFormat.Jpeg, (int)quality))
                bytes = data.ToArray();
        }
        isDone = true;
    }

    public byte[] GetBytes()
    {
        return bytes;
    }
}

// Replacement for Antares.QRCode, handing the encoding on to the QRCoder package.
using QRCoder;
using UnityEngine;

namespace Antares.QRCode
{
    public static class QRCodeProcessor
    {
        /// <summary>A texture holding the QR code of the text, about width by height pixels.</summary>
        public static Texture2D Encode(string text, int width, int height)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text ?? string.Empty, QRCodeGenerator.ECCLevel.M))
            {
                int modules = data.ModuleMatrix.Count;
                Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
                texture.LoadImage(new PngByteQRCode(data).GetGraphic(System.Math.Max(1, System.Math.Min(width, height) / modules)));
                return texture;
            }
        }
    }
}

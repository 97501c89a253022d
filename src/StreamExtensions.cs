/*
 * Copies a stream, from its current position to the end, into a new byte array.
 */
using System.IO;

namespace Pelberia.Mobile
{
    public static class StreamExtensions
    {
        public static byte[] ToByteArray(this Stream stream)
        {
            using (var memoryStream = new MemoryStream())
            {
                // CopyTo reads from the current position, so a stream already read to the end
                // yields an empty array.
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}

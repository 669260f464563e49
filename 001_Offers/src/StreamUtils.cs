using System.IO;

public static class StreamUtils
{
    /// <summary>
    /// Reads the stream from its current position to its end.
    /// </summary>
    public static byte[] GetBytesFromStream(Stream stream)
    {
        using (var memory = new MemoryStream())
        {
            stream.CopyTo(memory);
            return memory.ToArray();
        }
    }
}

// Stand-in for the Unity.IO.Compression plugin (a GZipStream for old Mono): hands on to .NET's own
// System.IO.Compression.GZipStream, which does the same work.
using System.IO;

namespace Unity.IO.Compression
{
    public enum CompressionMode { Decompress = 0, Compress = 1 }

    public class GZipStream : System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode) : base(stream, (System.IO.Compression.CompressionMode)mode) { }
        public GZipStream(Stream stream, CompressionMode mode, bool leaveOpen) : base(stream, (System.IO.Compression.CompressionMode)mode, leaveOpen) { }
    }
}

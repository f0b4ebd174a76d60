// Stand-in for the SilentOrbit ProtocolBuffers runtime (not served by any package registry); written from how the generated messages call it.
using System.IO;

namespace SilentOrbit.ProtocolBuffers
{
    /// <summary>
    /// The simplest <see cref="MemoryStreamStack"/>: every Pop hands out a fresh MemoryStream and
    /// every Push disposes the one given back. No pooling, so it is safe from any thread.
    /// </summary>
    public class AllocationStack : MemoryStreamStack
    {
        public MemoryStream Pop()
        {
            return new MemoryStream();
        }

        public void Push(MemoryStream stream)
        {
            if (stream != null)
                stream.Dispose();
        }

        public void Dispose()
        {
        }
    }
}

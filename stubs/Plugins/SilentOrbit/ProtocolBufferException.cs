// Stand-in for the SilentOrbit ProtocolBuffers runtime (not served by any package registry); written from how the generated messages call it.
using System;

namespace SilentOrbit.ProtocolBuffers
{
    /// <summary>Raised when the bytes being read are not a valid protocol buffer encoding.</summary>
    public class ProtocolBufferException : Exception
    {
        public ProtocolBufferException(string message) : base(message)
        {
        }
    }
}

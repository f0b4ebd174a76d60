// Stand-in for the SilentOrbit ProtocolBuffers runtime (not served by any package registry); written from how the generated messages call it.
namespace SilentOrbit.ProtocolBuffers
{
    /// <summary>A decoded field key: field number and wire type, encoded on the wire as the varint (Field &lt;&lt; 3) | WireType.</summary>
    public class Key
    {
        public uint Field { get; set; }

        public Wire WireType { get; set; }

        public Key(uint field, Wire wireType)
        {
            Field = field;
            WireType = wireType;
        }

        public override string ToString()
        {
            return "[Key: " + Field + ", " + WireType + "]";
        }
    }
}

/*
 * Byte order choice, big or little endian, for network data.
 */
namespace pelvivel
{
    public enum Endian
    {
        Big,
        Little
    }
}

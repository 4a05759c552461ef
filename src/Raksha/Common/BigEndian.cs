namespace Raksha.Common
{
    /// <summary>The 4-byte big-endian lengths that frame raksha messages on the wire.</summary>
    public static class BigEndian
    {
        public static void PutInt(byte[] buffer, int offset, int value)
        {
            // Most significant byte first: 0x01020304 becomes the bytes 01 02 03 04.
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        public static int GetInt(byte[] buffer, int offset)
        {
            // A set top bit in the first byte gives a negative int, so negative values written by
            // PutInt read back unchanged.
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }
}

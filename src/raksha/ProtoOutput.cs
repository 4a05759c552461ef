/*
 * Each Write emits a header, then a value, into one growing stream; arrays and nested records are
 * first written into a separate ProtoOutput so their byte length is known before it is written,
 * and ToArray returns everything written so far.
 */
using System;
using System.IO;
using System.Text;

namespace raksha
{
    /// <summary>
    /// Writes records in the raksha wire format, which follows protobuf: each field is a header
    /// (key &lt;&lt; 3 | wire type) and a value. Integers are varints (the Z forms zig-zag encoded),
    /// floats are four bytes, and strings, records and arrays are length-delimited; an array holds
    /// its elements packed one after another, records and strings each with its own length.
    /// </summary>
    public class ProtoOutput
    {
        /// <summary>
        /// These are protobuf's wire type numbers; ProtoInput.Skip switches on the same constants
        /// to pass over unknown fields.
        /// </summary>
        internal const int Varint = 0;
        internal const int Fixed64 = 1;
        internal const int Delimited = 2;
        internal const int Fixed32 = 5;

        private MemoryStream stream = new MemoryStream();

        public byte[] ToArray()
        {
            return stream.ToArray();
        }

        public void Write(uint key, bool value) { Header(key, Varint); Varint64(value ? 1UL : 0UL); }
        /// <summary>
        /// A negative int is widened to long first, so -1 becomes a ten-byte varint, while WriteZ
        /// stores it in one byte.
        /// </summary>
        public void Write(uint key, int value) { Header(key, Varint); Varint64((ulong)(long)value); }
        public void Write(uint key, uint value) { Header(key, Varint); Varint64(value); }
        public void Write(uint key, long value) { Header(key, Varint); Varint64((ulong)value); }
        public void Write(uint key, ulong value) { Header(key, Varint); Varint64(value); }
        public void Write(uint key, float value) { Header(key, Fixed32); Float(value); }
        public void WriteZ(uint key, int value) { Header(key, Varint); Varint64(ZigZag(value)); }
        public void WriteZ(uint key, long value) { Header(key, Varint); Varint64(ZigZag(value)); }

        public void Write(uint key, string value)
        {
            Header(key, Delimited);
            // A null string is written as an empty one, so the field is still present with length
            // 0.
            Bytes(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        public void Write(uint key, byte[] value)
        {
            Header(key, Delimited);
            Bytes(value);
        }

        /// <summary>A nested record, with its length; a null record is left out.</summary>
        public void Write(uint key, ProtoItem value)
        {
            // Because nothing is written, a reader never reaches this key and keeps whatever value
            // that field already had.
            if (value == null)
            {
                return;
            }
            Header(key, Delimited);
            Bytes(value.ToBytes());
        }

        public void Write(uint key, ProtoItem[] values)
        {
            // A null element is written with zero length, so the element count and order still
            // match the array.
            Packed(key, values.Length, (o, i) => o.Bytes(values[i] != null ? values[i].ToBytes() : new byte[0]));
        }

        public void Write(uint key, string[] values)
        {
            Packed(key, values.Length, (o, i) => o.Bytes(Encoding.UTF8.GetBytes(values[i] ?? string.Empty)));
        }

        public void Write(uint key, bool[] values) { Packed(key, values.Length, (o, i) => o.Varint64(values[i] ? 1UL : 0UL)); }
        public void Write(uint key, int[] values) { Packed(key, values.Length, (o, i) => o.Varint64((ulong)(long)values[i])); }
        public void Write(uint key, uint[] values) { Packed(key, values.Length, (o, i) => o.Varint64(values[i])); }
        public void Write(uint key, long[] values) { Packed(key, values.Length, (o, i) => o.Varint64((ulong)values[i])); }
        public void Write(uint key, float[] values) { Packed(key, values.Length, (o, i) => o.Float(values[i])); }
        public void WriteZ(uint key, int[] values) { Packed(key, values.Length, (o, i) => o.Varint64(ZigZag(values[i]))); }
        public void WriteZ(uint key, long[] values) { Packed(key, values.Length, (o, i) => o.Varint64(ZigZag(values[i]))); }

        private void Packed(uint key, int count, Action<ProtoOutput, int> element)
        {
            // Elements are collected in a separate body first because the length prefix must come
            // before them; an empty array still writes its header and a zero length.
            var body = new ProtoOutput();
            for (int i = 0; i < count; i++)
            {
                element(body, i);
            }
            Header(key, Delimited);
            Bytes(body.ToArray());
        }

        internal static ulong ZigZag(long value)
        {
            // Interleaves signs so small magnitudes stay small: 0 gives 0, -1 gives 1, 1 gives 2
            // and -2 gives 3.
            return (ulong)((value << 1) ^ (value >> 63));
        }

        private void Header(uint key, int wireType)
        {
            // Key 1 with a string gives (1 << 3) | 2 = 10, written as the single byte 0x0A.
            Varint64(((ulong)key << 3) | (uint)wireType);
        }

        private void Bytes(byte[] bytes)
        {
            Varint64((ulong)bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        private void Float(float value)
        {
            // Writes four bytes in BitConverter's machine byte order, the same order
            // ProtoInput.ReadFloat reads back.
            stream.Write(BitConverter.GetBytes(BitConverter.SingleToInt32Bits(value)), 0, 4);
        }

        private void Varint64(ulong value)
        {
            // Uses seven bits per byte, lowest first, with 0x80 marking that more bytes follow:
            // 300 is written as 0xAC 0x02.
            while (value >= 0x80)
            {
                stream.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream.WriteByte((byte)value);
        }
    }
}

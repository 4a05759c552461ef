using System;
using System.Collections.Generic;
using System.Text;

namespace raksha
{
    /// <summary>
    /// Reads what ProtoOutput writes. A length-delimited value is read inside a limit: within it,
    /// ReadFieldHeader returns 0 at the end. The wire type of the last header tells Skip how much
    /// to pass over, so fields that a record does not know are skipped.
    /// </summary>
    public class ProtoInput
    {
        /// <summary>A saved read position and limit, to read a record again from its start.</summary>
        public class CheckpointItem
        {
            internal int position;
            internal int limit;
        }

        private readonly byte[] data;
        private int position;
        private int limit;
        private int wireType;
        private ulong lastHeader;

        public RakshaRoot Root;

        public ProtoInput(byte[] data, RakshaRoot root)
        {
            this.data = data ?? new byte[0];
            this.limit = this.data.Length;
            Root = root;
        }

        /// <summary>A record of type T read from the whole of bytes.</summary>
        public static T FromBytes<T>(byte[] bytes, RakshaRoot root) where T : ProtoItem, new()
        {
            var item = new T();
            var record = item as RakshaItem;
            if (record != null)
            {
                record.Root = root;
            }
            item.ReadFields(new ProtoInput(bytes, root));
            return item;
        }

        /// <summary>The next field's key, or 0 at the end of the current record.</summary>
        public int ReadFieldHeader()
        {
            if (position >= limit)
            {
                return 0;
            }
            lastHeader = Varint64();
            wireType = (int)(lastHeader & 7);
            return (int)(lastHeader >> 3);
        }

        /// <summary>Passes over the value of the field whose header was read last.</summary>
        public void Skip()
        {
            switch (wireType)
            {
                case ProtoOutput.Varint: Varint64(); break;
                case ProtoOutput.Fixed64: Advance(8); break;
                case ProtoOutput.Delimited: Advance(Length()); break;
                case ProtoOutput.Fixed32: Advance(4); break;
                default: throw new FormatException("raksha: unknown wire type " + wireType);
            }
        }

        public bool ReadBool() { return Varint64() != 0; }
        public int ReadInt() { return (int)Varint64(); }
        public uint ReadUint() { return (uint)Varint64(); }
        public long ReadLong() { return (long)Varint64(); }
        public ulong ReadUlong() { return Varint64(); }
        public int ReadIntZ() { return (int)UnZigZag(Varint64()); }
        public long ReadLongZ() { return UnZigZag(Varint64()); }

        public float ReadFloat()
        {
            Advance(4);
            return BitConverter.Int32BitsToSingle(BitConverter.ToInt32(data, position - 4));
        }

        public string ReadString()
        {
            int length = Length();
            Advance(length);
            return Encoding.UTF8.GetString(data, position - length, length);
        }

        public byte[] ReadBytes()
        {
            int length = Length();
            Advance(length);
            var bytes = new byte[length];
            Array.Copy(data, position - length, bytes, 0, length);
            return bytes;
        }

        public string[] ReadStrings() { return ReadPacked(ReadString); }
        public int[] ReadInts() { return ReadNumbers(ReadInt); }
        public uint[] ReadUints() { return ReadNumbers(ReadUint); }
        public int[] ReadIntsZ() { return ReadNumbers(ReadIntZ); }
        public float[] ReadFloats() { return ReadNumbers(ReadFloat); }

        /// <summary>Reads one nested record into item, which keeps the fields it already has.</summary>
        public void ReadObject(ProtoItem item)
        {
            int outer = PushLimit();
            item.ReadFields(this);
            PopLimit(outer);
        }

        /// <summary>Reads one nested record into a new instance of type.</summary>
        public object ReadObject(Type type)
        {
            var item = Create(type);
            ReadObject(item);
            return item;
        }

        /// <summary>Reads an array of records, each a new instance of type.</summary>
        public Array ReadObjects(Type type)
        {
            return ReadObjects(type, input => input.ReadObject(type));
        }

        /// <summary>Reads an array of records, each built by create (a ReadAndCreate that picks the subclass).</summary>
        public Array ReadObjects(Type type, Func<ProtoInput, object> create)
        {
            var items = new List<object>();
            int outer = PushLimit();
            while (position < limit)
            {
                items.Add(create(this));
            }
            PopLimit(outer);
            var array = Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                array.SetValue(items[i], i);
            }
            return array;
        }

        /// <summary>
        /// Enters the nested record at the read position, so its headers can be scanned; the
        /// checkpoint given to RestoreCheckpoint goes back to before it.
        /// </summary>
        public CheckpointItem StartCheckPoint()
        {
            var checkpoint = new CheckpointItem { position = position, limit = limit };
            PushLimit();
            return checkpoint;
        }

        public void RestoreCheckpoint(CheckpointItem checkpoint)
        {
            position = checkpoint.position;
            limit = checkpoint.limit;
        }

        private ProtoItem Create(Type type)
        {
            var withRoot = type.GetConstructor(new[] { typeof(RakshaRoot) });
            return (ProtoItem)(withRoot != null ? withRoot.Invoke(new object[] { Root }) : Activator.CreateInstance(type));
        }

        /// <summary>
        /// A packed array, or numbers written one field each under the same key (as some records
        /// write enum lists): then this field and the ones right after it with the same header.
        /// </summary>
        private T[] ReadNumbers<T>(Func<T> read)
        {
            if (wireType == ProtoOutput.Delimited)
            {
                return ReadPacked(read);
            }
            var items = new List<T> { read() };
            ulong header = lastHeader;
            while (position < limit)
            {
                int start = position;
                if (Varint64() != header)
                {
                    position = start;
                    break;
                }
                items.Add(read());
            }
            return items.ToArray();
        }

        private T[] ReadPacked<T>(Func<T> read)
        {
            var items = new List<T>();
            int outer = PushLimit();
            while (position < limit)
            {
                items.Add(read());
            }
            PopLimit(outer);
            return items.ToArray();
        }

        private int PushLimit()
        {
            int length = Length();
            int outer = limit;
            if (position + length > limit)
            {
                throw new FormatException("raksha: a nested value runs past its record");
            }
            limit = position + length;
            return outer;
        }

        private void PopLimit(int outer)
        {
            position = limit;
            limit = outer;
        }

        private int Length()
        {
            return checked((int)Varint64());
        }

        private void Advance(int count)
        {
            if (count < 0 || position + count > limit)
            {
                throw new FormatException("raksha: data ends inside a value");
            }
            position += count;
        }

        private ulong Varint64()
        {
            ulong value = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                Advance(1);
                byte b = data[position - 1];
                value |= (ulong)(b & 0x7F) << shift;
                if (b < 0x80)
                {
                    return value;
                }
            }
            throw new FormatException("raksha: varint too long");
        }

        private static long UnZigZag(ulong value)
        {
            return (long)(value >> 1) ^ -(long)(value & 1);
        }
    }
}

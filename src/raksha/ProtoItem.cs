namespace raksha
{
    /// <summary>
    /// Base of every record in the raksha format. A record is a list of fields, each a key and a
    /// value; ReadKey takes one field and Write emits them all.
    /// </summary>
    public abstract class ProtoItem
    {
        /// <summary>Reads the value of field _key; a key the record does not know is skipped.</summary>
        protected virtual void ReadKey(int _key, ProtoInput _input)
        {
            _input.Skip();
        }

        /// <summary>Writes the record's fields, without a length of its own.</summary>
        public virtual void Write(ProtoOutput _output)
        {
        }

        public byte[] ToBytes()
        {
            var output = new ProtoOutput();
            Write(output);
            return output.ToArray();
        }

        /// <summary>Reads fields up to the input's current limit.</summary>
        internal virtual void ReadFields(ProtoInput input)
        {
            int key;
            while ((key = input.ReadFieldHeader()) != 0)
            {
                ReadKey(key, input);
            }
        }
    }
}

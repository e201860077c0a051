/*
 * Exposes six bits of a 16-bit bitset as named boolean properties, each reading and writing one
 * bit position through the base class indexer. The two constructors start either from the base
 * default or from a given ushort.
 */
namespace ZalvaLix.AES70
{
    // Bitset 2.1.2.1
    public class OcaObjectSearchResultFlags : OcaBitSet16
    {
        public OcaObjectSearchResultFlags() : base() {}
        public OcaObjectSearchResultFlags(ushort data) : base(data) {}

        /// <summary>
        /// Bit 0; the other properties use bits 1 to 5 in declaration order.
        /// </summary>
        public bool ONo
        {
            get { return this[0]; }
            set { this[0] = value; }
        }

        public bool ClassIdentification
        {
            get { return this[1]; }
            set { this[1] = value; }
        }

        public bool ContainerPath
        {
            get { return this[2]; }
            set { this[2] = value; }
        }

        public bool Role
        {
            get { return this[3]; }
            set { this[3] = value; }
        }

        public bool Label
        {
            get { return this[4]; }
            set { this[4] = value; }
        }

        public bool unused
        {
            get { return this[5]; }
            set { this[5] = value; }
        }
    }
}

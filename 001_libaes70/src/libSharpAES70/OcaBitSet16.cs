/*
 * Wraps a 16-bit unsigned value as a set of bit flags that callers read and change by bit index,
 * convert explicitly to int or ushort, and compare by value.
 */
namespace ZalvaLix.AES70;

public class OcaBitSet16
{
    private ushort data;

    public OcaBitSet16()
    {
        this.data = 0;
    }
    public OcaBitSet16(ushort data)
    {
        this.data = data;
    }
    public void set(ushort data)
    {
        this.data = data;
    }
    public static explicit operator int(OcaBitSet16 bitset)
    {
        return bitset.data;
    }
    public static explicit operator ushort(OcaBitSet16 bitset)
    {
        return bitset.data;
    }
    public bool this[int key]
    {
        get
        {
            // The bit at index key is tested with a shifted mask, so key 3 reads 0x0008; a key of
            // 16 through 31 shifts past the ushort and reads false.
            return (this.data & (1 << key)) != 0;
        }
        set
        {
            if (value)
            {
                this.data |= unchecked((ushort)(1 << key));
            }
            else
            {
                // Clearing ANDs with the inverted mask (key 2 gives 0xFFFB), which leaves the
                // other bits unchanged.
                this.data &= unchecked((ushort)~(1 << key));
            }
        }
    }
    public override int GetHashCode() => data.GetHashCode();
    public override bool Equals(object? o)
    {
        // Equality needs the same runtime type, so a subclass instance never equals a base
        // instance that holds the same bits.
        if (o == null || this.GetType() != o.GetType())
        {
            return false;
        }
        return this.data.Equals(((OcaBitSet16)o).data);
    }
}

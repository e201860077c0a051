/*
 * Carries four floats that describe a media clock rate and converts them to and from OCP1 in a
 * fixed order: NominalRate, PullRange, Accuracy, JitterMax. Each field has a fixed size, so the
 * encoded length never depends on the values. Decoding builds a new object, and encoding writes
 * the current fields. OCP1Decode, OCP1Encode and OCP1EncodedLength must list the same fields in
 * the same order.
 */
namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.44 OcaMediaClockRate
    /// 
    /// Includes nominal rate, and a part-per-million measure of variations. Rates are assumed to be synchronized in case where the NominalRate clock frequency is constant and within the PullRange.
    /// 
    /// </summary>
    public class OcaMediaClockRate : OCP1.IDataType
    {
        public float NominalRate; //00.07
        public float PullRange; //00.08
        public float Accuracy; //00.09
        public float JitterMax; //00.10
        public OcaMediaClockRate() { }
        public OcaMediaClockRate(float NominalRate, float PullRange, float Accuracy, float JitterMax)
        {
            this.NominalRate = NominalRate;
            this.PullRange = PullRange;
            this.Accuracy = Accuracy;
            this.JitterMax = JitterMax;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaClockRate v)
        {
            float NominalRate;
            // Each DecodeSingle call continues from the position the previous call returned.
            // Reordering these lines would silently swap fields on the wire, for example reading
            // the pull range as the nominal rate.
            pos = OCP1.DecodeSingle(buffer, pos, out NominalRate);
            float PullRange;
            pos = OCP1.DecodeSingle(buffer, pos, out PullRange);
            float Accuracy;
            pos = OCP1.DecodeSingle(buffer, pos, out Accuracy);
            float JitterMax;
            pos = OCP1.DecodeSingle(buffer, pos, out JitterMax);
            v = new OcaMediaClockRate(NominalRate, PullRange, Accuracy, JitterMax);
            return pos;
        }
        public uint OCP1EncodedLength()
        {
            uint _len = 0;
            // Four fields of 4 bytes each give 16 bytes for every OcaMediaClockRate.
            _len += 4;
            _len += 4;
            _len += 4;
            _len += 4;
            return _len;
        }
        public static uint OCP1EncodedLength(OcaMediaClockRate v)
        {
            return v.OCP1EncodedLength();
        }
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeSingle(buffer, pos, NominalRate);
            pos = OCP1.EncodeSingle(buffer, pos, PullRange);
            pos = OCP1.EncodeSingle(buffer, pos, Accuracy);
            pos = OCP1.EncodeSingle(buffer, pos, JitterMax);
            return pos;
        }
        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaMediaClockRate v)
        {
            return v.OCP1Encode(buffer, pos);
        }
        public override bool Equals(object o)
        {
            if(o==null || GetType()!=o.GetType())
            {
                return false;
            }
            
            OcaMediaClockRate my = (OcaMediaClockRate) o;
            // float.Equals is used instead of ==, so two NaN fields count as equal and an object
            // always equals itself.
            return  NominalRate.Equals(my.NominalRate) &&
                    PullRange.Equals(my.PullRange) &&
                    Accuracy.Equals(my.Accuracy) &&
                    JitterMax.Equals(my.JitterMax);
        }
        public override int GetHashCode()
        {
            // XOR of the four field hashes. Values with the same fields in a different order can
            // collide, but Equals still tells them apart.
            return NominalRate.GetHashCode() ^ PullRange.GetHashCode() ^ Accuracy.GetHashCode() ^ JitterMax.GetHashCode();
        }
    }
}

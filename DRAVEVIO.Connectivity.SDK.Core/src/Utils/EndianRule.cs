namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    /// <summary>
    /// Byte order of multi-byte values; Little is the short name some decoders use.
    /// </summary>
    public enum EndianRule
    {
        LittleEndian,
        BigEndian,
        Little = LittleEndian
    }
}

/*
 * Kinds of hand-held failure; the codec raises ChecksumMismatch when a stored checksum disagrees.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public enum HandHeldErrorType
    {
        InvalidResponse,
        PacketSizeConflict,
        SequenceMismatch,
        ChecksumMismatch,
        ResponseError,
        FeatureNotSupported
    }
}

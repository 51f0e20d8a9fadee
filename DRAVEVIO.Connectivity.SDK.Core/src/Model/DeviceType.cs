namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    /// <summary>
    /// A kind of device; each subclass has one instance, so types compare by reference.
    /// </summary>
    public abstract class DeviceType
    {
        public abstract string ID { get; }

        /// <summary>
        /// Whether the advertisement carries measurement data.
        /// </summary>
        public virtual bool HasScanData => true;

        public override string ToString() => ID;
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// All three axes instrumented on the CoMo device
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AxisData<T> where T : struct
    {
        /// <summary>
        /// X-Axis
        /// </summary>
        public T X { get; set; }

        /// <summary>
        /// Y-Axis
        /// </summary>
        public T Y { get; set; }

        /// <summary>
        /// Z-Axis
        /// </summary>
        public T Z { get; set; }
    }

    /// <summary>
    /// All three axes instrumented on the CoMo device (float)
    /// </summary>
    public class AxisData : AxisData<float> { }
}

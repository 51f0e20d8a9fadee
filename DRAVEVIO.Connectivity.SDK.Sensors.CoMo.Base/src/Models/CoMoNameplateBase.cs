/*
 * Abstract base of nameplate models, with a flag for "no nameplate set".
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public abstract class CoMoNameplateBase
    {
        /// <summary>
        /// Only code in this assembly can set this; other callers can only read it.
        /// </summary>
        public bool NoNameplateSet { get; internal set; }
    }
}

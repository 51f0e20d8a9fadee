#pragma warning disable
namespace DRAVEVIO.Connectivity.SDK.Sensors.Gateway.Cassia.RefitInternalGenerated
{
    /// <summary>
    /// Marks types and members for the linker to keep. Declaring it in this assembly lets code use
    /// the marker without referencing another library.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1812", Justification = "Automatically generated type")]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate)]
     sealed class PreserveAttribute : global::System.Attribute
    {
        /// <summary>
        /// Fields of this type are preserved whenever the type is preserved. 
        /// </summary>
        public bool AllMembers;
        /// <summary>
        /// Instructs the linker to preserve the method whenever it can preserve the type.
        /// </summary>
        public bool Conditional;
    }
}

#pragma warning restore

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.RefitInternalGenerated
{
    /// <summary>
    /// Marker attribute that only carries two flags; nothing in this class reads them, so any
    /// effect depends on a tool that looks for an attribute by this name.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Event | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : global::System.Attribute
    {
        //
        // Summary:
        //     Flag to indicate whether the decorated member should be explicitly preserved
        public bool AllMembers;
        //
        // Summary:
        //     Flag to indicate whether the decorated element should be explicitly preserved
        public bool Conditional;
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.Command
{
    /// <summary>
    /// Base of the error each sensor family reports to its command listeners.
    /// </summary>
    public abstract class CommandErrorBase
    {
    }
}

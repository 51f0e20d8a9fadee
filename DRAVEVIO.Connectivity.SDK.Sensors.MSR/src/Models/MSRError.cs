/*
 * Empty MSR error type derived from CommandErrorBase; it adds no members.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models
{
    public class MSRError : CommandErrorBase
    { }
}

using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Command
{
    /// <summary>
    /// A step or state of a command flow, with the type of the data sent along with it.
    /// </summary>
    public class FlowEventType
    {
        public FlowEventType(string identifier, Type payloadType = null)
        {
            Identifier = identifier;
            PayloadType = payloadType;
        }

        public string Identifier { get; }

        public Type PayloadType { get; }

        public override string ToString() => Identifier;
    }
}

using System;

namespace ZenroRio.Api
{
    /// <summary>
    /// Names the payload type of a RuntimeAction member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class RuntimeActionPayloadAttribute : Attribute
    {
        public RuntimeActionPayloadAttribute(Type payloadType)
        {
            PayloadType = payloadType;
        }

        public Type PayloadType { get; }
    }
}

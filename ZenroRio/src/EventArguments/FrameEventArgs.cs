using System;

namespace ZenroRio.EventArguments
{
    internal class FrameEventArgs : EventArgs
    {
        public FrameEventType EventType { get; set; }

        public Frame Frame { get; set; }
    }
}

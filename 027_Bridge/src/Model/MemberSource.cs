using System;

namespace BrideDex.Bridge.VisualStudio.Model
{
    [Serializable]
    public class MemberSource
    {
        public ReflectionDisplayItem Member { get; set; }
        public string Source { get; set; }
        public string Error { get; set; }
    }
}

using System;

namespace ZalnoRo.Common.WinRefitInternalGenerated
{
    /// <summary>
    /// Marks the generated Refit client so linkers keep it (part of the Refit generator's output
    /// beside Generated.cs).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
    sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}

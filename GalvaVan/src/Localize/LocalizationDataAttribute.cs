using System;

namespace VELTAFEN.Localize
{
    /// <summary>
    /// Names the string-table key that gives an enum member its shown text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LocalizationDataAttribute : Attribute
    {
        public LocalizationDataAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }
}

using System;

namespace Garlelio.Core.Localization
{
    /// <summary>
    /// Names the resource class and the keys of a property's localized label and description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class LStringAttribute : Attribute
    {
        public LStringAttribute(Type resourceType, string nameKey, string descriptionKey)
        {
            ResourceType = resourceType;
            NameKey = nameKey;
            DescriptionKey = descriptionKey;
        }

        public Type ResourceType { get; }

        public string NameKey { get; }

        public string DescriptionKey { get; }
    }
}

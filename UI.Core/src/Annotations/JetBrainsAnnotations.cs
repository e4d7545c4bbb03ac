using System;

namespace UI.Core.Annotations
{
    /// <summary>
    /// Default combines Access, Assign and InstantiatedWithFixedConstructorSignature, which is
    /// 1|2|4 = 7.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default=Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access=1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default and Itself share the value 1. WithMembers is Itself|Members, which is 1|2 = 3.
        /// </summary>
        Default = 1,
        Itself = 1,
        Members = 2,
        WithMembers = 3
    }

    /// <summary>
    /// The marked element never holds null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Field | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    /// The marked parameter is a path to a file or folder, relative to BasePath when one is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        public PathReferenceAttribute()
        {
        }

        public PathReferenceAttribute(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath { get; private set; }
    }
}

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
}

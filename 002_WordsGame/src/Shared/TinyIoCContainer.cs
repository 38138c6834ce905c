using System.Linq.Expressions;
using System.Runtime.CompilerServices;

#pragma warning disable 1591 // none of the XML for the IoC container

namespace TinyIoC
{
    #region TinyIoC internal classes

    public enum UnregisteredResolutionActions
    {
        /// <summary>
        /// Attempt to resolve type, even if the type isn't registered.
        /// 
        /// Registered types/options will always take precedence.
        /// </summary>
        AttemptResolve,

        /// <summary>
        /// Fail resolution if type not explicitly registered
        /// </summary>
        Fail,

        /// <summary>
        /// Attempt to resolve unregistered type if requested type is generic
        /// and no registration exists for the specific generic parameters used.
        /// 
        /// Registered types/options will always take precedence.
        /// </summary>
        GenericsOnly
    }

    public enum NamedResolutionFailureActions
    {
        /// <summary>
        /// Attempt to resolve unregistered type
        /// </summary>
        AttemptUnnamedResolution,

        /// <summary>
        /// Fail resolution if type not explicitly registered
        /// </summary>
        Fail
    }

    public enum DuplicateImplementationActions
    {
        /// <summary>
        /// Register new if no existing object of the same type AND name are already registered.
        /// </summary>
        RegisterSingle,

        /// <summary>
        /// Register new of no existing objection of the same type, replacing if AND name already registered.
        /// </summary>
        RegisterMultiple,

        /// <summary>
        /// Throw an exception.
        /// </summary>
        Fail
    }
    #endregion
}


#pragma warning restore 1591

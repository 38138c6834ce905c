using System;
using System.Collections.Generic;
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

    /// <summary>
    /// Minimal container with one factory per exact type key and no constructor injection.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        /// <summary>
        /// A later Register of the same type replaces the earlier factory, including any singleton
        /// wrapping.
        /// </summary>
        public RegisterOptions Register<RegisterType>() where RegisterType : class
        {
            // Needs a public parameterless constructor. Every Resolve makes a new instance unless
            // AsSingleton follows.
            _factories[typeof(RegisterType)] = () => Activator.CreateInstance(typeof(RegisterType));
            return new RegisterOptions(this, typeof(RegisterType));
        }

        public RegisterOptions Register<RegisterType>(RegisterType instance) where RegisterType : class
        {
            _factories[typeof(RegisterType)] = () => instance;
            return new RegisterOptions(this, typeof(RegisterType));
        }

        public ResolveType Resolve<ResolveType>() where ResolveType : class
        {
            // Looks up the exact type. An unregistered type throws KeyNotFoundException, and a
            // concrete registration does not resolve through its interface.
            return (ResolveType)_factories[typeof(ResolveType)]();
        }

        public sealed class RegisterOptions
        {
            private readonly TinyIoCContainer _container;
            private readonly Type _type;

            public RegisterOptions(TinyIoCContainer container, Type type)
            {
                _container = container;
                _type = type;
            }

            /// <summary>
            /// Wraps the current factory in a Lazy, so the first Resolve creates the instance and
            /// later calls return that same instance. Lazy's default mode runs the factory only
            /// once, even across threads.
            /// </summary>
            public RegisterOptions AsSingleton()
            {
                var create = _container._factories[_type];
                var instance = new Lazy<object>(create);
                _container._factories[_type] = () => instance.Value;
                return this;
            }
        }
    }
}


#pragma warning restore 1591

/*
 * Flag enums read by code-analysis tooling to treat entities as used even though no direct
 * reference exists, for example types created by a container through reflection. Kind flags say
 * how an entity is used, and target flags say whether the mark covers the entity, its members or
 * both.
 */
using System;

namespace SM.Annotations
{
    /// <summary>
    ///     ImplicitUseKindFlags assigned to types and their members signal that entity marked with attribute
    ///     is used implicitly and should not be reported as unused. Usually, those flags are used if
    ///     container instantiates types by reflection (e.g. in ASP.Net MVC or Monorail applications),
    ///     or if runtime code generation techniques (e.g. LinFu's AOP proxies) are used.
    /// </summary>
    /// <remarks>
    ///     See also <see cref="ImplicitUseTargetFlags"/>.
    /// </remarks>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// This combines Access, Assign and InstantiatedWithFixedConstructorSignature, so 1 | 2 | 4
        /// = 7. C# allows the forward reference to members declared below.
        /// InstantiatedNoFixedConstructorSignature (8) is not included.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Entity marked with this flags will be recognized as implicitly accessed.
        /// </summary>
        Access = 1,

        /// <summary>
        /// Entity marked with this flag will be recognized as implicitly assigned.
        /// For fields and properties - only written, for events - only subscribed.
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Mark a type as instantiated implicitly and its default constructor as used.
        /// Any constructors defined in the type are considered used too.
        /// 
        /// For attributes default constructor is executed implicitly only 
        /// if no constructors are defined in the type. 
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Mark a reference type as instantiated and with all constructors marked as used.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }

    /// <summary>
    ///    ImplicitUseTargetFlags mark declaration as used implicitly by specified target.
    ///    If <see cref="ImplicitUseKindFlags"/> not defined, Default will implied.
    ///    
    /// </summary>
    /// <example>
    ///    Example 1: any class with name ends with "Controller" will be treat as implicitly used. (ex., HomeController, LoginController)
    ///    The <see cref="ImplicitUseTargetFlags.WithMembers"/> will implied the <see cref="ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature"/>
    ///    [AttributeUsageAttribute(AttributeTargets.Class, Inherited = false)]
    ///    [MeansImplicitUse(ImplicitUseTargetFlags.WithMembers)]
    ///    public class ControllerAttribute : Attribute
    ///    {
    ///      
    ///    }
    ///    
    ///    Example 2:
    ///    [UsedImplicitlyAttribute(ImplicitUseTargetFlags.WithMembers)]
    ///    public class PropertyAttribute : Attribute
    ///    {
    ///      
    ///    }
    /// </example>
    /// <see cref="ImplicitUseKindFlags"/> Every type or its members implicitly used could be marked 
    /// with <see cref="MeansImplicitUseAttribute"/> with one or more of this flags (!). 
    /// Any constructors defined in the type are considered used too.
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default has the same value as Itself, which is 1. With two names on one value,
        /// Enum.ToString may return either name.
        /// </summary>
        Default = Itself,
        /// <summary>
        /// Itself and Members (2) are separate bits, so WithMembers is 3.
        /// </summary>
        Itself = 1,
        /// <summary>
        /// Members of entity marked with this flag will be recognized as implicitly used.
        /// </summary>
        Members = 2,
        /// <summary>
        /// Entity marked with this flag and all containing members will be recognized as implicitly used.
        /// </summary>
        WithMembers = Itself | Members
    }
}

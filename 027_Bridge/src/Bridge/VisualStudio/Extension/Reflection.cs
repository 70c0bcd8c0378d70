/*
 * Finds unit tests by attribute: types in an assembly marked [TestClass], and public methods of a
 * type marked [TestMethod]. Both searches include inherited attributes, and GetMethods also
 * returns public methods declared on base types.
 */
namespace BrideDex.Bridge.VisualStudio.Extension
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    ///     Provides reflection extensions.
    /// </summary>
    public static class Reflection
    {
        #region Methods

        /// <summary>
        /// GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
        /// loaded.
        /// </summary>
        internal static IEnumerable<Type> GetUnitTestTypes(this Assembly assembly)
        {
            return
                assembly.GetTypes().Where(
                    type => type.GetCustomAttributes(typeof(TestClassAttribute), true).Length > 0);
        }

        internal static IEnumerable<MethodInfo> GetUnitTestMethods(this Type type)
        {
            return
                type.GetMethods().Where(
                    method => method.GetCustomAttributes(typeof(TestMethodAttribute), true).Length > 0);
        }

        #endregion
    }
}

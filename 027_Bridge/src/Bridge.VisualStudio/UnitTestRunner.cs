using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BrideDex.Bridge.VisualStudio.Reflector;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BrideDex.Bridge.VisualStudio
{
    /// <summary>
    /// Runs one MSTest test method of an assembly as MSTest does: its class's TestInitialize, the method (awaited when it
    /// returns a Task, once per DataRow) and TestCleanup. Each run has an application domain of its own, unloaded after
    /// it, so the assembly is the file as it is now.
    /// </summary>
    public static class UnitTestRunner
    {
        public static DataSet Run(string file, string type, string method)
        {
            var domain = AssemblyReflectionManager.CreateDomain("UnitTest " + file);
            try
            {
                return ((TestRun)domain.CreateInstanceFromAndUnwrap(typeof(TestRun).Assembly.Location, typeof(TestRun).FullName)).Run(file, type, method);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>The run, inside the test's domain: one result row per DataRow, or one.</summary>
        public class TestRun : MarshalByRefObject
        {
            public DataSet Run(string file, string type, string method)
            {
                var result = new DataTable("UnitTest") { Columns = { "Test", "Outcome", { "Duration", typeof(double) }, "Message" } };
                var testClass = Assembly.LoadFrom(file).GetType(type, true);
                var testMethod = testClass.GetMethod(method) ?? throw new Exception($"{type}.{method} not found.");
                var rows = testMethod.GetCustomAttributes<DataRowAttribute>().ToList();
                if (rows.Count == 0)
                {
                    result.Rows.Add(Run(testClass, testMethod, null, $"{type}.{method}"));
                }
                foreach (var row in rows)
                {
                    result.Rows.Add(Run(testClass, testMethod, row.Data, $"{type}.{method} ({row.DisplayName ?? string.Join(", ", row.Data)})"));
                }
                var dataSet = new DataSet("UnitTests");
                dataSet.Tables.Add(result);
                return dataSet;
            }

            /// <summary>Test, outcome, duration and message; a method that can't be invoked fails with the reason.</summary>
            private static object[] Run(Type testClass, MethodInfo testMethod, object[] arguments, string name)
            {
                var expected = testMethod.GetCustomAttribute<ExpectedExceptionAttribute>();
                var watch = Stopwatch.StartNew();
                string outcome = "Passed", message = string.Empty;
                try
                {
                    var instance = Activator.CreateInstance(testClass);
                    Invoke<TestInitializeAttribute>(testClass, instance);
                    try
                    {
                        var thrown = Await(testMethod, instance, arguments);
                        if (expected == null ? thrown != null : !expected.ExceptionType.IsInstanceOfType(thrown))
                        {
                            outcome = "Failed";
                            message = thrown?.Message ?? $"Expected {expected.ExceptionType.Name} was not thrown.";
                        }
                    }
                    finally
                    {
                        Invoke<TestCleanupAttribute>(testClass, instance);
                    }
                }
                catch (Exception error)
                {
                    outcome = "Failed";
                    message = (error.InnerException ?? error).Message;
                }
                return new object[] { name, outcome, watch.Elapsed.TotalMilliseconds, message };
            }

            private static void Invoke<TAttribute>(Type testClass, object instance) where TAttribute : Attribute
            {
                foreach (var step in testClass.GetMethods().Where(m => m.IsDefined(typeof(TAttribute), true)))
                {
                    var thrown = Await(step, instance, null);
                    if (thrown != null)
                    {
                        throw new TargetInvocationException(thrown);
                    }
                }
            }

            /// <summary>
            /// Invokes the method and waits for the Task it returns: what the method threw, or null. A method that
            /// can't be invoked throws.
            /// </summary>
            private static Exception Await(MethodInfo method, object instance, object[] arguments)
            {
                Task task;
                try
                {
                    task = method.Invoke(instance, arguments) as Task;
                }
                catch (TargetInvocationException error)
                {
                    return error.InnerException;
                }
                try
                {
                    task?.GetAwaiter().GetResult();
                    return null;
                }
                catch (Exception error)
                {
                    return error;
                }
            }
        }
    }
}

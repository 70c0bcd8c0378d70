using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BrideDex.Bridge.VisualStudio
{
    /// <summary>
    /// Runs one MSTest test method of an assembly: its class's TestInitialize, the method and TestCleanup.
    /// </summary>
    public static class UnitTestRunner
    {
        public static DataSet Run(string file, string type, string method)
        {
            var result = new DataTable("UnitTest") { Columns = { "Test", "Outcome", { "Duration", typeof(double) }, "Message" } };
            var testClass = Assembly.LoadFrom(file).GetType(type, true);
            var testMethod = testClass.GetMethod(method) ?? throw new Exception($"{type}.{method} not found.");
            var expected = testMethod.GetCustomAttribute<ExpectedExceptionAttribute>();
            var watch = Stopwatch.StartNew();
            string outcome = "Passed", message = string.Empty;
            var instance = Activator.CreateInstance(testClass);
            try
            {
                Invoke<TestInitializeAttribute>(testClass, instance);
                try
                {
                    testMethod.Invoke(instance, null);
                    if (expected != null)
                    {
                        outcome = "Failed";
                        message = $"Expected {expected.ExceptionType.Name} was not thrown.";
                    }
                }
                catch (TargetInvocationException error)
                {
                    if (expected == null || !expected.ExceptionType.IsInstanceOfType(error.InnerException))
                    {
                        outcome = "Failed";
                        message = error.InnerException?.Message;
                    }
                }
                finally
                {
                    Invoke<TestCleanupAttribute>(testClass, instance);
                }
            }
            catch (TargetInvocationException error)
            {
                outcome = "Failed";
                message = error.InnerException?.Message;
            }
            result.Rows.Add($"{type}.{method}", outcome, watch.Elapsed.TotalMilliseconds, message);
            var dataSet = new DataSet("UnitTests");
            dataSet.Tables.Add(result);
            return dataSet;
        }

        private static void Invoke<TAttribute>(Type testClass, object instance) where TAttribute : Attribute
        {
            foreach (var step in testClass.GetMethods().Where(m => m.IsDefined(typeof(TAttribute), true)))
            {
                step.Invoke(instance, null);
            }
        }
    }
}

/*
 * Exposes an HTTP endpoint that turns a request naming a type, a method and parameters into a
 * reflective call of a public static method, and returns whatever comes back in a response. Post
 * resolves the type, checks its namespace against CallableNamespaces, picks a method by name,
 * invokes it without an instance and fills Rows, Success and Message. Errors are logged and
 * reported in the response rather than rethrown.
 */
#pragma warning disable VSTHRD110
#pragma warning disable S1168
#pragma warning disable BENCH03

namespace EvviVio.Bridge.Controllers
{
    using System;
    using System.Linq;
    using System.Web.Http;

    using BrideDex.Aura.Instruments.Extension;

    /// <summary>
    ///     Represents a http responder of the Local API.
    /// </summary>
    public class BridgeController : ApiController
    {
        #region Static Fields

        /// <summary>
        ///     The namespaces whose public static methods a request may call: the Bridge parts, the back office and the file browser.
        /// </summary>
        private static readonly string[] CallableNamespaces = { "BrideDex.Bridge.", "BackOffice.", "BrideDex.Aura.Instruments.FileManager." };

        #endregion

        #region Public Methods and Operators

        public string Get()
        {
            return "test";
        }

        public BrideDex.Aura.Response.Single Post(
            BrideDex.Aura.Request.Single request)
        {
            var response = new BrideDex.Aura.Response.Single();
            try
            {
                var type = Type.GetType(request.Type);
                // Appending a dot makes the prefix test match whole namespace segments, so
                // BrideDex.Bridge.Tools passes while BackOfficeExtra fails; a type with no
                // namespace yields a single dot and never matches.
                if (type == null || !CallableNamespaces.Any(n => (type.Namespace + ".").StartsWith(n, StringComparison.Ordinal)))
                {
                    throw new Exception(
                        string.Format(
                            "{0} not available.",
                            request.Type));
                }
                // Overloads whose parameter count equals the request's sort first, but if none
                // does the first method with that name is still chosen.
                var methodInfo = type.GetMethods().Where(m => m.Name == request.Method)
                    .OrderBy(m => m.GetParameters().Length == request.Parameters.Count ? 0 : 1).FirstOrDefault();
                if (methodInfo == null)
                {
                    throw new Exception(
                        string.Format(
                            "{0}.{1} not available.",
                            request.Type,
                            request.Method));
                }
                // A null target works only for static methods; for an instance method Invoke
                // throws, which the general catch reports.
                var result = methodInfo.Invoke(
                    null,
                    request.Parameters.ToArray());
                var rows = new System.Collections.Generic.List<object>();
                // Only a List<object> is passed through as rows; any other result, including null
                // or other collections, becomes one row.
                if (result is System.Collections.Generic.List<object>)
                {
                    rows = (System.Collections.Generic.List<object>)result;
                }
                else
                {
                    rows.Add(result);
                }
                response.Rows = rows;
                response.Success = true;
            }
            catch (System.Reflection.TargetInvocationException error)
            {
                response.Success = false;
                // The wrapper only signals that the invoked method threw, so its inner exception
                // supplies the message.
                response.Message = error.InnerException.FlatString();
                response.Rows = new System.Collections.Generic.List<object>();
                BrideDex.Bridge.VisualStudio.Bridge.Error.LogError(error);
            }
            catch (Exception error)
            {
                response.Success = false;
                response.Message = error.FlatString();
                response.Rows = new System.Collections.Generic.List<object>();
                BrideDex.Bridge.VisualStudio.Bridge.Error.LogError(error);
            }
            return response;
        }

        #endregion
    }
}

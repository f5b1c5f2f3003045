// A stand-in for PowerPoint (not PowerPoint itself): how its objects reach the library.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace PowerPointStandIn
{
    /// <summary>
    /// The library declares PowerPoint's interfaces as embedded interop types, which no other
    /// assembly can implement at compile time. As PowerPoint's own objects are answered through
    /// IDispatch, each stand-in object is handed out behind a proxy that takes any of those
    /// interfaces and calls the stand-in's member of the same name.
    /// </summary>
    internal class Dispatch : RealProxy, IRemotingTypeInfo
    {
        private readonly object target;

        private Dispatch(object target) : base(target.GetType())
        {
            this.target = target;
        }

        /// <summary>
        /// A stand-in object behind its proxy; any other value as it is.
        /// </summary>
        internal static object Wrap(object value)
        {
            if (value == null || value.GetType().Assembly != typeof(Dispatch).Assembly)
                return value;
            return new Dispatch(value).GetTransparentProxy();
        }

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType == typeof(IEnumerable) || (fromType.IsInterface && fromType.Namespace.StartsWith("Microsoft.Office."));
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = target.GetType().GetMethod(call.MethodName, BindingFlags.Public | BindingFlags.Instance);
            if (method == null)
                return new ReturnMessage(new NotSupportedException("The stand-in has no " + call.MethodName + "."), call);
            object result;
            try
            {
                result = method.Invoke(target, call.Args);
            }
            catch (TargetInvocationException ex)
            {
                return new ReturnMessage(ex.InnerException, call);
            }
            var returnType = ((MethodInfo)call.MethodBase).ReturnType;
            if (result is IEnumerator)
                result = ((IEnumerator)result).AsEnumerable().Select(Wrap).ToList().GetEnumerator();
            else if (returnType.IsEnum)
                result = Enum.ToObject(returnType, result);
            return new ReturnMessage(Wrap(result), null, 0, call.LogicalCallContext, call);
        }
    }

    internal static class EnumeratorExtensions
    {
        internal static System.Collections.Generic.IEnumerable<object> AsEnumerable(this IEnumerator enumerator)
        {
            while (enumerator.MoveNext())
                yield return enumerator.Current;
        }
    }
}

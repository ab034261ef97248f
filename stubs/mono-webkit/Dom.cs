// Stand-in for Mono's browser engine: fetches pages, raises load events, draws nothing.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Mono.WebKit
{
    // Answers any Mono.WebBrowser.DOM interface for the current page: *HTML members
    // give (or set) the page text, Url its address, interface-typed members another
    // view of the same page, and everything else its default value.
    sealed class Dom : RealProxy
    {
        readonly WebBrowser page;

        Dom(Type type, WebBrowser page) : base(type)
        {
            this.page = page;
        }

        public static T Create<T>(WebBrowser page) => (T)new Dom(typeof(T), page).GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            return new ReturnMessage(Answer(method.Name, method.ReturnType, call.Args), null, 0, call.LogicalCallContext, call);
        }

        object Answer(string name, Type type, object[] args)
        {
            if (name.StartsWith("set_") && name.EndsWith("HTML")) page.Html = (string)args[0] ?? "";
            if (name.StartsWith("get_") && name.EndsWith("HTML")) return page.Html;
            if (name == "get_Url") return page.Url;
            if (name == "Equals") return args[0] != null && RemotingServices.IsTransparentProxy(args[0]) && RemotingServices.GetRealProxy(args[0]) is Dom other && other.page == page;
            if (name == "GetHashCode") return RuntimeHelpers.GetHashCode(page);
            if (type.IsInterface) return new Dom(type, page).GetTransparentProxy();
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}

using System;

namespace Tests
{
    /// <summary>
    /// Calls the site's own code in this process, in an application domain of its own with the
    /// tests' configuration: once a test has used System.Web (HttpUtility, as Browser does), Mono
    /// reads appSettings from the web configuration instead, where the code finds no ConnectionString.
    /// </summary>
    public class InProcess : MarshalByRefObject
    {
        /// <summary>Calls the static method of the type with the arguments; its result.</summary>
        public static object Call(Type type, string method, params object[] args)
        {
            AppDomain d = AppDomain.CreateDomain("site-code", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                InProcess p = (InProcess)d.CreateInstanceAndUnwrap(typeof(InProcess).Assembly.FullName, typeof(InProcess).FullName);
                return p.Invoke(type.AssemblyQualifiedName, method, args);
            }
            finally
            {
                AppDomain.Unload(d);
            }
        }

        public object Invoke(string type, string method, object[] args)
        {
            return Type.GetType(type).GetMethod(method).Invoke(null, args);
        }
    }
}

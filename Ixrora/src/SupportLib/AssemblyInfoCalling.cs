/*
 * Reads assembly metadata for the assembly that defines the type argument T. Each string property
 * looks up one assembly-level attribute through GetCallingAssemblyAttribute and projects one of
 * its fields. The version properties instead read the assembly name's Version. Every property
 * repeats the lookup on each access, so nothing is cached.
 */
using System;
using System.Reflection;

namespace Ixrora.SupportLib
{
    public class AssemblyInfoCalling<T>
    {
        public AssemblyInfoCalling( int traceLevel = 4 )
        {
            // StackTraceLevel is static, so it is shared by every instance with the same T, and
            // the most recent construction overwrites it.
            AssemblyInfoCalling<T>.StackTraceLevel = traceLevel;
        }
        public string Company       { get { return GetCallingAssemblyAttribute<AssemblyCompanyAttribute>(     (a) => { return a.Company; } ); } }
        public string Product   { get { return GetCallingAssemblyAttribute<AssemblyProductAttribute>(    (a) => { return a.Product;      } ); } }
        public string Copyright   { get { return GetCallingAssemblyAttribute<AssemblyCopyrightAttribute>(    (a) => { return a.Copyright;    } ); } }
        public string Trademark     { get { return GetCallingAssemblyAttribute<AssemblyTrademarkAttribute>(  (a) => { return a.Trademark;  } ); } }
        public string Title     { get { return GetCallingAssemblyAttribute<AssemblyTitleAttribute>(  (a) => { return a.Title;  } ); } }
        public string Description   { get { return GetCallingAssemblyAttribute<AssemblyDescriptionAttribute>(  (a) => { return a.Description;  } ); } }
        public string Configuration { get { return GetCallingAssemblyAttribute<AssemblyConfigurationAttribute>(  (a) => { return a.Configuration;  } ); } }
        public string FileVersion   { get { return GetCallingAssemblyAttribute<AssemblyFileVersionAttribute>(  (a) => { return a.Version;  } ); } }
        /// <summary>
        /// This is static, so it works without an instance. The string version properties below
        /// call it each time they are read.
        /// </summary>
        public static Version Version { 
            get
            {
                Assembly asm = GetAssembly( AssemblyInfoCalling<T>.StackTraceLevel );
                if(asm!=null)
                {
                    return asm.GetName().Version;
                }
                // The fallback Version() is 0.0 with Build and Revision of -1, so VersionBuild and
                // VersionRevision would then read "-1".
                return new Version();
            } 
        }
        public string VersionFull   { get { return Version.ToString(); } }
        public string VersionMajor   { get { return Version.Major.ToString(); } }
        public string VersionMinor   { get { return Version.Minor.ToString(); } }
        public string VersionBuild   { get { return Version.Build.ToString(); } }
        public string VersionRevision   { get { return Version.Revision.ToString(); } }


        public static int StackTraceLevel { set; get; }

        /// <summary>
        /// Returns an empty string when the assembly or the requested attribute is absent, and
        /// otherwise returns the selector's result.
        /// </summary>
        private string GetCallingAssemblyAttribute<T0>(Func<T0,string> value) where T0 : Attribute
        {
            Assembly asm = GetAssembly( AssemblyInfoCalling<T>.StackTraceLevel );
            if(asm==null)
            {
                return String.Empty;
            }
            T0 attribute = (T0)Attribute.GetCustomAttribute(asm, typeof(T0));
            if(attribute==null)
            {
                return String.Empty;
            }
            return value(attribute);
        }

        private static Assembly GetAssembly( int stackTraceLevel )
        {
            return typeof(T).Assembly;
        }

    }
}

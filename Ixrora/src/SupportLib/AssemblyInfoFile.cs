/*
 * Reads Win32 file version details for an assembly on disk given by path. Every property reloads
 * the assembly with Assembly.LoadFrom and reads FileVersionInfo from its Location, so each read
 * touches the file.
 */
using System;
using System.Reflection;
using System.Diagnostics;

namespace Ixrora.SupportLib
{
    public class AssemblyInfoFile
    {
        private string m_file_name = null;

        public AssemblyInfoFile( string file_name )
        {
            m_file_name = file_name;
        }

        public string Company       { get { return GetFileVersionInfo().CompanyName;   } }
        public string Copyright     { get { return GetFileVersionInfo().LegalCopyright; } }
        public string Trademark     { get { return GetFileVersionInfo().LegalTrademarks; } }
        public string ProductName   { get { return GetFileVersionInfo().ProductName;   } }
        public string Description   { get { return GetFileVersionInfo().FileDescription;   } }
        public string FileVersion   { get { return GetFileVersionInfo().FileVersion;   } }
        public string ProductVersion   { get { return GetFileVersionInfo().ProductVersion;  } }
        public string ProductVersion_Major   { get { return GetFileVersionInfo().ProductMajorPart.ToString();  } }
        public string ProductVersion_Minor   { get { return GetFileVersionInfo().ProductMinorPart.ToString();  } }

        /// <summary>
        /// Any exception from loading is swallowed and reported as false, so callers can probe a
        /// path before reading the properties, which would throw instead.
        /// </summary>
        public bool IsValidAssembly      { get { try { if(GetAssembly()!=null) { return true; } } catch(Exception) { } return false; } }

        private Assembly GetAssembly()
        {
            // Assembly.LoadFrom throws on a missing or invalid file rather than returning null, so
            // IsValidAssembly catches those cases and returns false.
            return Assembly.LoadFrom( m_file_name );
        }

        private System.Diagnostics.FileVersionInfo GetFileVersionInfo()
        {
            Assembly asm = GetAssembly();
            if(asm==null)
            {
                throw new Exception("Invalid assembly file_name=" + m_file_name);
            }
            // Version data comes from the version resource of the file at the loaded assembly's
            // Location, not from its assembly attributes.
            return  System.Diagnostics.FileVersionInfo.GetVersionInfo( asm.Location );
        }

    }
}

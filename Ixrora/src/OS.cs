/*
 * Reports which .NET runtime is executing and finds the user's documents folder. Mono is detected
 * by looking up the "Mono.Runtime" type. Under Mono the path is built as a "Documents" subfolder
 * of the Personal folder; otherwise the MyDocuments special folder is used.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;


namespace Ixrora{
namespace SupportLib{
    public class OS
    {
        public static bool IsRunningOnMono()
        {
            return Type.GetType ("Mono.Runtime") != null;
        }
        public static bool IsMicrosoftCLR()
        {
            // A case-sensitive substring test on the runtime install directory path.
            return (RuntimeEnvironment.GetRuntimeDirectory().Contains("Microsoft"));
        }
        public static string GetMyDocumentsDirectory()
        {
            string dir = "";
            if(OS.IsRunningOnMono())
            {
                // On linux, Environment.SpecialFolder.MyDocuments is not defined
                dir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),"Documents");
            }
            else
            {
                dir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            }
            return dir;
        }
    }
}}

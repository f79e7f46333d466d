/*
 * Adds a string extension method that returns the string in upper case.
 */
using System;

namespace Usersoftware.FrmExtensions
{
    public static class MyExtensions
    {
        public static string TittleToUpper(this string str)
        {
            return str.ToUpper();
        }
    }
}

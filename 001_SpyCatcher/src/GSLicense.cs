/*
 * Declares P/Invoke bindings to six functions exported by the native format.dll. The library is
 * loaded on the first call, and callers marshal arguments and interpret the results themselves.
 */
using System;
using System.Runtime.InteropServices;

namespace SpyCatcher
{
    class GSLicense
    {
        [DllImport("format.dll")]
        public static extern uint Format1(string path);

        [DllImport("format.dll")]
        public static extern double Format2();

        [DllImport("format.dll")]
        public static extern double Format3();

        [DllImport("format.dll")]
        public static extern int Format4();

        /// <summary>
        /// Format5 and Format6 take an unmanaged buffer pointer and a character count, and update
        /// charsNeeded in place.
        /// </summary>
        [DllImport("format.dll")]
        public static extern bool Format5(IntPtr orderNumber, uint numChars, ref uint charsNeeded);

        [DllImport("format.dll")]
        public static extern bool Format6(IntPtr email, uint numChars, ref uint charsNeeded);
    }
}

namespace SpyCatcher
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    class AssocQuery
    {
        [DllImport("Shlwapi.dll", EntryPoint = "AssocQueryString", SetLastError = true)]
        private static extern uint AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In, Out] ref uint pcchOut);

        /// <summary>
        /// Launches the user's default browser.
        /// </summary>
        /// <param name="arg">The command-line arguments, if any, to add to the default browser.</param>
        /// <exception cref="System.Exception">Could not find default browser.</exception>
        public static void LaunchBrowser(string arg)
        {
            // The length is counted in characters and matches the buffer capacity, so the shell
            // can fill at most 1024 characters.
            uint cchOut = 1024;
            StringBuilder pszOut = new StringBuilder((int)cchOut);

            // Asks the shell which executable handles the "open" verb for the http scheme.
            AssocQueryString(AssocF.None, AssocStr.Executable, "http", "open", pszOut, ref cchOut);

            System.Diagnostics.Process.Start(pszOut.ToString(), arg);
        }
    }
}

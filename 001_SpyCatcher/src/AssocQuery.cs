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
            string browser = null;

            // Asks the shell which executable handles the "open" verb for the http scheme.
            try
            {
                if (AssocQueryString(AssocF.None, AssocStr.Executable, "http", "open", pszOut, ref cchOut) == 0)
                    browser = pszOut.ToString();
            }
            catch (DllNotFoundException) {}
            catch (EntryPointNotFoundException) {}

            // No shell association to ask (not Windows): the desktop's opener launches the browser.
            if (String.IsNullOrEmpty(browser))
                browser = "xdg-open";

            System.Diagnostics.Process.Start(browser, arg);
        }
    }
}

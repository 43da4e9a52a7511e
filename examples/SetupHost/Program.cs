using System;
using System.Collections;
using System.Configuration.Install;
using EltaTor.SetupAction;

namespace SetupHost
{
    /// <summary>
    /// Does InstallUtil's part for the installer action: builds the InstallContext from the
    /// command line (/Base=... /User=... /Pass=..., /u to uninstall) and calls Install or Uninstall.
    /// Mono's InstallContext keeps the slash in each key and lowercases the values, so the
    /// parameters are set here as InstallUtil sets them.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var desinstalar = Array.Exists(args, a => a == "/u" || a == "/uninstall");
            var contexto = new InstallContext();
            foreach (var arg in args)
            {
                var igual = arg.IndexOf('=');
                if (igual > 1) contexto.Parameters[arg.Substring(1, igual - 1)] = arg.Substring(igual + 1);
            }
            var acciones = new Actions { Context = contexto };
            try
            {
                if (desinstalar) acciones.Uninstall(null);
                else acciones.Install(new Hashtable());
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.GetBaseException().Message);
                return 1;
            }
        }
    }
}

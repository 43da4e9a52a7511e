/*
 * Runs the installer host as a separate Mono process inside a per-test temporary copy of its net48
 * output. The tests check what it leaves behind: the connection string in appsettings.json, and
 * the commands and service state that the sc.exe from the stubs folder writes to the SC_STATE file
 * and its .log. Each test instance gets its own folder, so tests share no files.
 */
using System.Diagnostics;

namespace EltaTor.Tests;

/// <summary>
/// The installer action, run by its host under Mono in a temporary copy of the
/// host's output, with the sc.exe stand-in first on PATH.
/// </summary>
public class InstaladorTests
{
    private static readonly string Raiz = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    private readonly string _carpeta = Directory.CreateTempSubdirectory("instalador-").FullName;
    private string Servicios => Path.Combine(_carpeta, "sc-services");

    public InstaladorTests()
    {
        // Takes the first net48 folder found under the host's bin. Only top-level files are
        // copied.
        var salida = Directory.GetDirectories(Path.Combine(Raiz, "examples/SetupHost/bin"), "net48", SearchOption.AllDirectories).First();
        foreach (var archivo in Directory.GetFiles(salida)) File.Copy(archivo, Path.Combine(_carpeta, Path.GetFileName(archivo)));
    }

    private int Ejecutar(params string[] argumentos)
    {
        var inicio = new ProcessStartInfo("mono", ["SetupHost.exe", .. argumentos]) { WorkingDirectory = _carpeta, RedirectStandardOutput = true, RedirectStandardError = true };
        // Colon is the Unix PATH separator, matching the Mono run.
        inicio.Environment["PATH"] = Path.Combine(Raiz, "stubs") + ":" + inicio.Environment["PATH"];
        inicio.Environment["SC_STATE"] = Servicios;
        using var proceso = Process.Start(inicio);
        proceso.WaitForExit();
        return proceso.ExitCode;
    }

    /// <summary>The action starts sc.exe without waiting for it, so its commands are awaited here.</summary>
    private string[] Comandos(int cuantos)
    {
        var log = Servicios + ".log";
        // Polls up to 100 times at 100 ms, about ten seconds, until the log has enough lines. It
        // then waits 200 ms for late lines and returns an empty array when no log exists. With
        // cuantos = 0 and no log, it waits the full ten seconds.
        for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < cuantos); i++) Thread.Sleep(100);
        Thread.Sleep(200);
        return File.Exists(log) ? File.ReadAllLines(log) : [];
    }

    private string Configuracion => File.ReadAllText(Path.Combine(_carpeta, "appsettings.json"));

    [Fact]
    public void Install_escribe_la_cadena_y_crea_el_servicio()
    {
        Ejecutar(@"/Base=HOST\\INSTANCE", "/User=usuario", "/Pass=clave");

        Assert.Contains(@"user id=usuario;data source=HOST\\INSTANCE;persist security info=True;password=clave;", Configuracion);
        // binPath joins the temp folder with a backslash-prefixed exe name, so the expected string
        // mixes separators.
        Assert.Equal("create ServicioIdeaChatBot binPath=" + _carpeta + @"\EltaTor.Web.exe start=auto DisplayName=Servicio de chatbot WhatsApp ContPAQi", Comandos(1)[0]);
        Assert.StartsWith("ServicioIdeaChatBot\tSTOPPED\t", File.ReadAllText(Servicios));
    }

    [Fact]
    public void Uninstall_detiene_y_borra_el_servicio()
    {
        Ejecutar("/Base=HOST", "/User=sa", "/Pass=x");
        Comandos(1);
        Ejecutar("/u");

        var comandos = Comandos(3);
        Assert.Contains("stop ServicioIdeaChatBot", comandos);
        Assert.Contains("delete ServicioIdeaChatBot", comandos);
        Assert.Equal("", File.ReadAllText(Servicios));
    }

    [Fact]
    public void Install_sin_Pass_se_detiene_antes_de_escribir()
    {
        var antes = Configuracion;

        // A nonzero exit, an unchanged appsettings.json and no sc.exe log show that the run
        // without /Pass stopped before writing anything.
        Assert.NotEqual(0, Ejecutar("/Base=HOST", "/User=sa"));
        Assert.Equal(antes, Configuracion);
        Assert.Empty(Comandos(0));
    }
}

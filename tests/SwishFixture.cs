using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Points brileRix at a Swish host stand-in on this machine: the registry values it reads and a
/// client certificate whose password is OrgNr + RegId.
/// </summary>
static class SwishFixture
{
    public const string OrgNr = "5560001234", RegId = "01", SwishNr = "1230001234";
    public static readonly SwishHostStub.SwishHost Host;

    static SwishFixture()
    {
        string certs = Path.Combine(Path.GetTempPath(), "brilerix-tests");
        Directory.CreateDirectory(certs);
        Run("req -x509 -newkey rsa:2048 -nodes -keyout till.key -out till.pem -subj /CN=till -days 30", certs);
        Run("pkcs12 -export -in till.pem -inkey till.key -out till.p12 -passout pass:" + OrgNr + RegId + " -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1", certs);
        Host = new SwishHostStub.SwishHost(DorriRoSession.FreePort());
        Host.Start();
        Host.PointClientHere(OrgNr, RegId, certs, "till.p12");
    }

    static void Run(string arguments, string folder)
    {
        var process = Process.Start(new ProcessStartInfo("openssl", arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true });
        process.StandardError.ReadToEnd();
        process.WaitForExit();
        if (process.ExitCode != 0) throw new Exception("openssl " + arguments);
    }
}

// SQL Server stand-in for running and testing the program here, where no SQL Server can be had.
// It listens on 127.0.0.1 (port 1433, or --port N), speaks the part of the TDS protocol that
// System.Data.SqlClient uses (PRELOGIN with TLS, LOGIN7, SQL batches, RPC calls), and keeps one
// database in memory, loaded at start from the SQL scripts named on the command line:
//   dotnet SqlServer.dll [--port N] schema.sql [more.sql ...]
// Sql.cs runs the statement forms the program sends; each one is printed with its row count.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SqlServer;

public static class Program
{
    public static int Main(string[] args)
    {
        var port = 1433;
        var db = new Database();
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port")
                port = int.Parse(args[++i]);
            else
                db.RunScript(File.ReadAllText(args[i]));
        }
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var selfSigned = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        var certificate = X509CertificateLoader.LoadPkcs12(selfSigned.Export(X509ContentType.Pfx), null);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new TdsSession(client, db, certificate).Run()) { IsBackground = true }.Start();
        }
    }
}

// Stand-in for the game's gift-code server (not its code): an HTTPS server on 127.0.0.1 that answers
// GiftCodeManager's form post (game_id, gift_code, time_stamp, hash) with "statusCode;opCode": 0 and the
// code's opCode from codes.txt, 1 a code not there, 2 codes.txt unreadable, 3 a wrong hash or game id,
// 4 a field missing or a code not of 9 digits. Any other request gets 404.
// The game reaches it as its HTTPS proxy: the stand-in answers the CONNECT itself and speaks TLS with a
// self-signed certificate for giftcode.example, made at start and written to giftcode-cert.pem in the
// working folder, for the game to trust through SSL_CERT_FILE.
// Run: dotnet run --project stubs/GiftCodeServer -- [PORT]   (default 8087)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

public static class GiftCodeServer
{
    private const string GameId = "1", Salt = "YOUR_HASH_SALT";
    private static readonly X509Certificate2 certificate = MakeCertificate();

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8087;
        Start(port);
        Console.WriteLine("Gift-code server on 127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    // Serves one request at a time on a background thread until the listener is stopped.
    public static TcpListener Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        try { Serve(Tunnel(client)); }
                        catch (Exception e) when (e is IOException || e is System.Security.Authentication.AuthenticationException)
                        {
                            Console.WriteLine(e.Message);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // stopped
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    private static X509Certificate2 MakeCertificate()
    {
        var request = new CertificateRequest("CN=giftcode.example", ECDsa.Create(ECCurve.NamedCurves.nistP256), HashAlgorithmName.SHA256);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("giftcode.example");
        request.CertificateExtensions.Add(names.Build());
        X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        File.WriteAllText("giftcode-cert.pem", made.ExportCertificatePem());
        return made;
    }

    // The proxy's CONNECT request and its headers, the answer that the tunnel is open, then TLS inside it.
    public static Stream Tunnel(TcpClient client)
    {
        NetworkStream stream = client.GetStream();
        var reader = new StreamReader(stream, Encoding.ASCII);
        string connect = reader.ReadLine() ?? "";
        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
        if (!connect.StartsWith("CONNECT ")) throw new IOException("not a CONNECT request: " + connect);
        byte[] open = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
        stream.Write(open, 0, open.Length);
        var tls = new SslStream(stream);
        tls.AuthenticateAsServer(certificate);
        return tls;
    }

    // The request line, the headers, then a form body of Content-Length bytes.
    private static void Serve(Stream stream)
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        string[] request = (reader.ReadLine() ?? "").Split(' ');
        int length = 0;
        for (string line; !string.IsNullOrEmpty(line = reader.ReadLine());)
        {
            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
        }
        var body = new char[length];
        reader.ReadBlock(body, 0, length);
        bool known = request.Length == 3 && request[0] == "POST" && request[1].EndsWith("/process_giftcode.php");
        string answer = known ? Answer(Form(new string(body))) : "";
        Console.WriteLine(string.Join(" ", request.Take(2)) + " -> " + (known ? answer : "404"));
        byte[] bytes = Encoding.ASCII.GetBytes("HTTP/1.1 " + (known ? "200 OK" : "404 Not Found") + "\r\nContent-Type: text/plain\r\n" +
            "Content-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n" + answer);
        stream.Write(bytes, 0, bytes.Length);
    }

    private static Dictionary<string, string> Form(string body)
    {
        var form = new Dictionary<string, string>();
        foreach (string[] pair in body.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2))
            form[WebUtility.UrlDecode(pair[0])] = WebUtility.UrlDecode(pair[1]);
        return form;
    }

    private static string Answer(Dictionary<string, string> form)
    {
        string id, code, time, hash;
        if (!form.TryGetValue("game_id", out id) || !form.TryGetValue("gift_code", out code) || !form.TryGetValue("time_stamp", out time)
            || !form.TryGetValue("hash", out hash) || code.Length != 9 || !code.All(char.IsAsciiDigit) || !long.TryParse(time, out _))
            return "4;-1";
        if (id != GameId || hash != Sha256(time + id + code + Salt)) return "3;-1";
        Dictionary<string, int> codes;
        try
        {
            codes = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "codes.txt"))
                .Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .ToDictionary(p => p[0], p => int.Parse(p[1]));
        }
        catch (Exception)
        {
            return "2;-1";
        }
        int opCode;
        return codes.TryGetValue(code, out opCode) ? "0;" + opCode : "1;-1";
    }

    private static string Sha256(string text)
    {
        return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }
}

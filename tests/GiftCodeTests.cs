/*
 * Exercises the Payment scene's gift-code keypad end to end. Keys are sent as screen taps, and
 * requests leave through the HTTPS_PROXY address, which is set once for the whole process. Local
 * TcpListeners on that port answer the requests. One test types a code with a backspace and checks
 * the reward. The other walks the notices for a wrong code, a repeat inside 3 seconds, an empty
 * code, a refused connection, an empty body and a garbled body, then checks that no balance moved.
 * 180 frames pass before each later Confirm, so the 3-second wait has run out.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Gift codes typed on the Payment scene's keypad, sent to the gift-code server stand-in through HTTPS_PROXY.
public class GiftCodeTests : HostTest
{
    /// <summary>
    /// Confirm and Cancel sit at x 427, one column right of digit 4 (52 + 4 * 75 = 352), on the
    /// first and second key rows. Backspace sits above the rows, at y 62.
    /// </summary>
    private const string Confirm = "tap 427 182", Cancel = "tap 427 257", Backspace = "tap 427 62";

    // HttpClient reads HTTPS_PROXY once a process, so every test here uses this one free loopback port. The
    // stand-in's certificate is trusted through SSL_CERT_FILE (tests.runsettings).
    private static readonly int port = ProxyPort();

    private static int ProxyPort()
    {
        // Port 0 lets the OS pick a free port. The listener stops at once, so GiftCodeServer.Start
        // and AnswerOnce can bind that same port later.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int p = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Environment.SetEnvironmentVariable("HTTPS_PROXY", "http://127.0.0.1:" + p);
        return p;
    }

    private static string[] Keys(string digits)
    {
        // Digits 0 to 4 form the row at y 182, and 5 to 9 the row at y 257, with keys 75 pixels
        // apart. For example, '7' gives x = 52 + 2 * 75 = 202 and y = 182 + 75 = 257.
        return digits.Select(c => c - '0').Select(d => "tap " + (52 + d % 5 * 75) + " " + (182 + d / 5 * 75)).ToArray();
    }

    /// <summary>
    /// Single throws unless exactly one GUI label is drawn, so each check also shows that no other
    /// notice is up.
    /// </summary>
    private static string Notice { get { return Player.guiLabels.Single(); } }

    [Fact]
    public void ARightCodeTypedOnTheKeypadAddsItsRewardAndShowsTheResult()
    {
        TcpListener server = GiftCodeServer.Start(port);
        try
        {
            Run("click HeaderPanel buyMoreZombie", "click PaymentMenu chooseGiftCodePanel");
            Run(Keys("28461905"));
            // Backspace drops the trailing 5, so the code sent is 284619053.
            Run(Backspace);
            Run(Keys("53"));
            Run(Confirm, "frames 1");
            Assert.Equal("Result: successful\nYou have received 40000 zombies", Notice);
            Assert.Equal(40000, (int)Profile.zombie);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void WrongShortTooFastUnansweredEmptyAndGarbledShowTheirNoticeAndGrantNothing()
    {
        Run("load Payment", "click PaymentMenu chooseGiftCodePanel");
        TcpListener server = GiftCodeServer.Start(port);
        try
        {
            Run(Keys("111111111"));
            Run(Confirm, "frames 1");
            Assert.Equal("Result: gift code is wrong\n", Notice);
            // Confirming again with no frames in between trips the 3-second limit.
            Run(Confirm, "frames 1");
            Assert.Equal("Error: you enter giftcode too fast\nYou have to wait at least 3 seconds", Notice);

            // Cancel clears the input and closes the keypad; an empty code is a bad request.
            Run("frames 180", Cancel, "frames 1");
            Assert.Empty(Player.guiLabels);
            Run("click PaymentMenu chooseGiftCodePanel", Confirm, "frames 1");
            Assert.Equal("Result: request is in bad format\n", Notice);
        }
        finally
        {
            server.Stop();
        }
        // With the server stopped, nothing listens on the proxy port, so the connection is
        // refused.
        Run("frames 180", Confirm, "frames 1");
        Assert.StartsWith("Error: Connection refused", Notice);

        AnswerOnce("");
        Run("frames 180", Confirm, "frames 1");
        Assert.Equal("Error: response is empty", Notice);
        // The reply text "0;x" cannot be read as a result.
        AnswerOnce("0;x");
        Run("frames 180", Confirm, "frames 1");
        Assert.Equal("Result: response is in bad format\n", Notice);
        // Coins and zombies stay at 0 and fuel stays at its full 10 after every failure.
        Assert.Equal((0, 0, 10), ((int)Profile.coin, (int)Profile.zombie, (int)Profile.fuel));
        // The 3 seconds count on across a new level.
        Run("load Payment", "click PaymentMenu chooseGiftCodePanel", "frames 180", Confirm, "frames 1");
        Assert.StartsWith("Error: Connection refused", Notice);
    }

    // A server that answers the next request with this text, as no stand-in would.
    private static void AnswerOnce(string text)
    {
        // Binds the same port the client's proxy points at. It takes one connection and then stops
        // listening, so the next request is refused again.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                listener.Stop();
                // The stream that GiftCodeServer.Tunnel returns is read as an HTTP request: header
                // lines up to the blank one, then a body of Content-Length characters.
                Stream stream = GiftCodeServer.Tunnel(client);
                var reader = new StreamReader(stream);
                int length = 0;
                for (string line; (line = reader.ReadLine()) != "";)
                {
                    // Substring(15) skips the 15 characters of "Content-Length:", and int.Parse
                    // accepts the space that follows.
                    if (line.StartsWith("Content-Length:")) length = int.Parse(line.Substring(15));
                }
                // The body is read and thrown away, so the reply follows a fully consumed request.
                reader.ReadBlock(new char[length], 0, length);
                var writer = new StreamWriter(stream);
                // Content-Length is text.Length in chars, which equals the byte count for the
                // ASCII replies used here.
                writer.Write("HTTP/1.1 200 OK\r\nContent-Length: " + text.Length + "\r\nConnection: close\r\n\r\n" + text);
                writer.Flush();
            }
        });
    }
}

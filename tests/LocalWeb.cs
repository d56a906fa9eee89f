/*
 * Reserves a free loopback port, serves it with an HttpListener whose background task answers
 * every request with the constructor's status, and names the address in WWW_BASE_URL once it runs.
 * Dispose closes the listener, which ends the task, and clears the variable.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// A web server on this machine that answers every request with the status, at the address that WWW_BASE_URL
    /// then names. Made before the Play that uses it.
    /// </summary>
    public sealed class LocalWeb : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private int _requests;

        public LocalWeb(int status)
        {
            // Port 0 lets the system pick a free port, which is read back and released for the
            // HttpListener to bind.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _listener.Prefixes.Add(url);
            _listener.Start();
            Task.Run(() =>
            {
                // The increment runs only after a response is closed, so Requests counts answered
                // requests.
                for (HttpListenerContext context; _listener.IsListening; Interlocked.Increment(ref _requests))
                {
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    context.Response.StatusCode = status;
                    context.Response.Close();
                }
            });
            Environment.SetEnvironmentVariable("WWW_BASE_URL", url);
        }

        public int Requests
        {
            get { return _requests; }
        }

        public void Dispose()
        {
            _listener.Close();
            Environment.SetEnvironmentVariable("WWW_BASE_URL", null);
        }
    }
}

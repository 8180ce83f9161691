// Stand-in HTTP listener shared by the stand-in servers: HTTP/1.1 on STANDIN_HOST:STANDIN_HTTP_PORT
// (default 127.0.0.1:18080). Servers add routes by path prefix; the longest matching prefix answers.
// Each connection carries one request (the answer closes it). It does not look at the Host header, so
// requests that name another host reach it too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class HttpServer
{
    static readonly List<KeyValuePair<string, Func<HttpRequest, HttpResponse>>> routes = new List<KeyValuePair<string, Func<HttpRequest, HttpResponse>>>();
    static TcpListener listener;

    public static string Host
    {
        get { return Environment.GetEnvironmentVariable("STANDIN_HOST") ?? "127.0.0.1"; }
    }

    public static int Port
    {
        get { return int.Parse(Environment.GetEnvironmentVariable("STANDIN_HTTP_PORT") ?? "18080"); }
    }

    /// <summary>
    /// Adds (or replaces) the handler of the paths that start with pathPrefix.
    /// </summary>
    public static void Route(string pathPrefix, Func<HttpRequest, HttpResponse> handler)
    {
        lock (routes)
        {
            routes.RemoveAll(r => r.Key == pathPrefix);
            routes.Add(new KeyValuePair<string, Func<HttpRequest, HttpResponse>>(pathPrefix, handler));
        }
    }

    /// <summary>
    /// Starts listening, once; later calls do nothing.
    /// </summary>
    public static void Start()
    {
        lock (routes)
        {
            if (listener != null) return;
            listener = new TcpListener(IPAddress.Parse(Host), Port);
            listener.Start();
        }
        Thread thread = new Thread(AcceptLoop);
        thread.IsBackground = true;
        thread.Name = "HttpServer";
        thread.Start();
        Console.WriteLine("HTTP stand-in listening on " + Host + ":" + Port);
    }

    static void AcceptLoop()
    {
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            ThreadPool.QueueUserWorkItem(_ => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                Stream stream = client.GetStream();
                HttpRequest request = Read(stream);
                if (request == null) return;
                HttpResponse response;
                try
                {
                    Func<HttpRequest, HttpResponse> handler = Find(request.Path);
                    response = handler != null ? handler(request) : HttpResponse.Text(404, "No route for " + request.Path);
                }
                catch (Exception e)
                {
                    Console.WriteLine("HTTP " + request.Path + ": " + e);
                    response = HttpResponse.Text(500, e.Message);
                }
                Write(stream, response);
            }
            catch (IOException)
            {
            }
        }
    }

    static Func<HttpRequest, HttpResponse> Find(string path)
    {
        lock (routes)
        {
            Func<HttpRequest, HttpResponse> best = null;
            int bestLength = -1;
            foreach (KeyValuePair<string, Func<HttpRequest, HttpResponse>> route in routes)
            {
                if (path.StartsWith(route.Key, StringComparison.Ordinal) && route.Key.Length > bestLength)
                {
                    best = route.Value;
                    bestLength = route.Key.Length;
                }
            }
            return best;
        }
    }

    static HttpRequest Read(Stream stream)
    {
        string requestLine = ReadLine(stream);
        if (string.IsNullOrEmpty(requestLine)) return null;
        string[] parts = requestLine.Split(' ');
        HttpRequest request = new HttpRequest();
        request.Method = parts[0];
        string target = parts.Length > 1 ? parts[1] : "/";
        if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            int slash = target.IndexOf('/', target.IndexOf("//", StringComparison.Ordinal) + 2);
            target = slash < 0 ? "/" : target.Substring(slash);
        }
        int question = target.IndexOf('?');
        request.Path = question < 0 ? target : target.Substring(0, question);
        request.Query = question < 0 ? "" : target.Substring(question + 1);
        string line;
        while (!string.IsNullOrEmpty(line = ReadLine(stream)))
        {
            int colon = line.IndexOf(':');
            if (colon > 0) request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
        }
        string length = request.Header("Content-Length");
        if (length != null)
        {
            request.Body = ReadExactly(stream, int.Parse(length));
        }
        else if (string.Equals(request.Header("Transfer-Encoding"), "chunked", StringComparison.OrdinalIgnoreCase))
        {
            MemoryStream body = new MemoryStream();
            int size;
            while ((size = Convert.ToInt32(ReadLine(stream).Split(';')[0].Trim(), 16)) > 0)
            {
                byte[] chunk = ReadExactly(stream, size);
                body.Write(chunk, 0, chunk.Length);
                ReadLine(stream);
            }
            while (!string.IsNullOrEmpty(ReadLine(stream))) { }
            request.Body = body.ToArray();
        }
        return request;
    }

    static string ReadLine(Stream stream)
    {
        StringBuilder line = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) >= 0)
        {
            if (b == '\n') break;
            if (b != '\r') line.Append((char)b);
        }
        return b < 0 && line.Length == 0 ? null : line.ToString();
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n <= 0) throw new IOException("The request ended early");
            read += n;
        }
        return buffer;
    }

    static void Write(Stream stream, HttpResponse response)
    {
        StringBuilder head = new StringBuilder();
        head.Append("HTTP/1.1 ").Append(response.Status).Append(' ').Append(((System.Net.HttpStatusCode)response.Status).ToString()).Append("\r\n");
        head.Append("Content-Type: ").Append(response.ContentType).Append("\r\n");
        head.Append("Content-Length: ").Append(response.Body.Length).Append("\r\n");
        foreach (KeyValuePair<string, string> header in response.Headers) head.Append(header.Key).Append(": ").Append(header.Value).Append("\r\n");
        head.Append("Connection: close\r\n\r\n");
        byte[] bytes = Encoding.ASCII.GetBytes(head.ToString());
        stream.Write(bytes, 0, bytes.Length);
        stream.Write(response.Body, 0, response.Body.Length);
        stream.Flush();
    }
}

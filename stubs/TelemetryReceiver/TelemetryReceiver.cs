/*
 * Stand-in for the studio's telemetry server, the endpoint the game's tracking component posts its
 * forms to (screenshots, blueprints, events). It listens on 127.0.0.1 only, on a free port, answers
 * every request with "OK" and records each multipart form it gets: its fields and its files. Point a
 * tracking component's URL at Url, as the Inspector would, and read Forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

public sealed class TelemetryReceiver : IDisposable
{
    public sealed class Form
    {
        public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly Dictionary<string, string> FileNames = new Dictionary<string, string>();
    }

    readonly HttpListener listener = new HttpListener();
    readonly List<Form> forms = new List<Form>();

    public string Url { get; }

    public TelemetryReceiver()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/endpoint.php";
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        listener.BeginGetContext(Receive, null);
    }

    /// <summary>The forms received so far, oldest first.</summary>
    public Form[] Forms { get { lock (forms) return forms.ToArray(); } }

    public void Clear() { lock (forms) forms.Clear(); }

    void Receive(IAsyncResult result)
    {
        HttpListenerContext context;
        try { context = listener.EndGetContext(result); }
        catch (Exception) { return; }
        listener.BeginGetContext(Receive, null);
        using (MemoryStream body = new MemoryStream())
        {
            context.Request.InputStream.CopyTo(body);
            Form form = Parse(context.Request.ContentType ?? "", body.ToArray());
            lock (forms) forms.Add(form);
        }
        byte[] ok = Encoding.ASCII.GetBytes("OK");
        context.Response.OutputStream.Write(ok, 0, ok.Length);
        context.Response.Close();
    }

    // multipart/form-data: parts split by the boundary, each with its headers, a blank line and its bytes.
    static Form Parse(string contentType, byte[] body)
    {
        Form form = new Form();
        Match boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?");
        if (!boundary.Success) return form;
        string text = Encoding.Latin1.GetString(body);
        foreach (string part in text.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
        {
            int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (split < 0) continue;
            string headers = part.Substring(0, split);
            string content = part.Substring(split + 4);
            if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
            Match name = Regex.Match(headers, "name=\"?([^\";\r\n]+)\"?");
            Match file = Regex.Match(headers, "filename=\"?([^\";\r\n]+)\"?");
            if (!name.Success) continue;
            if (file.Success)
            {
                form.Files[name.Groups[1].Value] = Encoding.Latin1.GetBytes(content);
                form.FileNames[name.Groups[1].Value] = file.Groups[1].Value;
            }
            else form.Fields[name.Groups[1].Value] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(content));
        }
        return form;
    }

    public void Dispose() { listener.Close(); }
}

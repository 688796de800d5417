// Stand-in for the label reporting web service, which can't be had here.
// It answers HTTP GET on 127.0.0.1 at the two pages BaseLabelsLibrary asks for, with the
// semicolon text those pages give: the label table and the ECU table, read from the files in
// data/ (UTF-8, first line the header). Any other path gets 404.
//
//   mono LabelReportingStub.exe [port] [data folder]      (defaults: 8765, data/ beside the exe)
using System;
using System.IO;
using System.Net;
using System.Text;

namespace LabelReportingStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "8765";
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/labelreporting/");
            listener.Start();
            Console.WriteLine("Label reporting stand-in on http://127.0.0.1:" + port + "/labelreporting/");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string page = Path.GetFileNameWithoutExtension(context.Request.Url.AbsolutePath);
                string file = Path.Combine(data, page + ".csv");
                using (HttpListenerResponse response = context.Response)
                {
                    // Each connection is closed after its answer: Mono's listener sometimes fails a request on a reused one.
                    response.KeepAlive = false;
                    if (context.Request.HttpMethod != "GET" || !context.Request.Url.AbsolutePath.EndsWith(".asp") || !File.Exists(file))
                    {
                        response.StatusCode = 404;
                        continue;
                    }
                    byte[] body = Encoding.UTF8.GetBytes(File.ReadAllText(file, Encoding.UTF8));
                    response.ContentType = "text/plain; charset=utf-8";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }
    }
}

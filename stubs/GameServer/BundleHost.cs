// Stand-in for the game's asset-bundle host (BundleLoader's S3 root): plain HTTP on 127.0.0.1 at a port of
// its own, serving a folder whose subfolders are the bundles (each a folder of layout files and resource
// links, as src/Resources holds them). /bundle-versions/NAME.txt answers the manifest (BundleURL records:
// id, url, size in KB) of every bundle held; /bundle-contents/ID answers that bundle as a zip of its folder.
// Anything else is 404. Each request is printed.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace GameServerStub
{
    internal static class BundleHost
    {
        public static void Start(int port, string folder)
        {
            folder = Path.GetFullPath(folder);
            string root = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            Console.WriteLine("Bundle host stand-in listening on " + root + " with the bundles of " + folder);
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    new Thread(() => Serve(context, root, folder)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private static void Serve(HttpListenerContext context, string root, string folder)
        {
            string path = context.Request.Url.AbsolutePath;
            byte[] body = null;
            string type = "application/octet-stream";
            try
            {
                if (path.StartsWith("/bundle-versions/") && path.EndsWith(".txt"))
                {
                    body = Encoding.UTF8.GetBytes(Manifest(root, folder));
                    type = "text/plain";
                }
                else if (path.StartsWith("/bundle-contents/"))
                {
                    body = Zip(folder, Uri.UnescapeDataString(path.Substring("/bundle-contents/".Length)));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("bundle host: " + path + " failed: " + e.Message);
                body = null;
            }
            context.Response.StatusCode = body != null ? 200 : 404;
            body = body ?? Encoding.UTF8.GetBytes("Not found: " + path);
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            Console.WriteLine("bundle host: GET " + path + " -> " + context.Response.StatusCode + " (" + body.Length + " bytes)");
        }

        private static string Manifest(string root, string folder)
        {
            var bundles = Directory.Exists(folder) ? Directory.GetDirectories(folder).OrderBy(d => d).ToArray() : new string[0];
            return JsonConvert.SerializeObject(bundles.Select(dir => new
            {
                id = Path.GetFileName(dir),
                url = root + "bundle-contents/" + Uri.EscapeDataString(Path.GetFileName(dir)),
                size = ((Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length) + 1023) / 1024).ToString()
            }));
        }

        /// <summary>The bundle's folder as a zip, its paths relative to the folder; null when no such bundle is held.</summary>
        private static byte[] Zip(string folder, string id)
        {
            string dir = Path.Combine(folder, id);
            if (id.Length == 0 || id.Contains("/") || id.Contains("..") || !Directory.Exists(dir)) return null;
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f))
                    {
                        zip.CreateEntryFromFile(file, Path.GetRelativePath(dir, file).Replace('\\', '/'));
                    }
                }
                return memory.ToArray();
            }
        }
    }
}

// Stand-in for the program's update service (https://updates.example/update_handler.php, which can't
// be had here), as GenericLibrary Tools/ConnectionDialog, Updater and Download talk to it.
//   mono UpdateServer.exe <port> <folder>
// listens on http://127.0.0.1:<port>/. Each subfolder of <folder> is one update: its update.txt holds
// the product name, version, build type and description address, then one file name a line (files
// beside update.txt; the first is the one run to install).
// POST (any path): the newest update of the asked name later than the asked version, as signed
// service data, or "no update". GET /<update>/<file>: that file, honouring Range.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace com.Lorvabex.Stubs
{
    public static class UpdateServer
    {
        // The salt Updater.GetServiceData adds before hashing.
        private const string Salt = "RESPONSE_HASH_SALT_PLACEHOLDER";
        private static string m_folder;

        public static void Main(string[] args)
        {
            m_folder = Path.GetFullPath(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Update server on http://127.0.0.1:{0}/ serving {1}", args[0], m_folder);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            try
            {
                if (context.Request.HttpMethod == "POST")
                    Answer(context);
                else
                    Serve(context);
            }
            catch (Exception ex)
            {
                // Download asks for a file only to learn its length and closes the connection.
                Console.WriteLine("{0} {1}: {2}", context.Request.HttpMethod, context.Request.Url, ex.Message);
            }
            try { context.Response.Close(); } catch (Exception) { }
        }

        private static string[] ReadUpdate(string directory)
        {
            string file = Path.Combine(directory, "update.txt");
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        private static int[] Parts(Version version)
        {
            return new int[] { version.Major, version.Minor, version.Build, version.Revision };
        }

        // Compared field by field as Updater.LaterVersion does (a missing field is -1).
        private static bool Later(int[] a, int[] b)
        {
            for (int i = 0; i < 4; i++)
                if (a[i] != b[i])
                    return a[i] > b[i];
            return false;
        }

        private static string Hash(string text)
        {
            StringBuilder hex = new StringBuilder();
            foreach (byte b in MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)))
                hex.Append(b.ToString("x2"));
            return hex.ToString();
        }

        // Body: request_type=UpdateRequest&variant=..&name=..&massive=..&major=..&minor=..&revision=..&build_type=..
        // (Updater.CreateParams; the values are not URL-encoded).
        private static void Answer(HttpListenerContext context)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.ASCII))
                foreach (string pair in reader.ReadToEnd().Split('&'))
                    if (pair.IndexOf('=') > 0)
                        fields[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);

            int[] asked = { int.Parse(fields["massive"]), int.Parse(fields["major"]), int.Parse(fields["minor"]), int.Parse(fields["revision"]) };
            string best = null;
            string[] bestLines = null;
            foreach (string directory in Directory.GetDirectories(m_folder))
            {
                string[] lines = ReadUpdate(directory);
                if (lines.Length < 5 || lines[0] != fields["name"] || !Later(Parts(new Version(lines[1])), asked))
                    continue;
                if (best == null || Later(Parts(new Version(lines[1])), Parts(new Version(bestLines[1]))))
                {
                    best = directory;
                    bestLines = lines;
                }
            }

            string reply = "no update";
            if (best != null)
            {
                // Service data (Updater.CreateUpdate): name, version, build type, description address,
                // then "<url>\t<MD5>\t<folder under the user's application data>" a file.
                StringBuilder data = new StringBuilder();
                for (int i = 0; i < 4; i++)
                    data.Append(bestLines[i]).Append('\n');
                string name = Path.GetFileName(best);
                string root = context.Request.Url.GetLeftPart(UriPartial.Authority);
                for (int i = 4; i < bestLines.Length; i++)
                {
                    if (bestLines[i].Trim().Length == 0)
                        continue;
                    byte[] bytes = File.ReadAllBytes(Path.Combine(best, bestLines[i]));
                    string md5 = BitConverter.ToString(MD5.Create().ComputeHash(bytes)).Replace("-", "").ToLower();
                    data.AppendFormat("{0}/{1}/{2}\t{3}\t{4}\n", root, Uri.EscapeDataString(name), Uri.EscapeDataString(bestLines[i]), md5, name);
                }
                // Line 0 signs the data with line 1 and the salt, as Updater.GetServiceData checks.
                string token = fields.ContainsKey("variant") ? fields["variant"] : "0";
                reply = Hash(data.ToString() + token + Salt) + "\n" + token + "\n" + data;
            }
            Console.WriteLine("POST {0} {1}: {2}", fields["name"], string.Join(".", asked), best == null ? "no update" : Path.GetFileName(best));
            Send(context.Response, Encoding.UTF8.GetBytes(reply), 0, -1);
        }

        private static void Serve(HttpListenerContext context)
        {
            string[] segments = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            string directory = segments.Length == 2 ? Path.Combine(m_folder, Uri.UnescapeDataString(segments[0])) : m_folder;
            string file = Uri.UnescapeDataString(segments[segments.Length - 1]);
            if (segments.Length != 2 || Array.IndexOf(ReadUpdate(directory), file) < 4)
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] bytes = File.ReadAllBytes(Path.Combine(directory, file));

            // "bytes=<from>-<to>"; a range that starts past the end is ignored and the whole file sent.
            long from = 0, to = bytes.Length - 1;
            string range = context.Request.Headers["Range"];
            if (range != null && range.StartsWith("bytes="))
            {
                string[] ends = range.Substring(6).Split('-');
                long start = long.Parse(ends[0]);
                long end = ends[1].Length == 0 ? to : Math.Min(long.Parse(ends[1]), to);
                if (start <= end)
                {
                    from = start;
                    to = end;
                    context.Response.StatusCode = 206;
                    context.Response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", from, to, bytes.Length));
                }
            }
            Send(context.Response, bytes, from, to);
        }

        private static void Send(HttpListenerResponse response, byte[] bytes, long from, long to)
        {
            if (to < 0)
                to = bytes.Length - 1;
            response.ContentLength64 = to - from + 1;
            response.OutputStream.Write(bytes, (int)from, (int)(to - from + 1));
        }
    }
}

// Stand-in for Picasa Web Albums, which is gone: its albums feed, album feed, photo host and album
// web pages, served on 127.0.0.1 for PicasaDownloader to run against. It also stands in for the
// OAuth endpoints of Google's accounts service: a sign-in page that shows a one-time code, and a
// token endpoint that exchanges issued codes and refresh tokens. Everything is computed from
// the data folder beside this program: data/{user}/{album title}/{photos}.
// Usage: mono PicasaWeb.exe PORT
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PicasaWeb
{
    public static class Program
    {
        private static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        /// <summary>
        /// The codes and refresh tokens issued so far; a code is good for one exchange.
        /// </summary>
        private static readonly HashSet<string> Codes = new HashSet<string>();
        private static readonly HashSet<string> RefreshTokens = new HashSet<string>();

        public static void Main(string[] args)
        {
            string baseUrl = "http://127.0.0.1:" + args[0] + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Console.WriteLine("PicasaWeb stand-in on " + baseUrl + ", data from " + DataDir);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context, baseUrl));
            }
        }

        private static void Handle(HttpListenerContext context, string baseUrl)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                byte[] body = Answer(context.Request, path, baseUrl, response);
                if (body == null)
                {
                    response.StatusCode = 404;
                    body = Encoding.UTF8.GetBytes("Not found");
                }
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception ex)
            {
                response.StatusCode = 500;
                Console.WriteLine(ex);
            }
            Console.WriteLine("{0} {1} -> {2}", context.Request.HttpMethod, context.Request.RawUrl, response.StatusCode);
            response.Close();
        }

        /// <summary>
        /// The body for a request, or null for 404. Sets the content type.
        /// </summary>
        private static byte[] Answer(HttpListenerRequest request, string[] path, string baseUrl, HttpListenerResponse response)
        {
            string route = string.Join("/", path.Take(Math.Min(4, path.Length)));
            // The query string is never read here, so every feed is JSON and lists all its entries
            // in one answer, whereas the Picasa Web Albums API chose the format from alt and paged
            // its results with start-index and max-results.
            if (route == "data/feed/base/user" && path.Length == 5)
            {
                return Json(response, AlbumsFeed(baseUrl, path[4]));
            }
            if (route == "data/feed/base/user" && path.Length == 7 && path[5] == "albumid")
            {
                return Json(response, AlbumFeed(baseUrl, path[4], path[6]));
            }
            if (path.Length == 5 && path[0] == "photos")
            {
                return Photo(response, path[1], path[2], path[3], path[4]);
            }
            // Any request to this path gets a new code at once, with no sign-in, consent or check
            // of client_id, redirect_uri or scope, whereas Google's sign-in page asks the user to
            // sign in and approve before it shows a code.
            if (route == "o/oauth2/auth")
            {
                string code = NewToken(Codes);
                return Html(response, "<html><head><title>Success code=" + code + "</title></head><body><p>请复制这个code：</p><p>" + code + "</p></body></html>");
            }
            // Only grant_type and code or refresh_token are read from the form; client_id,
            // client_secret and redirect_uri are ignored, whereas Google's token endpoint rejects
            // a request whose client credentials do not match.
            if (route == "o/oauth2/token" && request.HttpMethod == "POST")
            {
                return Token(request, response);
            }
            if (path.Length == 3 && path[0] == "web")
            {
                DirectoryInfo album = FindAlbum(path[1], path[2]);
                return album == null ? null : Html(response, string.Format("<html><head><title>{0}</title></head><body><h1>{0}</h1><p>{1} photos of {2}</p></body></html>",
                    WebUtility.HtmlEncode(album.Name), Photos(album).Length, WebUtility.HtmlEncode(path[1])));
            }
            return null;
        }

        private static JObject AlbumsFeed(string baseUrl, string user)
        {
            if (!Directory.Exists(Path.Combine(DataDir, user)))
            {
                return null;
            }
            var entries = new JArray();
            foreach (DirectoryInfo album in Albums(user))
            {
                string id = AlbumId(album.Name);
                FileInfo[] photos = Photos(album);
                string cover = photos.Length > 0 ? PhotoUrl(baseUrl, user, id, string.Empty, photos[0].Name) : string.Empty;
                entries.Add(new JObject(
                    new JProperty("id", Text(baseUrl + "data/entry/base/user/" + user + "/albumid/" + id + "?alt=json&hl=en")),
                    new JProperty("updated", Text(album.LastWriteTimeUtc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'"))),
                    new JProperty("title", Text(album.Name)),
                    new JProperty("summary", Text(string.Format(
                        "<table><tr><td><a href=\"{0}\"><img src=\"{1}\" alt=\"{2}\" /></a></td><td><font color=\"#6B6B6B\">Number of Photos in Album:</font> <font color=\"#333333\">{3}</font></td></tr></table>",
                        baseUrl + "web/" + user + "/" + id, cover, WebUtility.HtmlEncode(album.Name), photos.Length))),
                    new JProperty("link", new JArray(
                        new JObject(new JProperty("rel", "self"), new JProperty("href", baseUrl + "data/feed/base/user/" + user + "/albumid/" + id + "?alt=json&hl=en")),
                        new JObject(new JProperty("rel", "alternate"), new JProperty("href", baseUrl + "web/" + user + "/" + id))))));
            }
            return new JObject(new JProperty("feed", new JObject(
                new JProperty("id", Text(baseUrl + "data/feed/base/user/" + user)),
                new JProperty("title", Text(user)),
                new JProperty("entry", entries))));
        }

        private static JObject AlbumFeed(string baseUrl, string user, string id)
        {
            DirectoryInfo album = FindAlbum(user, id);
            if (album == null)
            {
                return null;
            }
            var entries = new JArray();
            foreach (FileInfo photo in Photos(album))
            {
                entries.Add(new JObject(
                    new JProperty("title", Text(photo.Name)),
                    new JProperty("content", new JObject(new JProperty("type", "image/jpeg"), new JProperty("src", PhotoUrl(baseUrl, user, id, string.Empty, photo.Name)))),
                    new JProperty("media$group", new JObject(new JProperty("media$thumbnail", new JArray(
                        new JObject(new JProperty("url", PhotoUrl(baseUrl, user, id, "h200/", photo.Name)), new JProperty("height", 200))))))));
            }
            return new JObject(new JProperty("feed", new JObject(
                new JProperty("id", Text(baseUrl + "data/feed/base/user/" + user + "/albumid/" + id)),
                new JProperty("title", Text(album.Name)),
                new JProperty("entry", entries))));
        }

        /// <summary>
        /// "s0-d" serves the file itself, "h200" a copy scaled to 200 pixels high.
        /// </summary>
        private static byte[] Photo(HttpListenerResponse response, string user, string id, string size, string name)
        {
            DirectoryInfo album = FindAlbum(user, id);
            FileInfo photo = album == null ? null : Photos(album).FirstOrDefault(f => f.Name == name);
            // Only the s0-d and h200 size segments are served and any other gives 404, whereas the
            // Picasa photo host also accepted other size parameters.
            if (photo == null || (size != "s0-d" && size != "h200"))
            {
                return null;
            }
            response.ContentType = "image/jpeg";
            if (size == "s0-d")
            {
                return File.ReadAllBytes(photo.FullName);
            }
            using (var original = new Bitmap(photo.FullName))
            using (var scaled = new Bitmap(original, Math.Max(1, original.Width * 200 / original.Height), 200))
            using (var stream = new MemoryStream())
            {
                scaled.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// grant_type=authorization_code with an issued code gives new tokens; grant_type=refresh_token
        /// with an issued refresh token gives a new access token. Anything else gets 400.
        /// </summary>
        private static byte[] Token(HttpListenerRequest request, HttpListenerResponse response)
        {
            var form = new Dictionary<string, string>();
            using (var reader = new StreamReader(request.InputStream))
            {
                foreach (string pair in reader.ReadToEnd().Split('&'))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]).Trim() : string.Empty;
                }
            }
            string grant, value;
            form.TryGetValue("grant_type", out grant);
            var json = new JObject(new JProperty("token_type", "Bearer"), new JProperty("expires_in", 3600));
            if (grant == "authorization_code" && form.TryGetValue("code", out value) && Take(Codes, value, true))
            {
                json.Add("refresh_token", NewToken(RefreshTokens));
            }
            else if (!(grant == "refresh_token" && form.TryGetValue("refresh_token", out value) && Take(RefreshTokens, value, false)))
            {
                response.StatusCode = 400;
                return Json(response, new JObject(new JProperty("error", "invalid_grant")));
            }
            json.Add("access_token", "ya29." + Guid.NewGuid().ToString("N"));
            return Json(response, json);
        }

        private static string NewToken(HashSet<string> issued)
        {
            string token = Guid.NewGuid().ToString("N");
            lock (issued)
            {
                issued.Add(token);
            }
            return token;
        }

        private static bool Take(HashSet<string> issued, string token, bool once)
        {
            lock (issued)
            {
                return once ? issued.Remove(token) : issued.Contains(token);
            }
        }

        private static IEnumerable<DirectoryInfo> Albums(string user)
        {
            return new DirectoryInfo(Path.Combine(DataDir, user)).GetDirectories().OrderBy(d => d.Name, StringComparer.Ordinal);
        }

        private static DirectoryInfo FindAlbum(string user, string id)
        {
            if (!Directory.Exists(Path.Combine(DataDir, user)))
            {
                return null;
            }
            return Albums(user).FirstOrDefault(d => AlbumId(d.Name) == id);
        }

        private static FileInfo[] Photos(DirectoryInfo album)
        {
            return album.GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// The same album title gives the same id on every run: FNV-1a of its UTF-8 bytes.
        /// </summary>
        private static string AlbumId(string title)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(title))
            {
                hash = (hash ^ b) * 16777619;
            }
            return (5000000000000000000UL + hash).ToString();
        }

        private static string PhotoUrl(string baseUrl, string user, string id, string size, string name)
        {
            return baseUrl + "photos/" + user + "/" + id + "/" + size + Uri.EscapeDataString(name);
        }

        private static JObject Text(string value)
        {
            return new JObject(new JProperty("$t", value));
        }

        private static byte[] Json(HttpListenerResponse response, JObject json)
        {
            response.ContentType = "application/json; charset=utf-8";
            return json == null ? null : Encoding.UTF8.GetBytes(json.ToString());
        }

        private static byte[] Html(HttpListenerResponse response, string html)
        {
            response.ContentType = "text/html; charset=utf-8";
            return Encoding.UTF8.GetBytes(html);
        }
    }
}

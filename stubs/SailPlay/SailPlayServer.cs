// Stand-in for the SailPlay loyalty API: keeps users' custom vars and calculates a cart with one discount percent.
namespace SailPlay
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Web;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class SailPlayServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string token;
        private readonly decimal discountPercent;

        public SailPlayServer(int port, string token, decimal discountPercent)
        {
            this.token = token;
            this.discountPercent = discountPercent;
            listener.Prefixes.Add($"http://localhost:{port}/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        // custom vars by user phone
        public Dictionary<string, Dictionary<string, string>> Vars { get; } = new Dictionary<string, Dictionary<string, string>>();

        public static void Main(string[] args)
        {
            using (new SailPlayServer(int.Parse(args[0]), args[1], decimal.Parse(args[2], CultureInfo.InvariantCulture)))
            {
                Console.WriteLine($"SailPlay stand-in listens on http://localhost:{args[0]}/");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose() => listener.Close();

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    var fields = HttpUtility.ParseQueryString(reader.ReadToEnd());
                    var answer = fields["token"] == token ? Answer(context.Request.Url.AbsolutePath, fields) : Error("Wrong token");
                    var bytes = Encoding.UTF8.GetBytes(answer.ToString());
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
        }

        private JObject Answer(string path, NameValueCollection fields)
        {
            if (path == "/api/v2/users/custom-vars/add/")
            {
                var phone = fields["user_phone"];
                if (string.IsNullOrEmpty(phone)) return Error("User phone is required");

                if (!Vars.TryGetValue(phone, out var vars)) Vars[phone] = vars = new Dictionary<string, string>();
                foreach (var item in JsonConvert.DeserializeObject<Dictionary<string, string>>(fields["vars"]))
                {
                    vars[item.Key] = item.Value;
                    Console.WriteLine($"User {phone}: {item.Key} = {item.Value}");
                }

                return new JObject { ["status"] = "ok" };
            }

            if (path == "/api/v2/marketing-actions/calc/")
            {
                var cart = JObject.Parse(fields["cart"] ?? "{}");
                if (!cart.HasValues) return Error("Cart is empty");

                foreach (var position in cart.Properties())
                {
                    position.Value["price"] = (decimal)position.Value["price"] * (100 - discountPercent) / 100;
                }

                return new JObject { ["status"] = "ok", ["cart"] = cart };
            }

            return Error($"Unknown method {path}");
        }

        private static JObject Error(string message) => new JObject { ["status"] = "error", ["message"] = message };
    }
}

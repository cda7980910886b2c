// Stand-in for the ERP site that the print client calls (class=PrintClient.Server; the site itself
// is not to be had here). It listens on 127.0.0.1 and answers the seven methods of PrintServer from
// its own state: the registered clients, the jobs in its job folder and the feedback it receives.
// A job is a file NAME.job in that folder with the lines Printer=, PrnMode=, PrnStyle=, Template=
// and Data= (the last two name files beside it); the folder is read on each poll, and a job that
// gets feedback is renamed NAME.job.done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Brivato.DI.Core;
using Newtonsoft.Json.Linq;

namespace SiteServer
{
    public class SiteServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string protocol;
        private readonly string key;
        private readonly string jobFolder;
        private readonly Dictionary<string, JObject> clients = new Dictionary<string, JObject>();
        private readonly Dictionary<string, string[]> printers = new Dictionary<string, string[]>();
        private readonly Dictionary<string, int> docKeys = new Dictionary<string, int>();
        private int lastKey;

        /// <summary>
        /// The feedback received, in order.
        /// </summary>
        public readonly List<JObject> Feedbacks = new List<JObject>();

        /// <param name="protocol">as SiteInfo.SiteProtocol: "1" Base64, "2" DES, "3" RSA, else plain</param>
        /// <param name="key">the DES key, or the RSA key pair in XML</param>
        public SiteServer(int port, string protocol, string key, string jobFolder)
        {
            this.protocol = protocol;
            this.key = key;
            this.jobFolder = jobFolder;
            Directory.CreateDirectory(jobFolder);
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    Answer(context);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            JObject answer = new JObject();
            try
            {
                if (context.Request.QueryString["class"] != "PrintClient.Server")
                    throw new Exception("未知的类: " + context.Request.QueryString["class"]);
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                answer["Result"] = Call(context.Request.QueryString["method"], JArray.Parse(Decrypt(body)));
                answer["Success"] = true;
            }
            catch (Exception ex)
            {
                answer["Success"] = false;
                answer["Message"] = ex.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Decrypt(string body)
        {
            if (protocol == "1")
                return Encoding.UTF8.GetString(Convert.FromBase64String(body));
            if (protocol == "2")
            {
                byte[] data = Convert.FromBase64String(body);
                return Encoding.UTF8.GetString(Helper.DesKey(key).CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
            if (protocol == "3")
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(key);
                    byte[] data = Convert.FromBase64String(body);
                    int block = rsa.KeySize / 8;
                    MemoryStream ms = new MemoryStream();
                    for (int i = 0; i < data.Length; i += block)
                    {
                        byte[] part = rsa.Decrypt(data.Skip(i).Take(block).ToArray(), false);
                        ms.Write(part, 0, part.Length);
                    }
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            return body;
        }

        private JToken Call(string method, JArray args)
        {
            lock (this)
            {
                switch (method)
                {
                    case "Register":
                        clients[(string)args[0]["PncGuid"]] = (JObject)args[0];
                        Console.WriteLine("注册: {0} {1}", args[0]["PncGuid"], args[0]["PncName"]);
                        return null;
                    case "UnRegister":
                        Registered((string)args[0]);
                        clients.Remove((string)args[0]);
                        Console.WriteLine("注销: {0}", args[0]);
                        return null;
                    case "CheckClient":
                        JObject client;
                        if (clients.TryGetValue((string)args[0], out client))
                            return string.Format("客户端[{0}]已注册, 名称: {1}", args[0], client["PncName"]);
                        return string.Format("客户端[{0}]尚未注册.", args[0]);
                    case "GetDataVersion":
                        Registered((string)args[0]);
                        printers[(string)args[0]] = args[1].ToObject<string[]>() ?? new string[0];
                        return string.Join(",", Pending((string)args[0]).Keys);
                    case "GetDataList":
                        Registered((string)args[0]);
                        return new JArray(Pending((string)args[0]).Keys);
                    case "GetData":
                        return GetData((int)args[0]);
                    case "Feedback":
                        return Feedback((JObject)args[0]);
                    default:
                        throw new Exception("未知的方法: " + method);
                }
            }
        }

        private void Registered(string pncGuid)
        {
            if (!clients.ContainsKey(pncGuid)) throw new Exception(string.Format("客户端[{0}]尚未注册.", pncGuid));
        }

        /// <summary>
        /// The pending jobs for the client's printers, as DocKey and the job's lines.
        /// </summary>
        private SortedDictionary<int, Dictionary<string, string>> Pending(string pncGuid)
        {
            SortedDictionary<int, Dictionary<string, string>> jobs = new SortedDictionary<int, Dictionary<string, string>>();
            string[] clientPrinters;
            printers.TryGetValue(pncGuid, out clientPrinters);
            foreach (string file in Directory.GetFiles(jobFolder, "*.job"))
            {
                Dictionary<string, string> job = ReadJob(file);
                if (clientPrinters != null && clientPrinters.Contains(job["Printer"])) jobs.Add(int.Parse(job["DocKey"]), job);
            }
            return jobs;
        }

        private Dictionary<string, string> ReadJob(string file)
        {
            Dictionary<string, string> job = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                int i = line.IndexOf('=');
                if (i > 0) job[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
            if (!docKeys.ContainsKey(file)) docKeys[file] = ++lastKey;
            job["DocKey"] = docKeys[file].ToString();
            job["File"] = file;
            foreach (string name in new string[] { "Printer", "PrnMode", "PrnStyle", "Template", "Data" })
            {
                if (!job.ContainsKey(name)) job[name] = string.Empty;
            }
            return job;
        }

        private Dictionary<string, string> FindJob(int docKey)
        {
            // Every pending job got its key when the job list was read.
            string file = docKeys.FirstOrDefault(p => p.Value == docKey).Key;
            if (file == null || !File.Exists(file)) throw new Exception(string.Format("任务[{0}]不存在.", docKey));
            return ReadJob(file);
        }

        private JToken GetData(int docKey)
        {
            Dictionary<string, string> job = FindJob(docKey);
            JObject data = new JObject();
            data["DocKey"] = docKey;
            data["Printer"] = job["Printer"];
            data["PrnMode"] = job["PrnMode"];
            data["PrnStyle"] = job["PrnStyle"];
            data["PrnStream"] = ReadPart(job["Template"]);
            data["PrnData"] = ReadPart(job["Data"]);
            return data;
        }

        private byte[] ReadPart(string name)
        {
            return name.Length == 0 ? new byte[0] : File.ReadAllBytes(Path.Combine(jobFolder, name));
        }

        private JToken Feedback(JObject result)
        {
            lock (Feedbacks) Feedbacks.Add(result);
            Console.WriteLine("反馈: 任务[{0}] {1} {2}", result["DocKey"], result["PrnStatus"], result["PrnMsg"]);
            Dictionary<string, string> job = FindJob((int)result["DocKey"]);
            if (File.Exists(job["File"] + ".done")) File.Delete(job["File"] + ".done");
            File.Move(job["File"], job["File"] + ".done");
            docKeys.Remove(job["File"]);
            return null;
        }

        /// <summary>
        /// SiteServer [port [protocol [key [jobFolder]]]]: for protocol "3" the key is a file that
        /// holds the key pair, made when it is missing; its public key is printed for 帐套设置.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string protocol = args.Length > 1 ? args[1] : "0";
            string key = args.Length > 2 ? args[2] : string.Empty;
            string jobFolder = args.Length > 3 ? args[3] : "jobs";
            if (protocol == "3")
            {
                if (!File.Exists(key))
                    File.WriteAllText(key, new RSACryptoServiceProvider(1024).ToXmlString(true));
                key = File.ReadAllText(key);
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(key);
                Console.WriteLine("公钥: " + rsa.ToXmlString(false));
            }
            jobFolder = Path.GetFullPath(jobFolder);
            SiteServer server = new SiteServer(port, protocol, key, jobFolder);
            server.Start();
            Console.WriteLine("帐套地址: http://127.0.0.1:{0}/  任务目录: {1}", port, jobFolder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

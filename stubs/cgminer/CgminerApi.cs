// Stand-in for cgminer's API (cgminer itself cannot run here).
// Listens on 127.0.0.1 at the port given on the command line, keeps a few simulated devices (GPUs and an FPGA),
// answers "devs" in cgminer's STATUS=...|GPU=0,...| form and applies "gpuintensity|N,I" to GPU N.
// Run: mono cgminer.exe <port> [gpus] [fpgas]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CgminerStandIn
{
    public class Device
    {
        public string Kind;
        public int Id;
        public string Status = "Alive";
        public int Intensity;
        public double BaseMhs;
        public double Shares;

        // GPU speed grows with the intensity (-10..20)
        public double Mhs
        {
            get { return Kind == "GPU" ? BaseMhs * (Intensity + 11) / 21.0 : BaseMhs; }
        }
    }

    public class CgminerApi
    {
        public readonly List<Device> Devices = new List<Device>();

        private DateTime LastPoll = DateTime.Now;
        private readonly TcpListener Listener;
        private readonly object ForLock = new object();
        private volatile bool Running;

        public CgminerApi(int port, int gpus, int fpgas)
        {
            for (int i = 0; i < gpus; i++)
                Devices.Add(new Device { Kind = "GPU", Id = i, Intensity = 0, BaseMhs = 400 });
            for (int i = 0; i < fpgas; i++)
                Devices.Add(new Device { Kind = "PGA", Id = i, BaseMhs = 200 });
            Listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            Listener.Start();
            Running = true;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            Running = false;
            Listener.Stop();
        }

        private void Serve()
        {
            while (Running)
            {
                try
                {
                    using (TcpClient client = Listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        byte[] buf = new byte[1024];
                        int n = stream.Read(buf, 0, buf.Length);
                        byte[] answer = Encoding.UTF8.GetBytes(Answer(Encoding.UTF8.GetString(buf, 0, n)) + "\0");
                        stream.Write(answer, 0, answer.Length);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private static string Status(string kind, int code, string msg)
        {
            return string.Format("STATUS={0},When={1},Code={2},Msg={3},Description=cgminer stand-in|", kind,
                (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds, code, msg);
        }

        public string Answer(string request)
        {
            string[] parts = request.Trim('\0', ' ', '\n', '\r').Split('|');
            lock (ForLock)
            {
                if (parts[0] == "devs")
                    return Devs();
                if (parts[0] == "gpuintensity" && parts.Length == 2)
                    return GpuIntensity(parts[1]);
                return Status("E", 14, "Invalid command");
            }
        }

        private string Devs()
        {
            double seconds = (DateTime.Now - LastPoll).TotalSeconds;
            LastPoll = DateTime.Now;
            StringBuilder answer = new StringBuilder(Status("S", 9, Devices.Count + " device(s)"));
            foreach (Device d in Devices)
            {
                // one share per 2^32 hashes, counted up from poll to poll
                if (d.Status == "Alive")
                    d.Shares += d.Mhs * 1e6 * seconds / 4294967296.0;
                ulong accepted = (ulong)d.Shares;
                answer.Append(string.Format(CultureInfo.InvariantCulture,
                    "{0}={1},Enabled=Y,Status={2},Temperature=65.00,MHS av={3:0.00},MHS 5s={3:0.00},Accepted={4},Rejected={5},Hardware Errors=0,Intensity={6}|",
                    d.Kind, d.Id, d.Status, d.Status == "Alive" ? d.Mhs : 0, accepted, accepted / 50, d.Kind == "GPU" ? d.Intensity.ToString() : "0"));
            }
            return answer.ToString();
        }

        private string GpuIntensity(string args)
        {
            string[] values = args.Split(',');
            int gpu, intensity;
            if (values.Length != 2 || !int.TryParse(values[0], out gpu) || !int.TryParse(values[1], out intensity))
                return Status("E", 28, "Missing gpu id or intensity");
            Device device = Devices.Find(d => d.Kind == "GPU" && d.Id == gpu);
            if (device == null)
                return Status("E", 26, "Invalid GPU id " + gpu);
            if (intensity < -10 || intensity > 20)
                return Status("E", 31, "Invalid value for intensity " + intensity);
            device.Intensity = intensity;
            return Status("I", 37, string.Format("GPU {0} set new intensity to {1}", gpu, intensity));
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            CgminerApi api = new CgminerApi(port, args.Length > 1 ? int.Parse(args[1]) : 2, args.Length > 2 ? int.Parse(args[2]) : 1);
            api.Start();
            Console.WriteLine("cgminer API stand-in on 127.0.0.1:{0}", port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

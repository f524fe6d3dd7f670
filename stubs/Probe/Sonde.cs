// Stand-in for the A550 probe: a TCP server on 127.0.0.1 that answers the app's ZIV93 requests
// (6G5 instrument info, 1G online values, 9G<n> + 6G6 single measurement) from a values file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Probe
{
    /// <summary>State of the single measurement started by `9G&lt;n&gt;`.</summary>
    public enum SingleState
    {
        /// <summary>No single measurement started (or the last one fully sent): `6G6` gets no answer.</summary>
        Idle,
        /// <summary>`9G` received; the next `6G6` (after the file's delay) starts sending the block.</summary>
        Started,
        /// <summary>Block being sent, one line per ACK from the app.</summary>
        Sending,
    }

    /// <summary>
    /// The A550 probe stand-in. Listens on 127.0.0.1:<see cref="Port"/>, one client at a time (a new connection
    /// replaces the old one), and answers from the values file, which is read again for each answer.
    /// </summary>
    public class Sonde : IDisposable
    {
        readonly object gate = new object();
        readonly object logGate = new object();
        readonly int requestedPort;
        TcpListener listener;
        Thread acceptThread;
        TcpClient current;
        volatile bool stopping;
        int port;
        int connections;

        // single measurement (guarded by gate)
        SingleState singleState = SingleState.Idle;
        int? fuelNumber;
        DateTime startedAt;
        List<ZivLine> singleBlock;
        int singleIndex;
        int singleCompleted;

        // requests (guarded by gate)
        readonly List<string> requests = new List<string>();
        readonly HashSet<string> seenRequests = new HashSet<string>();
        const int MaxRequests = 10000;

        // values file cache (guarded by gate)
        string lastText;
        Werte lastWerte;
        string lastError;

        /// <param name="port">TCP port on 127.0.0.1; 0 picks a free port (see <see cref="Port"/> after <see cref="Start"/>).</param>
        /// <param name="valuesFile">Values file, read again for every answer (format: see werte.txt).</param>
        public Sonde(int port, string valuesFile)
        {
            if (port < 0 || port > 65535)
                throw new ArgumentOutOfRangeException(nameof(port));
            requestedPort = port;
            this.port = port;
            ValuesFile = Path.GetFullPath(valuesFile ?? throw new ArgumentNullException(nameof(valuesFile)));
        }

        /// <summary>The sample values file copied next to this assembly (&lt;output&gt;/Probe.werte.txt).</summary>
        public static string SampleValuesFile =>
            Path.Combine(Path.GetDirectoryName(typeof(Sonde).Assembly.Location) ?? AppContext.BaseDirectory, "Probe.werte.txt");

        /// <summary>Port listened on (the real one after <see cref="Start"/> when 0 was given).</summary>
        public int Port => port;

        public string ValuesFile { get; }

        /// <summary>Where the traffic log goes (one line per event); null = no log. Default: Console.Out.</summary>
        public TextWriter Log { get; set; } = Console.Out;

        /// <summary>Raised (on the connection's thread) for every valid request frame, e.g. "6G5", "1G", "9G2", "6G6".</summary>
        public event Action<string> RequestReceived;

        /// <summary>Raised (on the connection's thread) when the app has ACKed the final 7G of a single measurement.</summary>
        public event Action SingleMeasurementFinished;

        /// <summary>Snapshot of the request frames received so far (channel + letter + text, e.g. "6G5"), oldest first.</summary>
        public IReadOnlyList<string> Requests
        {
            get { lock (gate) return requests.ToArray(); }
        }

        public void ClearRequests()
        {
            lock (gate)
            {
                requests.Clear();
                seenRequests.Clear();
            }
        }

        /// <summary>True as soon as <paramref name="request"/> (e.g. "6G5") has been received (also if before the call).</summary>
        public bool WaitForRequest(string request, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            lock (gate)
            {
                while (!seenRequests.Contains(request))
                {
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        return false;
                    Monitor.Wait(gate, left);
                }
                return true;
            }
        }

        /// <summary>Number of connections accepted so far.</summary>
        public int ConnectionCount { get { lock (gate) return connections; } }

        public bool IsClientConnected { get { lock (gate) return current != null; } }

        public SingleState SingleState { get { lock (gate) return singleState; } }

        /// <summary>Fuel number of the last `9G&lt;n&gt;`, or null.</summary>
        public int? FuelNumber { get { lock (gate) return fuelNumber; } }

        /// <summary>Number of single measurements fully sent and ACKed.</summary>
        public int SingleMeasurementsCompleted { get { lock (gate) return singleCompleted; } }

        public void Start()
        {
            lock (gate)
            {
                if (listener != null)
                    throw new InvalidOperationException("already started");
                if (stopping)
                    throw new ObjectDisposedException(nameof(Sonde));
                listener = new TcpListener(IPAddress.Loopback, requestedPort);
                listener.Start();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
            }
            if (!File.Exists(ValuesFile))
                Write("values file " + ValuesFile + " does not exist (yet); requests stay unanswered until it does");
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "Probe accept" };
            acceptThread.Start();
        }

        public void Stop()
        {
            TcpClient c;
            lock (gate)
            {
                if (stopping)
                    return;
                stopping = true;
                c = current;
                current = null;
                Monitor.PulseAll(gate);
            }
            try { listener?.Stop(); } catch { }
            try { c?.Close(); } catch { }
            if (acceptThread != null && acceptThread != Thread.CurrentThread)
                acceptThread.Join(2000);
        }

        public void Dispose()
        {
            Stop();
            GC.SuppressFinalize(this);
        }

        // ---------------------------------------------------------------- connections

        void AcceptLoop()
        {
            while (!stopping)
            {
                TcpClient c;
                try
                {
                    c = listener.AcceptTcpClient();
                }
                catch (Exception) when (stopping)
                {
                    break;
                }
                catch (SocketException e)
                {
                    Write("accept failed: " + e.Message);
                    Thread.Sleep(100);
                    continue;
                }
                c.NoDelay = true;
                TcpClient old;
                int n;
                lock (gate)
                {
                    if (stopping)
                    {
                        c.Close();
                        break;
                    }
                    old = current;
                    current = c;
                    n = ++connections;
                    RestartSingleBlock();
                }
                if (old != null)
                {
                    Write("new connection replaces the previous one");
                    try { old.Close(); } catch { }
                }
                Write("connected #" + n + " (" + c.Client.RemoteEndPoint + ")");
                var t = new Thread(() => ClientLoop(c, n)) { IsBackground = true, Name = "Probe client " + n };
                t.Start();
            }
        }

        void ClientLoop(TcpClient c, int n)
        {
            var line = new List<byte>();
            var buf = new byte[4096];
            try
            {
                NetworkStream s = c.GetStream();
                int len;
                while ((len = s.Read(buf, 0, buf.Length)) > 0)
                {
                    for (int i = 0; i < len; i++)
                    {
                        byte x = buf[i];
                        if (x == ZivFrame.ACK || x == ZivFrame.NAK)
                            OnHandshake(c, x == ZivFrame.ACK); // never part of a frame, so handled wherever it is
                        else if (x == ZivFrame.CR)
                        {
                            byte[] l = line.ToArray();
                            line.Clear();
                            OnLine(c, l);
                        }
                        else if (line.Count < 4096)
                            line.Add(x);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException || e is InvalidOperationException)
            {
            }
            finally
            {
                bool wasCurrent;
                lock (gate)
                {
                    wasCurrent = current == c;
                    if (wasCurrent)
                    {
                        current = null;
                        RestartSingleBlock();
                    }
                }
                try { c.Close(); } catch { }
                if (!stopping)
                    Write("disconnected #" + n);
            }
        }

        /// <summary>A block interrupted by a lost connection is sent again from its first line at the next `6G6`.</summary>
        void RestartSingleBlock()
        {
            if (singleState == SingleState.Sending)
            {
                singleState = SingleState.Started;
                singleBlock = null;
                singleIndex = 0;
            }
        }

        // ---------------------------------------------------------------- protocol

        void OnLine(TcpClient c, byte[] line)
        {
            if (line.Length == 0 || line.All(b => b == 0x0A || b == 0x20))
                return;
            if (!ZivFrame.TryParse(line, out ZivLine req, out string error))
            {
                Write("<- " + ZivFrame.Printable(line, 0, line.Length) + "  (" + error + ", ignored)");
                return;
            }

            string key = req.ToString();
            Action<string> handler;
            lock (gate)
            {
                if (requests.Count >= MaxRequests)
                    requests.RemoveRange(0, MaxRequests / 2);
                requests.Add(key);
                seenRequests.Add(key);
                Monitor.PulseAll(gate);
                handler = RequestReceived;
            }
            try { handler?.Invoke(key); } catch (Exception e) { Write("RequestReceived handler threw: " + e.Message); }

            if (req.Status == 'G' && req.Channel == 1 && req.Text.Length == 0)
                AnswerOnline(c, key);
            else if (req.Status == 'G' && req.Channel == 6 && req.Text == "5")
                AnswerInfo(c, key);
            else if (req.Status == 'G' && req.Channel == 9)
                StartSingle(key, req.Text);
            else if (req.Status == 'G' && req.Channel == 6 && req.Text == "6")
                AnswerSingleRequest(c, key);
            else
                Write("<- " + key + "  (not handled, no answer)");
        }

        void AnswerInfo(TcpClient c, string key)
        {
            Werte w = Values();
            if (w == null)
            {
                Write("<- " + key + "  (no usable values file, no answer)");
                return;
            }
            Write("<- " + key + "  (instrument info)");
            List<ZivLine> block = w.InfoBlock();
            if (Send(c, block))
                Write("-> info block, " + block.Count + " lines (" + string.Join(" | ", block) + ")");
        }

        void AnswerOnline(TcpClient c, string key)
        {
            Werte w = Values();
            if (w == null)
            {
                Write("<- " + key + "  (no usable values file, no answer)");
                return;
            }
            int? fuel;
            lock (gate) fuel = fuelNumber;
            Write("<- " + key);
            List<ZivLine> block = w.OnlineBlock(fuel);
            if (Send(c, block))
                Write("-> online block, " + block.Count + " lines");
        }

        void StartSingle(string key, string text)
        {
            int? n = int.TryParse(text.Trim(), out int v) ? v : (int?)null;
            bool restarted;
            lock (gate)
            {
                restarted = singleState == SingleState.Sending;
                singleState = SingleState.Started;
                fuelNumber = n;
                startedAt = DateTime.UtcNow;
                singleBlock = null;
                singleIndex = 0;
            }
            Write("<- " + key + "  (single measurement started, fuel " + (n.HasValue ? n + " " + FuelName(n.Value) : "'" + text + "'") +
                  (restarted ? "; the block being sent is dropped" : "") + "; no reply)");
        }

        void AnswerSingleRequest(TcpClient c, string key)
        {
            SingleState state;
            DateTime started;
            lock (gate)
            {
                state = singleState;
                started = startedAt;
            }
            if (state == SingleState.Idle)
            {
                Write("<- " + key + "  (no single measurement started, silent)");
                return;
            }
            if (state == SingleState.Sending)
            {
                Write("<- " + key + "  (block already being sent, waiting for ACK)");
                return;
            }

            Werte w = Values();
            if (w == null)
            {
                Write("<- " + key + "  (no usable values file, silent)");
                return;
            }
            double wait = w.SingleDelaySeconds - (DateTime.UtcNow - started).TotalSeconds;
            if (wait > 0)
            {
                Write("<- " + key + "  (result not ready for another " + wait.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s, silent)");
                return;
            }
            if (!w.HasSingleSection)
                Write("values file has no [single]/[sub] section; sending a block without measurement values");

            List<ZivLine> block = w.SingleBlock(DateTime.Now);
            ZivLine first;
            lock (gate)
            {
                if (singleState != SingleState.Started || current != c)
                    return;
                singleState = SingleState.Sending;
                singleBlock = block;
                singleIndex = 0;
                first = block[0];
            }
            Write("<- " + key + "  (single measurement result: " + block.Count + " lines, one per ACK)");
            if (Send(c, new[] { first }))
                Write("-> " + first + "  (single 1/" + block.Count + ")");
        }

        void OnHandshake(TcpClient c, bool ack)
        {
            string name = ack ? "ACK" : "NAK";
            ZivLine next = null;
            int index = 0, count = 0;
            bool finished = false;
            Action handler = null;
            lock (gate)
            {
                if (singleState == SingleState.Sending && current == c)
                {
                    count = singleBlock.Count;
                    if (ack)
                        singleIndex++;
                    if (singleIndex >= count)
                    {
                        finished = true;
                        singleState = SingleState.Idle;
                        singleBlock = null;
                        singleIndex = 0;
                        singleCompleted++;
                        handler = SingleMeasurementFinished;
                    }
                    else
                    {
                        next = singleBlock[singleIndex];
                        index = singleIndex;
                    }
                }
            }
            if (finished)
            {
                Write("<- " + name + "  (single measurement fully sent and acknowledged; 6G6 stays silent until the next 9G)");
                try { handler?.Invoke(); } catch (Exception e) { Write("SingleMeasurementFinished handler threw: " + e.Message); }
            }
            else if (next != null)
            {
                Write("<- " + name);
                if (Send(c, new[] { next }))
                    Write("-> " + next + "  (single " + (index + 1) + "/" + count + (ack ? ")" : ", repeated after NAK)"));
            }
            else
                Write("<- " + name + "  (nothing waiting for it, ignored)");
        }

        bool Send(TcpClient c, IEnumerable<ZivLine> lines)
        {
            var bytes = new List<byte>();
            foreach (ZivLine l in lines)
                bytes.AddRange(ZivFrame.Build(l));
            try
            {
                lock (c)
                {
                    c.GetStream().Write(bytes.ToArray(), 0, bytes.Count);
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException || e is InvalidOperationException)
            {
                Write("send failed: " + e.Message);
                return false;
            }
        }

        /// <summary>Reads the values file again; on a read error the last good contents are used.</summary>
        Werte Values()
        {
            string text = null, error = null;
            try
            {
                text = Werte.ReadText(ValuesFile);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                error = e.Message;
            }

            Werte w;
            List<string> messages = new List<string>();
            lock (gate)
            {
                if (text == null)
                {
                    if (error != lastError)
                        messages.Add("cannot read values file: " + error + (lastWerte != null ? " (using the last good contents)" : ""));
                    lastError = error;
                    w = lastWerte;
                }
                else
                {
                    lastError = null;
                    if (text != lastText)
                    {
                        Werte parsed = Werte.Parse(text);
                        messages.Add((lastText == null ? "values file read: " : "values file changed: ") + parsed.Summary());
                        messages.AddRange(parsed.Warnings.Select(x => "values file " + x));
                        lastText = text;
                        lastWerte = parsed;
                    }
                    w = lastWerte;
                }
            }
            foreach (string m in messages)
                Write(m);
            return w;
        }

        void Write(string message)
        {
            TextWriter log = Log;
            if (log == null)
                return;
            try
            {
                lock (logGate)
                    log.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + " " + message);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        static string FuelName(int n)
        {
            switch (n)
            {
                case 0: return "(none)";
                case 1: return "light oil";
                case 2: return "natural gas";
                case 3: return "city gas";
                case 4: return "coke gas";
                case 5: return "propane";
                case 6: return "butane";
                case 7: return "heavy oil";
                case 8: return "brown coal";
                case 9: return "hard coal";
                case 10: return "LPG";
                case 11: return "pellets";
                case 12: return "rape oil";
                case 13: return "wood";
                case 14: return "lean coal";
                case 15: return "briquettes";
                case 30: return "other";
                default: return "";
            }
        }
    }
}

// Stand-in for the two devices of the programmer: the LED driver on the first port and the
// current/voltage instrument on the second, one process sharing the driver's state.
// Driver: echoes each full frame ('M',FF,'O',FF,'S',FF,'O',FF, command, FF, ..., checksum) and
// answers it: 'L' connect, 'R' main settings, 'R' 0xBA '!' system record, 'A' 'C' 'E' extra
// blocks, 'W' 'B' 'D' 'F' writes (kept and read back), and the 84-byte short 'W' form (no echo).
// Instrument: answers the 26-byte 0xAA request with the voltage and the current that the driver
// is set to, scaled by the calibration ratio AdjIH.AdjIL % and off by --error percent.
// Usage: mono Driver.exe DRIVER_PORT INSTRUMENT_PORT [--model 2] [--jobs 31] [--error 5] [--imax 900]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Threading;

class Driver
{
    static byte[] main = new byte[152], blk_a = new byte[48], blk_c = new byte[28], blk_e = new byte[66];
    static double error = 5, imax = 900;
    static DateTime start = DateTime.Now;
    static readonly byte[] ok = { (byte)'O', 0xFF, (byte)'K', 0xFF };

    static void Main(string[] a)
    {
        int model = 2, jobs = 31;
        for (int i = 2; i + 1 < a.Length; i += 2)
        {
            double v = double.Parse(a[i + 1], CultureInfo.InvariantCulture);
            if (a[i] == "--model") model = (int)v;
            else if (a[i] == "--jobs") jobs = (int)v;
            else if (a[i] == "--error") error = v;
            else if (a[i] == "--imax") imax = v;
        }
        // Reply offsets: data bytes on even offsets, 0xFF between them.
        for (int k = 0; k < 152; k++) main[k] = 0xFF;
        byte[] init = { 0x03, 0xFF, 10, 0x05, 5, 7, 5, 100, 2, 0, 100, 3, 0, 80, 2, 30, 60, 3, 0, 50,
            2, 0, 70, 0, 0, 100, 0, 0, 100, 100, 0x01, (byte)(jobs >> 8), (byte)jobs,
            (byte)(model >> 16), (byte)(model >> 8), (byte)model };
        for (int k = 0; k < init.Length; k++) main[2 * k] = init[k];
        for (int c = 0; c < 14; c++) { main[72 + 4 * c] = (byte)(5 + 7 * c); main[74 + 4 * c] = (byte)(10 + c); }
        main[74] |= 0x80;
        main[128] = 1; main[130] = 10; main[132] = 0; main[134] = 0xB0; main[140] = 100; main[142] = 0;
        for (int k = 0; k < 48; k++) blk_a[k] = 0xFF;
        blk_a[0] = 0x13; blk_a[2] = 20;
        for (int i = 1; i <= 11; i++) Put16(blk_a, 4 + 4 * (11 - i), i <= 10 ? (110 - 10 * i) * 100 : 500);
        for (int k = 0; k < 28; k++) blk_c[k] = (byte)(k % 2 == 1 || k > 12 ? 0xFF : k == 0 ? 1 : 5);
        for (int k = 0; k < 66; k++) blk_e[k] = 0xFF;
        Put16(blk_e, 0, 40); Put16(blk_e, 4, (int)imax); Put16(blk_e, 8, 42);
        for (int i = 0; i < 13; i++) Put16(blk_e, 12 + 4 * i, 200 + 100 * i);
        blk_e[64] = 0;

        SerialPort drv = Open(a[0]), ins = Open(a[1]);
        var bd = new List<byte>(); var bi = new List<byte>();
        DateTime td = DateTime.Now, ti = td;
        Console.WriteLine("stand-in ready: driver " + a[0] + ", instrument " + a[1]);
        while (true)
        {
            Poll(drv, bd, ref td, Drive, true);
            Poll(ins, bi, ref ti, Measure, false);
            Thread.Sleep(5);
        }
    }

    static SerialPort Open(string name)
    {
        var p = new SerialPort(name, 9600);
        p.Open();
        return p;
    }

    // A frame is what arrived until the line stays quiet for 30 ms; the program writes each whole.
    static void Poll(SerialPort p, List<byte> buf, ref DateTime last, Func<byte[], byte[]> answer, bool log)
    {
        try
        {
            int n = p.BytesToRead;
            if (n > 0)
            {
                var b = new byte[n];
                n = p.Read(b, 0, n);
                for (int i = 0; i < n; i++) buf.Add(b[i]);
                last = DateTime.Now;
            }
            else if (buf.Count > 0 && (DateTime.Now - last).TotalMilliseconds > 30)
            {
                byte[] f = buf.ToArray();
                buf.Clear();
                byte[] r = answer(f);
                if (log) Console.WriteLine(p.PortName + ": got " + f.Length + " bytes, answered " + (r == null ? 0 : r.Length));
                if (r != null) p.Write(r, 0, r.Length);
            }
        }
        catch (Exception e) { Console.WriteLine(p.PortName + ": " + e.Message); buf.Clear(); }
    }

    static byte Sum(byte[] b, int from, int to)
    {
        byte s = 0;
        for (int i = from; i < to; i++) s += b[i];
        return s;
    }

    static void Put16(byte[] b, int at, int v) { b[at] = (byte)(v >> 8); b[at + 2] = (byte)v; }

    static byte[] Reply(byte[] echo, byte[] data, int len)
    {
        int e = echo.Length;
        var r = new byte[e + len + 1];
        echo.CopyTo(r, 0);
        Array.Copy(data, 0, r, e, len);
        r[e + len] = Sum(r, e, e + len);
        return r;
    }

    static byte[] Drive(byte[] f)
    {
        int n = f.Length;
        if (n == 84 && f[0] == 'M' && f[1] == 'O' && f[4] == 'W' && f[83] == Sum(f, 0, 83))
        {
            // Short form for the production programmer: the data bytes only, and no echo.
            var d = new byte[152];
            for (int k = 0; k < 152; k++) d[k] = k % 2 == 1 ? (byte)0xFF : f[7 + k / 2];
            Store(d);
            return (byte[])ok.Clone();
        }
        if (n < 15 || f[0] != 'M' || f[1] != 0xFF || f[2] != 'O' || f[4] != 'S' || f[6] != 'O') return null;
        byte c = f[n - 1], s = Sum(f, 0, n - 1), cmd = f[8];
        if (c != s) return f;
        if ("WBDF".IndexOf((char)cmd) >= 0 && n != (cmd == 'W' ? 167 : cmd == 'D' ? 43 : cmd == 'F' ? 81 : n == 19 ? 19 : 63)) return f;
        int jobs = main[62] << 8 | main[64];
        switch ((char)cmd)
        {
            case 'L':
                var l = new byte[12];
                for (int k = 1; k < 12; k += 2) l[k] = 0xFF;
                l[0] = (byte)'L'; l[6] = main[66]; l[8] = main[68]; l[10] = main[70];
                return Reply(f, l, 12);
            case 'R':
                if (f[10] == 0xBA) return Reply(f, Record(), 66);
                var m = (byte[])main.Clone();
                Put16(m, 136, 500 + (int)(DateTime.Now - start).TotalMinutes);
                return Reply(f, m, 152);
            case 'A': return Reply(f, blk_a, (jobs & 1) != 0 && (jobs & 2) == 0 ? 4 : 48);
            case 'C': return Reply(f, blk_c, 28);
            case 'E': return Reply(f, blk_e, 66);
            case 'W': var w = new byte[152]; Array.Copy(f, 14, w, 0, 152); Store(w); break;
            case 'B': Array.Copy(f, 14, blk_a, 0, n == 19 ? 4 : 48); break;
            case 'D': for (int k = 0; k < 28; k++) if (k == 0 || f[14 + k] != 0) blk_c[k] = f[14 + k]; break; // delay 0 (step off) keeps the old one
            case 'F': Array.Copy(f, 14, blk_e, 0, 66); break;
            default: return f;
        }
        var o = new byte[n + 4];
        f.CopyTo(o, 0); ok.CopyTo(o, n);
        return o;
    }

    // A write's data byte at frame offset 14+k lands at reply offset k; 0xFF (or the field's own
    // "not updated" pattern) leaves the value as it was.
    static void Store(byte[] d)
    {
        var old = (byte[])main.Clone();
        for (int k = 0; k < 152; k++) if (d[k] != 0xFF) main[k] = d[k];
        if (d[0] != 0xFF) main[2] = d[2];
        main[6] = (byte)(((d[6] & 3) != 0 ? d[6] & 3 : old[6] & 3) | ((d[6] & 12) != 0 ? d[6] & 12 : old[6] & 12) | (d[6] & 16));
        main[58] = (d[58] & 0x7F) == 0x7F ? old[58] : (byte)(d[58] & 0x7F);
        main[60] = (byte)(((d[60] & 7) == 7 ? old[60] & 7 : d[60] & 7) | ((d[60] & 24) == 24 ? old[60] & 24 : d[60] & 24)
            | ((d[60] & 224) == 224 ? old[60] & 96 : d[60] & 96));
        foreach (int k in new[] { 62, 64, 66, 68, 70 }) main[k] = d[k];
        bool keep = (d[72] & 0x80) != 0;
        for (int c = 0; c < 14; c++)
        {
            main[72 + 4 * c] = keep ? old[72 + 4 * c] : (byte)(d[72 + 4 * c] & 0x7F);
            main[74 + 4 * c] = (byte)(keep ? old[74 + 4 * c] & 31 : d[74 + 4 * c] & 31);
        }
        main[74] |= (byte)((d[74] & 128) | ((d[74] & 64) != 0 ? old[74] & 32 : d[74] & 32));
        // The write carries AdjIH/AdjIL where the read shows the run time; the read has them at 140/142.
        main[136] = old[136]; main[138] = old[138];
        main[140] = d[136] != 0xFF ? d[136] : old[140];
        main[142] = d[138] != 0xFF ? d[138] : old[142];
    }

    // System record: temperatures, OTP count, working hours, code and firmware version.
    static byte[] Record()
    {
        var r = new byte[66];
        for (int k = 1; k < 66; k += 2) r[k] = 0xFF;
        r[2] = 65; r[10] = 2; r[14] = 92; r[18] = 81; r[22] = 74; r[32] = 7; r[34] = 23;
        int hours = 1234 + (int)(DateTime.Now - start).TotalHours;
        r[28] = (byte)(hours >> 8); r[30] = (byte)hours;
        return r;
    }

    static byte[] Measure(byte[] q)
    {
        if (q.Length != 26 || q[0] != 0xAA || q[2] != 95 || q[25] != Sum(q, 0, 25)) return null;
        double ratio = main[140] <= 100 && main[142] < 100 ? (main[140] + main[142] / 100.0) / 100 : 1;
        double i = ((main[0] & 3) << 8 | main[2]) / 1023.0 * imax * ratio * (1 + error / 100);
        uint raw = (uint)Math.Round(i * 10), u = i > 0 ? (uint)Math.Round(30 + 12 * i / imax) : 0;
        var r = new byte[26];
        r[0] = 0xAA; r[2] = 95;
        for (int k = 0; k < 4; k++) { r[3 + k] = (byte)(u >> 8 * k); r[7 + k] = (byte)(raw >> 8 * k); }
        r[25] = Sum(r, 0, 24);
        return r;
    }
}

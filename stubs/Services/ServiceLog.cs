// Stand-in record of what the SDK stand-ins (ads, store, analytics) and Application.OpenURL were asked; nothing leaves the process.
using System.Collections.Generic;

namespace Services
{
    public static class ServiceLog
    {
        static readonly List<string> s_Lines = new List<string>();

        public static void Record(string line) { s_Lines.Add(line); }

        // The lines since the last Take, oldest first; clears them.
        public static List<string> Take()
        {
            List<string> lines = new List<string>(s_Lines);
            s_Lines.Clear();
            return lines;
        }
    }
}

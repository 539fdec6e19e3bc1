// Plain stand-ins for the analytics SDKs (GameAnalytics, Facebook app events, Umeng): no network, nothing sent; each call is recorded in ServiceLog.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Services
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) { ServiceLog.Record("GameAnalytics " + eventName); }
    }

    public static class FB
    {
        // "FB <name>[ key=value ...]"
        public static void LogAppEvent(string name, Dictionary<string, object> parameters = null)
        {
            string line = "FB " + name;
            if (parameters != null) line += string.Concat(parameters.Select(p => " " + p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            ServiceLog.Record(line);
        }
    }
}

namespace Umeng
{
    public static class GA
    {
        public static void StartLevel(string level) { Services.ServiceLog.Record("Umeng StartLevel " + level); }
        public static void FinishLevel(string level) { Services.ServiceLog.Record("Umeng FinishLevel " + level); }
        public static void SetUserLevel(int level) { Services.ServiceLog.Record("Umeng SetUserLevel " + level); }
    }
}

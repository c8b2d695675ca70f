// Stand-in for the Umeng analytics SDK: GA keeps each call it gets, name and arguments, for the tests to read.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Umeng
{
    public static class GA
    {
        public static readonly List<string> Calls = new();
        /// <summary>
        /// In this stub nothing is sent to Umeng's analytics service, unlike the real SDK; each
        /// call only appends its method name and arguments to Calls.
        /// </summary>
        static void Keep(string args = "", [CallerMemberName] string call = null) => Calls.Add((call + " " + args).Trim());
        public static void ProfileSignIn(string puid) => Keep(puid);
        public static void ProfileSignOff() => Keep();
        public static void Event(string eventId, string label) => Keep(eventId + " " + label);
        public static void EventBegin(string eventId) => Keep(eventId);
        public static void EventEnd(string eventId) => Keep(eventId);
        public static void Buy(string item, int amount, double price) => Keep(item + " " + amount + " " + price);
        public static void Pay(double cash) => Keep(cash.ToString());
        public static void StartLevel(string level) => Keep(level);
        public static void FinishLevel(string level) => Keep(level);
        public static void FailLevel(string level) => Keep(level);
        public static void SetUserLevel(int level) => Keep(level.ToString());
    }
}

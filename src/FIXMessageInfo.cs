/*
 * Holds the data for one captured message as settable strings with no logic of its own, so any
 * formatting of times, delay or description happens wherever these properties are filled.
 */
namespace FIXCap
{
    class FIXMessageInfo
    {
        public string direction { get; set; }
        public string srcIp { get; set; }
        public string srcPort { get; set; }
        public string srcHost { get; set; }
        public string dstIp { get; set; }
        public string dstPort { get; set; }
        public string dstHost { get; set; }
        public string networkSendingTime { get; set; }
        public string fixSendingTime { get; set; }
        public string delay { get; set; }
        public string fixMessage { get; set; }
        public string fixMessageDescription { get; set; }
    }
}

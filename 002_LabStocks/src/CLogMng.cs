/*
 * Declares a log frequency enumeration and a log entry of text and level.
 */
namespace LabStocks
{
    public enum LogFreq
    {
        Always,
        Year,
        Month,
        Day,
        Hour
    }
    public struct LogItem
    {
        public string strDesc;
        public int level;
    }

}

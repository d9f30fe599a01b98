/*
 * Logging contract in which file names tag messages and EnableTrace turns Trace output on or off
 * per file.
 */
namespace Logic
{
    /// <summary>
    /// 日志接口（App.log）
    /// </summary>
    public interface Log
    {
        void To(string file, string msg);

        void Trace(string file, string format, params object[] args);

        void Print(string format, params object[] args);

        void Error(string file, string format, object[] args);

        void EnableTrace(string file, bool enable);
    }
}

/*
 * Declares the one debug-logging call that shared code uses, taking a format string and arguments.
 */
namespace Ixtelin.Emily.Common
{
    public interface ILogger
    {
        void Debug(string format, params object[] args);
    }
}

/*
 * Declares an empty internal class that has no members in this namespace.
 */
using Ixtelin;
using System.Timers;

using Ixtelin.MiniInstaller;

namespace Ixtelin.MiniInstallerService
{
    class IxtelinDevice
    {
    }
}

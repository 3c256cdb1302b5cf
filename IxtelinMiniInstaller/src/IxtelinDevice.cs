/*
 * Empty class: the constructor does nothing and no state is held.
 */
using System.Timers;
using System.Windows;

namespace Ixtelin.MiniInstaller
{
    class IxtelinDevice
    {
        public IxtelinDevice()
        {           
        }
        
    }
}

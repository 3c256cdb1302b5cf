// Stand-in for the Ixtelin core app, the caller of WCF_ISynapse: it makes the one call named on
// its command line, ForceUninstallWizard or UninstallWizard, to the running service.
using System;
using System.ServiceModel;
using Ixtelin.MiniInstallerService;

namespace CoreApp
{
    static class Program
    {
        static void Main(string[] args)
        {
            WCF_ISynapse synapse = new ChannelFactory<WCF_ISynapse>(new NetTcpBinding(SecurityMode.None), RzWizardService.SynapseAddress).CreateChannel();
            if (args.Length > 0 && args[0] == "ForceUninstallWizard")
            {
                synapse.ForceUninstallWizard();
            }
            else
            {
                synapse.UninstallWizard();
            }
            Console.WriteLine("Called " + (args.Length > 0 ? args[0] : "UninstallWizard"));
        }
    }
}

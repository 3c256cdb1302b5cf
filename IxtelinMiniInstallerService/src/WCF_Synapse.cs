/*
 * Exposes two WCF operations that each hand off to static helpers: ForceUninstallWizard forwards
 * to WCF_MiniInstallUI.SynapseMessage, and UninstallWizard runs three RzWizardService steps in a
 * fixed order.
 */
using System.ServiceModel;
using Ixtelin.MiniInstallerService.UpdateManager;
using RzWizardUIRes;
using System.ServiceProcess;

namespace Ixtelin.MiniInstallerService
{
    [System.ServiceModel.ServiceContract]
    public interface WCF_ISynapse
    {
        [OperationContract]
        void ForceUninstallWizard();

        [OperationContract]
        void UninstallWizard();
    }

    public class WCF_Synapse : WCF_ISynapse
    {
        public void ForceUninstallWizard()
        {
            WCF_MiniInstallUI.SynapseMessage();
        }

        public void UninstallWizard()
        {
            // The steps run in this order, and an exception from any one skips the ones after it.
            RzWizardService.OnUninstall();
            RzWizardService.OnDeleteFlag_Restart();
            RzWizardService.OnCleanUpPackage();
        }
    }

}

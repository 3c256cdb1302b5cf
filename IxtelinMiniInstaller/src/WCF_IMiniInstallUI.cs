using System.ServiceModel;

namespace Ixtelin.MiniInstaller
{
    /// <summary>
    /// What the mini installer asks of the service; operation names form the wire contract.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(WCF_IMiniInstallUICallback))]
    public interface WCF_IMiniInstallUI
    {
        [OperationContract]
        void SetFlag_Restart(string miniInstallerPath);

        [OperationContract]
        void DeleteFlag_Restart();

        [OperationContract]
        void UnInstall_WindowsService();

        [OperationContract]
        void CleanUp_Package();

        [OperationContract]
        void CleanUp_RzWizardPkg();

        [OperationContract(IsOneWay = true)]
        void Start_UpdateManager();

        /// <summary>
        /// Whether the window may close now.
        /// </summary>
        [OperationContract]
        bool Closing_UnIWindow();

        [OperationContract]
        void Closed_UnIWindow();
    }

    /// <summary>
    /// The UIInfoSender notices and the core app's message, sent back to the installer.
    /// </summary>
    public interface WCF_IMiniInstallUICallback
    {
        [OperationContract(IsOneWay = true)]
        void SetDownloadProgress(int value);

        [OperationContract(IsOneWay = true)]
        void SetDownloadProgressWaiting(bool value);

        [OperationContract(IsOneWay = true)]
        void SetInstallationError(int value);

        [OperationContract(IsOneWay = true)]
        void SetInstallProgress(int value);

        [OperationContract(IsOneWay = true)]
        void SetInternetLostError(int value);

        [OperationContract(IsOneWay = true)]
        void SetProgress(int value);

        [OperationContract(IsOneWay = true)]
        void SetProgressInfo(string value);

        [OperationContract(IsOneWay = true)]
        void SetProgressWaiting(bool value);

        [OperationContract(IsOneWay = true)]
        void SetStatus(string value);

        [OperationContract(IsOneWay = true)]
        void SetUpdateNInstallationCompleted(bool value);

        [OperationContract(IsOneWay = true)]
        void SynapseMessage();
    }
}

/*
 * Declares the progress, status, error and completion notices that an install run sends to the
 * window, each carrying a single value. MiniInstallerUI.SetUp_IUpdateManager subscribes to every
 * one of them and applies each to a control on the window thread.
 */
using System;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// The notices the install and update steps send to the window.
    /// </summary>
    public interface IUpdateNInstallManagerUI
    {
        /// <summary>
        /// True switches the download bar to an indeterminate marquee; false switches it back to a
        /// filled bar.
        /// </summary>
        event EventHandler<ProgressWaitingEventArgs> SetDownloadProgressWaitingEventHandler;
        /// <summary>
        /// Both error notices end the run in the window with a single OK. Their Value, the percent
        /// reached, is not displayed.
        /// </summary>
        event EventHandler<ProgressEventArgs> SetInstallationErrorEventHandler;
        event EventHandler<ProgressEventArgs> SetInstallProgressEventHandler;
        event EventHandler<ProgressWaitingEventArgs> SetProgressWaitingEventHandler;
        event EventHandler<ProgressEventArgs> SetProgressEventHandler;
        event EventHandler<ProgressEventArgs> SetDownloadProgressEventHandler;
        event EventHandler<ProgressInfoEventArgs> SetProgressInfoEventHandler;
        event EventHandler<StatusEventArgs> SetStatusEventHandler;
        event EventHandler<UnICompltedEventArgs> SetUpdateNInstallCompletedEventHandler;
        event EventHandler<ProgressEventArgs> SetInternetLostErrorEventHandler;
    }

    /// <summary>
    /// For the progress notices, Value is a percent that RzUpdate computes from 0 to 100, matching
    /// the bars' default range.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int value) { Value = value; }
        public int Value { get; private set; }
    }

    public class ProgressWaitingEventArgs : EventArgs
    {
        public ProgressWaitingEventArgs(bool value) { Value = value; }
        public bool Value { get; private set; }
    }

    public class ProgressInfoEventArgs : EventArgs
    {
        public ProgressInfoEventArgs(string value) { Value = value; }
        public string Value { get; private set; }
    }

    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(string value) { Value = value; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// Value: true when a restart is needed to finish.
    /// </summary>
    public class UnICompltedEventArgs : EventArgs
    {
        public UnICompltedEventArgs(bool value) { Value = value; }
        public bool Value { get; private set; }
    }
}

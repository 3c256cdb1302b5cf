/*
 * Relays installer progress, status, error and completion reports from static call sites to any UI
 * code that has subscribed, through one instance held in a static field. Constructing an instance
 * stores it in that field. Each later static Set call wraps its int, bool or string in the
 * matching event-args object and passes it to the protected raise method of the same name, which
 * invokes that channel's subscribers synchronously with a null sender. Subscribers for the ten
 * channels are kept in ten private delegate fields, and the custom add and remove accessors update
 * those fields without locks using compare-and-swap loops. An instance must be constructed before
 * any static Set call; otherwise the static field is null and the call throws
 * NullReferenceException.
 */
namespace Ixtelin.MiniInstaller
{
    using Ixtelin.UpdateNInstallManagerUI;
    using System;

    /// <summary>
    /// Each event has one backing field, one static entry point and one protected virtual raise
    /// method. A subclass can override a raise method to change how that single channel is
    /// delivered without touching the others.
    /// </summary>
    internal class UIInfoSender : IUpdateNInstallManagerUI
    {
        /// <summary>
        /// Backing delegate lists, one per event, where null means no subscribers. The accessors
        /// write them only through Interlocked.CompareExchange, and the raise methods read them
        /// only by copying into a local before invoking.
        /// </summary>
        private EventHandler<ProgressWaitingEventArgs> downloadProgressWaitingHandler;
        private EventHandler<ProgressEventArgs> installationErrorHander;
        private EventHandler<ProgressEventArgs> installProgressHandler;
        private EventHandler<ProgressWaitingEventArgs> installProgressWaitingHandler;
        private EventHandler<ProgressEventArgs> internetLostErrorHander;
        private EventHandler<ProgressEventArgs> progressEventHandler;
        private EventHandler<ProgressInfoEventArgs> progressInfoEventHandler;
        private EventHandler<ProgressWaitingEventArgs> progressWaitingEventHandler;
        /// <summary>
        /// Backs SetDownloadProgressEventHandler, not the download waiting event, which uses
        /// downloadProgressWaitingHandler above.
        /// </summary>
        private EventHandler<ProgressEventArgs> setDownloadProgressHandler;
        private EventHandler<UnICompltedEventArgs> updateNInstallCompletedEventHandler;
        /// <summary>
        /// Backs SetStatusEventHandler and is raised by the static SetStatus, even though its name
        /// differs from the event's.
        /// </summary>
        private EventHandler<StatusEventArgs> updateNInstallManagerUIStatus;
        /// <summary>
        /// The instance every static Set method forwards to. The constructor overwrites it, so if
        /// several instances are created only the most recently constructed one receives reports,
        /// and handlers attached to earlier instances hear nothing further.
        /// </summary>
        public static UIInfoSender uiInfoSender;

        /// <summary>
        /// Receives a bool in ProgressWaitingEventArgs, raised through the static
        /// SetDownloadProgressWaiting.
        /// </summary>
        public event EventHandler<ProgressWaitingEventArgs> SetDownloadProgressWaitingEventHandler
        {
            add
            {
                // Takes a snapshot of the current invocation list. After a failed swap this
                // variable instead holds the value CompareExchange found in the field, so the
                // retry starts from the latest list without rereading the field.
                EventHandler<ProgressWaitingEventArgs> downloadProgressWaitingHandler = this.downloadProgressWaitingHandler;
                while (true)
                {
                    EventHandler<ProgressWaitingEventArgs> comparand = downloadProgressWaitingHandler;
                    // Delegate.Combine builds a new list and leaves comparand untouched. With a
                    // null comparand the result is value itself, and subscribing the same handler
                    // twice adds it twice, so it then runs twice per raise.
                    EventHandler<ProgressWaitingEventArgs> updated = (EventHandler<ProgressWaitingEventArgs>) Delegate.Combine(comparand, value);
                    // CompareExchange replaces the field only if it still equals comparand, and it
                    // returns what was in the field either way. Example: thread A reads list L,
                    // thread B adds H2 making L2, and A's swap finds L2 instead of L. The call
                    // returns L2, and A loops to combine onto L2, so neither subscription is lost.
                    downloadProgressWaitingHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressWaitingEventArgs>>(ref this.downloadProgressWaitingHandler, updated, comparand);
                    // Reference equality with comparand means the swap took place and the accessor
                    // can return; any other result means another thread changed the list first.
                    if (ReferenceEquals(downloadProgressWaitingHandler, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                // Follows the same retry scheme as add, but shrinks the list with Delegate.Remove
                // instead of growing it.
                EventHandler<ProgressWaitingEventArgs> downloadProgressWaitingHandler = this.downloadProgressWaitingHandler;
                while (true)
                {
                    EventHandler<ProgressWaitingEventArgs> comparand = downloadProgressWaitingHandler;
                    // Delegate.Remove drops the last occurrence of value. If value is not
                    // subscribed, the list comes back unchanged and the swap still succeeds, so
                    // the loop ends. Removing the only handler yields null, which the raise method
                    // treats as no subscribers.
                    EventHandler<ProgressWaitingEventArgs> updated = (EventHandler<ProgressWaitingEventArgs>) Delegate.Remove(comparand, value);
                    downloadProgressWaitingHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressWaitingEventArgs>>(ref this.downloadProgressWaitingHandler, updated, comparand);
                    if (ReferenceEquals(downloadProgressWaitingHandler, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Carries an int code in ProgressEventArgs from the static SetInstallationError. Its
        /// accessors use the same compare-and-swap pattern on installationErrorHander.
        /// </summary>
        public event EventHandler<ProgressEventArgs> SetInstallationErrorEventHandler
        {
            add
            {
                EventHandler<ProgressEventArgs> installationErrorHander = this.installationErrorHander;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = installationErrorHander;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Combine(comparand, value);
                    installationErrorHander = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.installationErrorHander, updated, comparand);
                    if (ReferenceEquals(installationErrorHander, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<ProgressEventArgs> installationErrorHander = this.installationErrorHander;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = installationErrorHander;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Remove(comparand, value);
                    installationErrorHander = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.installationErrorHander, updated, comparand);
                    if (ReferenceEquals(installationErrorHander, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Carries install progress as an int in ProgressEventArgs, raised by the static
        /// SetInstallProgress.
        /// </summary>
        public event EventHandler<ProgressEventArgs> SetInstallProgressEventHandler
        {
            add
            {
                EventHandler<ProgressEventArgs> installProgressHandler = this.installProgressHandler;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = installProgressHandler;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Combine(comparand, value);
                    installProgressHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.installProgressHandler, updated, comparand);
                    if (ReferenceEquals(installProgressHandler, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<ProgressEventArgs> installProgressHandler = this.installProgressHandler;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = installProgressHandler;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Remove(comparand, value);
                    installProgressHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.installProgressHandler, updated, comparand);
                    if (ReferenceEquals(installProgressHandler, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Carries a general waiting flag as a bool, separate from the download waiting channel,
        /// and is raised by the static SetProgressWaiting.
        /// </summary>
        public event EventHandler<ProgressWaitingEventArgs> SetProgressWaitingEventHandler
        {
            add
            {
                EventHandler<ProgressWaitingEventArgs> progressWaitingEventHandler = this.progressWaitingEventHandler;
                while (true)
                {
                    EventHandler<ProgressWaitingEventArgs> comparand = progressWaitingEventHandler;
                    EventHandler<ProgressWaitingEventArgs> updated = (EventHandler<ProgressWaitingEventArgs>) Delegate.Combine(comparand, value);
                    progressWaitingEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressWaitingEventArgs>>(ref this.progressWaitingEventHandler, updated, comparand);
                    if (ReferenceEquals(progressWaitingEventHandler, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<ProgressWaitingEventArgs> progressWaitingEventHandler = this.progressWaitingEventHandler;
                while (true)
                {
                    EventHandler<ProgressWaitingEventArgs> comparand = progressWaitingEventHandler;
                    EventHandler<ProgressWaitingEventArgs> updated = (EventHandler<ProgressWaitingEventArgs>) Delegate.Remove(comparand, value);
                    progressWaitingEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressWaitingEventArgs>>(ref this.progressWaitingEventHandler, updated, comparand);
                    if (ReferenceEquals(progressWaitingEventHandler, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Carries general int progress from the static SetProgress. Handlers attached only to the
        /// download or install progress events do not see these reports.
        /// </summary>
        public event EventHandler<ProgressEventArgs> SetProgressEventHandler
        {
            add
            {
                EventHandler<ProgressEventArgs> progressEventHandler = this.progressEventHandler;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = progressEventHandler;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Combine(comparand, value);
                    progressEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.progressEventHandler, updated, comparand);
                    if (ReferenceEquals(progressEventHandler, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<ProgressEventArgs> progressEventHandler = this.progressEventHandler;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = progressEventHandler;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Remove(comparand, value);
                    progressEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.progressEventHandler, updated, comparand);
                    if (ReferenceEquals(progressEventHandler, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Carries download progress as an int, kept in setDownloadProgressHandler and raised by
        /// the static SetDownloadProgress.
        /// </summary>
        public event EventHandler<ProgressEventArgs> SetDownloadProgressEventHandler
        {
            add
            {
                EventHandler<ProgressEventArgs> setDownloadProgressHandler = this.setDownloadProgressHandler;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = setDownloadProgressHandler;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Combine(comparand, value);
                    setDownloadProgressHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.setDownloadProgressHandler, updated, comparand);
                    if (ReferenceEquals(setDownloadProgressHandler, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<ProgressEventArgs> setDownloadProgressHandler = this.setDownloadProgressHandler;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = setDownloadProgressHandler;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Remove(comparand, value);
                    setDownloadProgressHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.setDownloadProgressHandler, updated, comparand);
                    if (ReferenceEquals(setDownloadProgressHandler, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Carries a string in ProgressInfoEventArgs from the static SetProgressInfo. It is the
        /// only channel besides status that carries text.
        /// </summary>
        public event EventHandler<ProgressInfoEventArgs> SetProgressInfoEventHandler
        {
            add
            {
                EventHandler<ProgressInfoEventArgs> progressInfoEventHandler = this.progressInfoEventHandler;
                while (true)
                {
                    EventHandler<ProgressInfoEventArgs> comparand = progressInfoEventHandler;
                    EventHandler<ProgressInfoEventArgs> updated = (EventHandler<ProgressInfoEventArgs>) Delegate.Combine(comparand, value);
                    progressInfoEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressInfoEventArgs>>(ref this.progressInfoEventHandler, updated, comparand);
                    if (ReferenceEquals(progressInfoEventHandler, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<ProgressInfoEventArgs> progressInfoEventHandler = this.progressInfoEventHandler;
                while (true)
                {
                    EventHandler<ProgressInfoEventArgs> comparand = progressInfoEventHandler;
                    EventHandler<ProgressInfoEventArgs> updated = (EventHandler<ProgressInfoEventArgs>) Delegate.Remove(comparand, value);
                    progressInfoEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressInfoEventArgs>>(ref this.progressInfoEventHandler, updated, comparand);
                    if (ReferenceEquals(progressInfoEventHandler, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Receives status strings from the static SetStatus; the backing field is
        /// updateNInstallManagerUIStatus.
        /// </summary>
        public event EventHandler<StatusEventArgs> SetStatusEventHandler
        {
            add
            {
                EventHandler<StatusEventArgs> updateNInstallManagerUIStatus = this.updateNInstallManagerUIStatus;
                while (true)
                {
                    EventHandler<StatusEventArgs> comparand = updateNInstallManagerUIStatus;
                    EventHandler<StatusEventArgs> updated = (EventHandler<StatusEventArgs>) Delegate.Combine(comparand, value);
                    updateNInstallManagerUIStatus = System.Threading.Interlocked.CompareExchange<EventHandler<StatusEventArgs>>(ref this.updateNInstallManagerUIStatus, updated, comparand);
                    if (ReferenceEquals(updateNInstallManagerUIStatus, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<StatusEventArgs> updateNInstallManagerUIStatus = this.updateNInstallManagerUIStatus;
                while (true)
                {
                    EventHandler<StatusEventArgs> comparand = updateNInstallManagerUIStatus;
                    EventHandler<StatusEventArgs> updated = (EventHandler<StatusEventArgs>) Delegate.Remove(comparand, value);
                    updateNInstallManagerUIStatus = System.Threading.Interlocked.CompareExchange<EventHandler<StatusEventArgs>>(ref this.updateNInstallManagerUIStatus, updated, comparand);
                    if (ReferenceEquals(updateNInstallManagerUIStatus, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The completion channel, carrying a bool in UnICompltedEventArgs and raised by the static
        /// SetUpdateNInstallationCompleted.
        /// </summary>
        public event EventHandler<UnICompltedEventArgs> SetUpdateNInstallCompletedEventHandler
        {
            add
            {
                EventHandler<UnICompltedEventArgs> updateNInstallCompletedEventHandler = this.updateNInstallCompletedEventHandler;
                while (true)
                {
                    EventHandler<UnICompltedEventArgs> comparand = updateNInstallCompletedEventHandler;
                    EventHandler<UnICompltedEventArgs> updated = (EventHandler<UnICompltedEventArgs>) Delegate.Combine(comparand, value);
                    updateNInstallCompletedEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<UnICompltedEventArgs>>(ref this.updateNInstallCompletedEventHandler, updated, comparand);
                    if (ReferenceEquals(updateNInstallCompletedEventHandler, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<UnICompltedEventArgs> updateNInstallCompletedEventHandler = this.updateNInstallCompletedEventHandler;
                while (true)
                {
                    EventHandler<UnICompltedEventArgs> comparand = updateNInstallCompletedEventHandler;
                    EventHandler<UnICompltedEventArgs> updated = (EventHandler<UnICompltedEventArgs>) Delegate.Remove(comparand, value);
                    updateNInstallCompletedEventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<UnICompltedEventArgs>>(ref this.updateNInstallCompletedEventHandler, updated, comparand);
                    if (ReferenceEquals(updateNInstallCompletedEventHandler, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Carries an int in ProgressEventArgs from the static SetInternetLostError. It shares its
        /// args type with the progress channels but keeps its own subscriber list.
        /// </summary>
        public event EventHandler<ProgressEventArgs> SetInternetLostErrorEventHandler
        {
            add
            {
                EventHandler<ProgressEventArgs> internetLostErrorHander = this.internetLostErrorHander;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = internetLostErrorHander;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Combine(comparand, value);
                    internetLostErrorHander = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.internetLostErrorHander, updated, comparand);
                    if (ReferenceEquals(internetLostErrorHander, comparand))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<ProgressEventArgs> internetLostErrorHander = this.internetLostErrorHander;
                while (true)
                {
                    EventHandler<ProgressEventArgs> comparand = internetLostErrorHander;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>) Delegate.Remove(comparand, value);
                    internetLostErrorHander = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.internetLostErrorHander, updated, comparand);
                    if (ReferenceEquals(internetLostErrorHander, comparand))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Registers the new instance as the static target. Handlers must be attached to this same
        /// instance, because the static methods raise events only on whichever instance was
        /// constructed last.
        /// </summary>
        public UIInfoSender()
        {
            uiInfoSender = this;
        }

        /// <summary>
        /// Wraps value and raises the download progress event on the registered instance. The call
        /// resolves to the two-parameter protected overload of the same name. Every subscriber runs
        /// on the calling thread before this returns, and an exception from a handler propagates to
        /// this caller and skips the handlers after it.
        /// </summary>
        public static void SetDownloadProgress(int value)
        {
            uiInfoSender.SetDownloadProgress(null, new ProgressEventArgs(value));
        }

        /// <summary>
        /// Sends a bool to the download waiting subscribers through the registered instance.
        /// </summary>
        public static void SetDownloadProgressWaiting(bool value)
        {
            uiInfoSender.SetDownloadProgressWaiting(null, new ProgressWaitingEventArgs(value));
        }

        /// <summary>
        /// Sends an int error code to installation error subscribers. The value reaches handlers
        /// unchanged inside ProgressEventArgs.
        /// </summary>
        public static void SetInstallationError(int value)
        {
            uiInfoSender.SetInstallationError(null, new ProgressEventArgs(value));
        }

        /// <summary>
        /// Forwards install progress to the registered instance's install progress subscribers.
        /// </summary>
        public static void SetInstallProgress(int value)
        {
            uiInfoSender.SetInstallProgress(null, new ProgressEventArgs(value));
        }

        /// <summary>
        /// Reports the internet-lost error as an int through its own channel, separate from
        /// installation errors.
        /// </summary>
        public static void SetInternetLostError(int value)
        {
            uiInfoSender.SetInternetLostError(null, new ProgressEventArgs(value));
        }

        /// <summary>
        /// Forwards general progress; subscribers of the download and install progress events are
        /// not invoked.
        /// </summary>
        public static void SetProgress(int value)
        {
            uiInfoSender.SetProgress(null, new ProgressEventArgs(value));
        }

        /// <summary>
        /// Wraps the string in ProgressInfoEventArgs and raises the info event with a null sender.
        /// </summary>
        public static void SetProgressInfo(string value)
        {
            uiInfoSender.SetProgressInfo(null, new ProgressInfoEventArgs(value));
        }

        /// <summary>
        /// Raises the general waiting event with the given flag; the download waiting channel is
        /// not touched.
        /// </summary>
        public static void SetProgressWaiting(bool value)
        {
            uiInfoSender.SetProgressWaiting(null, new ProgressWaitingEventArgs(value));
        }

        /// <summary>
        /// Wraps the string in StatusEventArgs and invokes the status subscribers synchronously.
        /// </summary>
        public static void SetStatus(string value)
        {
            uiInfoSender.SetStatus(null, new StatusEventArgs(value));
        }

        /// <summary>
        /// Raises the completion event with the given bool; the shown code leaves the registered
        /// instance and its subscribers in place afterwards.
        /// </summary>
        public static void SetUpdateNInstallationCompleted(bool value)
        {
            uiInfoSender.SetUpdateNInstallationCompleted(null, new UnICompltedEventArgs(value));
        }

        /// <summary>
        /// Copies the field into a local before the null check, so a concurrent removal of the last
        /// handler between the check and the call cannot leave a null to invoke. The copied list
        /// runs in subscription order, and handlers added or removed during the raise do not affect
        /// this call.
        /// </summary>
        protected virtual void SetDownloadProgress(object sender, ProgressEventArgs e)
        {
            EventHandler<ProgressEventArgs> setDownloadProgressHandler = this.setDownloadProgressHandler;
            if (setDownloadProgressHandler != null)
            {
                setDownloadProgressHandler(sender, e);
            }
        }

        /// <summary>
        /// Uses the same copy-then-check pattern for downloadProgressWaitingHandler. Without
        /// subscribers the report is silently dropped.
        /// </summary>
        protected virtual void SetDownloadProgressWaiting(object sender, ProgressWaitingEventArgs e)
        {
            EventHandler<ProgressWaitingEventArgs> downloadProgressWaitingHandler = this.downloadProgressWaitingHandler;
            if (downloadProgressWaitingHandler != null)
            {
                downloadProgressWaitingHandler(sender, e);
            }
        }

        /// <summary>
        /// Invokes installationErrorHander through a local copy. Overriding this method in a
        /// subclass is the one hook for changing installation error delivery.
        /// </summary>
        protected virtual void SetInstallationError(object sender, ProgressEventArgs e)
        {
            EventHandler<ProgressEventArgs> installationErrorHander = this.installationErrorHander;
            if (installationErrorHander != null)
            {
                installationErrorHander(sender, e);
            }
        }

        /// <summary>
        /// Invokes the install progress subscribers through a local snapshot; with no subscribers
        /// nothing happens.
        /// </summary>
        protected virtual void SetInstallProgress(object sender, ProgressEventArgs e)
        {
            EventHandler<ProgressEventArgs> installProgressHandler = this.installProgressHandler;
            if (installProgressHandler != null)
            {
                installProgressHandler(sender, e);
            }
        }

        /// <summary>
        /// Invokes internetLostErrorHander through a local copy taken before the null test.
        /// </summary>
        protected virtual void SetInternetLostError(object sender, ProgressEventArgs e)
        {
            EventHandler<ProgressEventArgs> internetLostErrorHander = this.internetLostErrorHander;
            if (internetLostErrorHander != null)
            {
                internetLostErrorHander(sender, e);
            }
        }

        /// <summary>
        /// Invokes the general progress list through a snapshot. Handlers receive the sender passed
        /// in, which is null when called from the static SetProgress.
        /// </summary>
        protected virtual void SetProgress(object sender, ProgressEventArgs e)
        {
            EventHandler<ProgressEventArgs> progressEventHandler = this.progressEventHandler;
            if (progressEventHandler != null)
            {
                progressEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Invokes the info subscribers through a local copy. An exception in one handler stops the
        /// remaining ones and propagates to the static caller.
        /// </summary>
        protected virtual void SetProgressInfo(object sender, ProgressInfoEventArgs e)
        {
            EventHandler<ProgressInfoEventArgs> progressInfoEventHandler = this.progressInfoEventHandler;
            if (progressInfoEventHandler != null)
            {
                progressInfoEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Invokes the general waiting subscribers through a snapshot of
        /// progressWaitingEventHandler.
        /// </summary>
        protected virtual void SetProgressWaiting(object sender, ProgressWaitingEventArgs e)
        {
            EventHandler<ProgressWaitingEventArgs> progressWaitingEventHandler = this.progressWaitingEventHandler;
            if (progressWaitingEventHandler != null)
            {
                progressWaitingEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Reads updateNInstallManagerUIStatus once into a local and invokes it if any handler is
        /// attached.
        /// </summary>
        protected virtual void SetStatus(object sender, StatusEventArgs e)
        {
            EventHandler<StatusEventArgs> updateNInstallManagerUIStatus = this.updateNInstallManagerUIStatus;
            if (updateNInstallManagerUIStatus != null)
            {
                updateNInstallManagerUIStatus(sender, e);
            }
        }

        /// <summary>
        /// Invokes the completion subscribers through a local copy. As with the other channels,
        /// delivery is synchronous, so the static caller resumes only after every handler has
        /// returned.
        /// </summary>
        protected virtual void SetUpdateNInstallationCompleted(object sender, UnICompltedEventArgs e)
        {
            EventHandler<UnICompltedEventArgs> updateNInstallCompletedEventHandler = this.updateNInstallCompletedEventHandler;
            if (updateNInstallCompletedEventHandler != null)
            {
                updateNInstallCompletedEventHandler(sender, e);
            }
        }
    }
}

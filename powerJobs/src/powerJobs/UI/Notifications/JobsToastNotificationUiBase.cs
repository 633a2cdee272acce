/*
 * Supplies the two text lines of a toast that lists Vault jobs. Subclasses provide the general and
 * detailed messages and the image.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace powerJobs.UI.Notifications
{
    public interface IVaultJobVm
    {
        string Description { get; }
    }

    public abstract class JobsToastNotificationUiBase : ToastNotificationUi
    {
        /// <summary>
        /// This sequence is read again each time Text is enumerated.
        /// </summary>
        private readonly IEnumerable<IVaultJobVm> _jobs;

        protected JobsToastNotificationUiBase(IEnumerable<IVaultJobVm> jobs)
        {
            _jobs = jobs;
        }

        protected abstract string DetailedMessage { get; }
        protected abstract string GeneralMessage { get; }

        /// <summary>
        /// The general message, then the detailed message followed by each job's description.
        /// </summary>
        protected override IEnumerable<string> Text
        {
            get
            {
                yield return GeneralMessage;
                // With jobs described "A" and "B", this line is the detailed message, then A, then
                // B, separated by newlines. The toast always has two text elements, however many
                // jobs there are; with no jobs, this line is just the detailed message.
                yield return string.Join(Environment.NewLine,
                    new[] { DetailedMessage }.Concat(_jobs.Select(job => job.Description)));
            }
        }
    }
}

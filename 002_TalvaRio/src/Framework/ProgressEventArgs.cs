/*
 * Carries one read-only status text for progress events.
 */
namespace TalvaRio.Framework {
    public class ProgressEventArgs {
        public ProgressEventArgs(string status) {
            Status = status;
        }

        public string Status { get; private set; }
    }
}

/*
 * Per-job delivery counts by outcome, each kept as a string, so every count must be parsed before
 * summing or comparing.
 */
namespace NewsletterAddIn.Classes
{
    public struct JobStatistics
    {
        public string TotalRecipients;
        public string Success;
        public string UserUnknown;
        public string HostUnknown;
        public string RelayDenied;
        public string OtherError;
        public string DoNotEmail;
        public string Timeout;
        public string JobID;
    }

}

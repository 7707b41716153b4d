/*
 * Summary of one mailing job. Recipient count, submit date and job ID are all strings and need
 * parsing before numeric use.
 */
namespace NewsletterAddIn.Classes
{
    public struct JobInformation
    {
        public string RecipientCount;
        public string Status;
        public string From;
        public string SubmitDate;
        public string FromIP;
        public string MailingName;
        public string JobID;
        public string Subject;
    }

}

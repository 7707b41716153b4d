/*
 * One form submission record, with every field, including the IDs and submission time, held as a
 * string.
 */
namespace NewsletterAddIn.Classes
{
    public struct FormSubmission
    {
        public string ID;
        public string Form_ID;
        public string SubmissionTime;
        public string IP;
        public string Referrer;
        public string Email;
        public string Contact_ID;
    }

}

/*
 * Carries one contact import's message, record count and file category number.
 */
namespace NewsletterAddIn.Classes
{
    public struct ContactImportResult
    {
        public string Message;
        public int RecordCount;
        public int ImportFileCategoryID;
    }

}

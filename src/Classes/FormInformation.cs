/*
 * Describes one form. Counts such as ResponseCount and NewSignUpCount are strings, so they must be
 * parsed before any arithmetic.
 */
namespace NewsletterAddIn.Classes
{
    public struct FormInformation
    {
        public string ID;
        public string FormName;
        public string Heading;
        public string ResponseCount;
        public string Category;
        public string NewSignUpCount;
        public string FormFields;
    }

}

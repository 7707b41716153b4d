/*
 * Holds a test message's result code and its explanation, both as strings.
 */
namespace NewsletterAddIn.Classes
{
    public struct TestMessageResult
    {
        public string ResultCode;
        public string ResultExplanation;
    }
}

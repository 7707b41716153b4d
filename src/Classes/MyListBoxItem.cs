/*
 * Pairs a displayed Text with a Value; ToString returns only Text.
 */
namespace NewsletterAddIn.Classes
{
    public class MyListBoxItem
    {
        public string Text;
        public string Value;

        public override string ToString()
        {
            return Text;
        }
    }
}

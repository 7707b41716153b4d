using System.Windows.Forms;
using NewsletterAddIn.Properties;
using NewsletterAddIn.Wnd;

namespace NewsletterAddIn.Classes
{
    /// <summary>
    /// Reads the product name and the stored access data of the delivery service, and hands out a client
    /// for it.
    /// </summary>
    class AlnedexHelper
    {
        /// <summary>
        /// Why GetAlnedexClient gave null: "" when the service could not be reached, "cancel" when the user
        /// cancelled the settings dialog.
        /// </summary>
        public string LastError { get; private set; } = "";

        public static string GetProductName()
        {
            return "Alnedex";
        }

        public string GetAlnedexDomain()
        {
            return Settings.Default.AlnedexDomain.TrimEnd('/');
        }

        public string GetUserName()
        {
            return Settings.Default.AlnedexUserName;
        }

        public string GetPassword()
        {
            return Settings.Default.AlnedexPassword;
        }

        /// <summary>
        /// Asks for user name and password while one of them is missing, then checks that the service
        /// answers. A refused login still gives a client: its calls then report the service's message.
        /// </summary>
        public AlnedexClient GetAlnedexClient()
        {
            LastError = "";
            while (string.IsNullOrEmpty(GetUserName()) || string.IsNullOrEmpty(GetPassword()))
            {
                if (new DlgSettings().ShowDialog() != DialogResult.OK)
                {
                    LastError = "cancel";
                    return null;
                }
            }

            AlnedexClient client = new AlnedexClient(GetAlnedexDomain()) { UserName = GetUserName(), Password = GetPassword() };
            client.CreateLoginToken();
            if (client.ConnectionFailed) return null;
            return client;
        }
    }
}

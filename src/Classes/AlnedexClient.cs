using System;
using System.Net;
using System.Text;
using DevExpress.XtraEditors;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NewsletterAddIn.Classes
{
    /// <summary>
    /// Talks to the delivery service: each request is an RDXMLCommand posted to the service, each reply an
    /// RDXMLResponse. Lists travel as JSON text in the reply's Report.
    /// </summary>
    class AlnedexClient
    {
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
        public string Domain { get; private set; }

        /// <summary>
        /// The message of the last call's failure, "" after a successful call.
        /// </summary>
        public string ErrorMessage { get; private set; } = "";

        public bool ConnectionFailed { get; private set; }

        public AlnedexClient(string aDomain)
        {
            Domain = aDomain;
        }

        /// <summary>
        /// Sends the command with the client's credentials; null when the service can't be reached or does
        /// not answer with anOkResponse.
        /// </summary>
        private RDXMLResponse Send(RDXMLCommand aCommand, string anOkResponse)
        {
            ErrorMessage = "";
            ConnectionFailed = false;
            aCommand.UserName = UserName;
            aCommand.Password = Password;
            RDXMLResponse response = new RDXMLResponse();
            try
            {
                using (WebClient webClient = new WebClient { Encoding = Encoding.UTF8 })
                    response.CreateFromCrudeString(webClient.UploadString(Domain + "/rdxml.aspx", aCommand.ToXMLString()));
            }
            catch (Exception ex)
            {
                ConnectionFailed = true;
                ErrorMessage = "Keine Verbindung zum '" + AlnedexHelper.GetProductName() + "' Server möglich: " + ex.Message;
                return null;
            }
            if (response.ResponseString != anOkResponse)
            {
                ErrorMessage = response.MessageToUser != "" ? response.MessageToUser : response.ResponseString;
                return null;
            }
            return response;
        }

        /// <summary>
        /// A token that logs the user in on the service's pages, or "" when the login is refused.
        /// </summary>
        public string CreateLoginToken()
        {
            RDXMLResponse response = Send(new RDXMLCommand { Command = ServerCommands.RD_CREATE_LOGIN_TOKEN }, ServerCommands.RD_TOKEN_CREATED);
            return response == null ? "" : response.Report;
        }

        public JArray RetrieveJobs(int aCount)
        {
            RDXMLResponse response = Send(new RDXMLCommand { Command = ServerCommands.RD_GET_LIST_OF_JOBS, RecipientCount = aCount.ToString() }, ServerCommands.RD_LIST_OF_JOBS);
            return response == null ? null : JArray.Parse(response.Report);
        }

        public JArray RetrieveSpecialQuery(string aJobID, string aQueryName, string aParameter)
        {
            RDXMLResponse response = Send(new RDXMLCommand { Command = ServerCommands.RD_GET_SPECIAL_QUERY, JobID = aJobID, Name = aQueryName, Message = aParameter }, ServerCommands.RD_GET_SPECIAL_QUERY_OK);
            return response == null ? null : JArray.Parse(response.Report);
        }

        public bool CancelMailing(string aJobID)
        {
            return Send(new RDXMLCommand { Command = ServerCommands.RD_CANCEL_MAILING, JobID = aJobID }, ServerCommands.RD_CANCEL_MAILING_OK) != null;
        }

        public bool ResumeMailing(string aJobID)
        {
            return Send(new RDXMLCommand { Command = ServerCommands.RD_RESUME_MAILING, JobID = aJobID }, ServerCommands.RD_RESUME_MAILING_OK) != null;
        }

        /// <summary>
        /// Sends the recipients ({"Email", "RecordID"} each) as a new list; the result names its category.
        /// </summary>
        public ContactImportResult ImportContacts(string aListName, JArray aRecipients)
        {
            RDXMLResponse response = Send(new RDXMLCommand { Command = ServerCommands.RD_IMPORT_CONTACTS, Name = aListName, RecipientCount = aRecipients.Count.ToString(), RecipientList = aRecipients.ToString(Formatting.None) }, ServerCommands.RD_IMPORT_CONTACTS_OK);
            return response == null ? new ContactImportResult() : JsonConvert.DeserializeObject<ContactImportResult>(response.Report);
        }

        /// <summary>
        /// The form's new submissions, after marking those with anImportedIDs as imported.
        /// </summary>
        public JArray RetrieveFormSubmissions(string aFormID, JArray anImportedIDs)
        {
            RDXMLResponse response = Send(new RDXMLCommand { Command = ServerCommands.RD_RETRIEVE_FORM_SUBMISSIONS, JobID = aFormID, RecipientList = anImportedIDs.ToString(Formatting.None) }, ServerCommands.RD_LIST_OF_FORM_SUBMISSIONS);
            return response == null ? null : JArray.Parse(response.Report);
        }

        public bool HasError()
        {
            return ErrorMessage != "";
        }

        public void ShowErrorMessage()
        {
            XtraMessageBox.Show(ErrorMessage, AlnedexHelper.GetProductName());
        }
    }
}


/*
 * Gathers the fixed values exchanged with the mailing server: readable status messages, request
 * names with their reply names, account type codes, delivery result codes with descriptions, and
 * delivery modes. Every member is a public constant, so callers send or compare these exact values
 * and the class holds no state. Most replies are the request text plus "Ok", but several are not.
 * Replies must therefore be matched against their own constant, never built by appending a suffix.
 */
namespace NewsletterAddIn.Classes {
    /// <summary>
    /// Every member is const, so no instance is needed to read one. Each value is copied into every
    /// compiled caller, so changing a value means rebuilding every assembly that uses it.
    /// </summary>
    public class ServerCommands 
    {
        //Result codes RD
        public const string RD_CREATETRIALFAILED = "Trial Account Creation Failed";
        /// <summary>
        /// These readable messages must match exactly, including case, spaces and punctuation. For
        /// example, "Trial Account Created." has a trailing period that a comparison must include.
        /// </summary>
        public const string RD_TRIAL_CREATED = "Trial Account Created.";
        public const string RD_OK = "OK";
        public const string RD_LOGIN_FAILED = "Login failed";
        public const string RD_LOGIN_OK = "Login successful";
        public const string RD_PWD_CHANGED = "Password changed successfully";
        public const string RD_PWD_CHANGE_FAILED = "Password change failed";
        public const string RD_PWD_RETRIEVAL_FAILED = "Password retrieval failed";
        public const string RD_PWD_RETRIEVED = "Password retrieved successfully";
        public const string RD_REPORT_RETRIEVAL_FAILED = "Report retrieval failed";
        public const string RD_REPORT_RETRIEVED = "Report retrieved successfully";
        public const string RD_DELIVERY_FAILED = "Email delivery failed";
        public const string RD_DELIVERY_OK = "Email delivery successful";
        //info
        public const string RD_HERE_ARE_THE_STATS = "Here are the Account Stats";
        /// <summary>
        /// "Failed" is a bare generic word, unlike the specific failure messages above it.
        /// </summary>
        public const string RD_FAILED = "Failed";
        public const string RD_JOB_CANCELED = "JobCanceled";
        public const string RD_JOB_PAUSED = "JobPaused";
        /// <summary>
        /// Two distinct reply values tell the caller whether new subscribers came back or none did.
        /// </summary>
        public const string RD_NEW_SUBSCRIBERS = "HereAreNewSubscribers";
        public const string RD_NO_NEW_SUBSCRIBERS = "NoNewSubscribers";

        /// <summary>
        /// Spam trigger checks have two possible reply values, a report or a failure, which are
        /// separate from the request value CheckSpamTriggers.
        /// </summary>
        public const string RD_SPAM_TRIGGER_REPORT = "SpamTriggerReport";
        public const string RD_SPAM_TRIGGER_FAILED = "SpamTriggerFailed";
        public const string RD_TEST_MESSAGE_STATUS_RESULT = "TestMessageStatusResult";
        public const string RD_UPGRADE_ACCOUNT_RESULT = "UpgradeAccountResult";


        //For notifying server that job
        //finished
        public const string RD_NOTIFY_MAILING_FINISHED = "RDNotifyMailingFinished";
        /// <summary>
        /// This reply is the request text plus "Ok". The same pattern holds for the retry, pause,
        /// cancel, resume and import pairs that follow.
        /// </summary>
        public const string RD_NOTIFY_MAILING_FINISHED_OK = "RDNotifyMailingFinishedOk";

        //Used to tell RD to retry mailing that is pending
        public const string RD_RETRY_MAILING = "RDRetryMailing";
        public const string RD_RETRY_MAILING_OK = "RDRetryMailingOk";

        //Used to notify RD that user pressed pause mailing 
        public const string RD_PAUSE_MAILING = "RDPauseMailing";
        public const string RD_PAUSE_MAILING_OK = "RDPauseMailingOk";

        //Used to notify RD that user pressed  cancel mailing 
        //while sending newsletter
        public const string RD_CANCEL_MAILING = "RDCancelMailing";
        public const string RD_CANCEL_MAILING_OK = "RDCancelMailingOk";

        //Used to notify Rd that user pressed resume mailing
        public const string RD_RESUME_MAILING = "RDResumeMailing";
        public const string RD_RESUME_MAILING_OK = "RDResumeMailingOk";

        //Import contacts
        public const string RD_IMPORT_CONTACTS = "RDImportContacts";
        public const string RD_IMPORT_CONTACTS_OK = "RDImportContactsOk";

        //Create login token
        public const string RD_CREATE_LOGIN_TOKEN = "RDCreateToken";
        /// <summary>
        /// This reply does not follow the "Ok" pattern: the request is "RDCreateToken" and the
        /// reply is "RDTokenCreated".
        /// </summary>
        public const string RD_TOKEN_CREATED = "RDTokenCreated";

        //Get list of jobs
        public const string RD_GET_LIST_OF_JOBS = "RDGetListOfJobs";
        /// <summary>
        /// This reply drops "Get" from the request text, giving "RDListOfJobs" for
        /// "RDGetListOfJobs".
        /// </summary>
        public const string RD_LIST_OF_JOBS = "RDListOfJobs";

        //Command
        public const string RD_CREATE_TRIAL = "CreateTrial";
        /// <summary>
        /// The values in this command group carry no "RD" prefix, for example "Send" and
        /// "CancelJob", although the constant names do.
        /// </summary>
        public const string RD_RETRIEVE_PWD = "RetrievePwd";
        public const string RD_CHANGE_PWD = "ChangePwd";
        public const string RD_RETRIEVE_INFO = "RetrieveInfo";
        public const string RD_RETRIEVE_REPORT = "RetrieveReport";
        public const string RD_SEND_MAILS = "Send";
        public const string RD_CANCEL_JOB = "CancelJob";
        public const string RD_LOGIN_OK_USE_SV = "UseDiffServer";//used for telling newsletter addin to use diff server

        public const string RD_UPDATE_ACCOUNTS = "UpdateAccounts"; //used to update account balances
        public const string RD_RETRIEVE_SUBSCRIBERS = "RetrieveSubscribers";
        public const string RD_CHECK_SPAM_TRIGGERS = "CheckSpamTriggers";
        public const string RD_TEST_MESSAGE_STATUS = "TestMessageStatus";
        public const string RD_UPGRADE_ACCOUNT = "UpgradeAccount";
        public const string RD_RETRIEVE_USER_ACCOUNTS = "RetUserAccounts";
        /// <summary>
        /// This reply is singular, "RetUserAccountOk", against the plural request
        /// "RetUserAccounts", so appending "Ok" to the request would not match it.
        /// </summary>
        public const string RD_RETRIEVE_USER_ACCOUNTS_RETRIEVED = "RetUserAccountOk";

        public const string RD_RETRIEVE_DONOTEMAIL_LIST = "RetDoNotEmail";
        /// <summary>
        /// This pair does follow the "Ok" pattern: "RetDoNotEmail" becomes "RetDoNotEmailOk".
        /// </summary>
        public const string RD_RETRIEVE_DONOTEMAIL_LIST_RETRIEVED = "RetDoNotEmailOk";

        //used to retrieve table queries for job
        public const string RD_RETRIEVE_JOB_EXECUTE_TABLE = "JobExecute";

        //used for load balancing
        public const string RD_RETRIEVE_LOAD = "RetrieveLoad";
        /// <summary>
        /// This reply ends in "Result" rather than "Ok".
        /// </summary>
        public const string RD_RETRIEVE_LOAD_RESULT = "RetrieveLoadResult";

        //used to get MACs
        public const string RD_RETRIEVE_MACS = "RTMacs";
        /// <summary>
        /// The reply is "RTMacsROk", not "RTMacs" plus "Ok".
        /// </summary>
        public const string RD_RETRIEVE_MACS_RETRIEVED = "RTMacsROk";

        //ip servers
        public const string RD_RETRIEVE_IP_SERVERS = "RTTPServers";
        public const string RD_RETRIEVE_IP_SERVERS_RETRIEVED = "RTTPServersOk";

        //One time upgrades
        public const string RD_RETRIEVE_ONE_TIME_UPGRADES = "RTTPOneTimeUpgrades";
        /// <summary>
        /// The request uses the prefix "RTTP" but the reply uses "RTT". The billing and plans pairs
        /// below share this split, so reply checks must use these constants.
        /// </summary>
        public const string RD_RETRIEVE_ONE_TIME_UPGRADES_RETRIEVED = "RTTOneTimeUpgradesOk";

        //Billing plans
        public const string RD_RETRIEVE_BILLING = "RTTPBilling";
        public const string RD_RETRIEVE_BILLING_RETRIEVED = "RTTBillingOk";

        //Plans
        public const string RD_RETRIEVE_PLANS = "RTTPPlans";
        public const string RD_RETRIEVE_PLANS_RETRIEVED = "RTTPlansOk";

        //Job information
        public const string RD_GET_JOB_INFORMATION = "RDJobSummary";
        /// <summary>
        /// The string values say "JobSummary" while the constant names say job information.
        /// Anything that matches the raw text will see "RDJobSummary".
        /// </summary>
        public const string RD_GET_JOB_INFORMATION_OK = "RDJobSummaryOk";


		//Job statistics
		public const string RD_GET_JOB_STATISTICS = "RDJobStatistics";
		/// <summary>
		/// The statistics, clicks and views, special query and domain key pairs all use the request
		/// text plus "Ok".
		/// </summary>
		public const string RD_GET_JOB_STATISTICS_OK = "RDJobStatisticsOk";


		//Job Clicks & Views
		public const string RD_GET_CLICKS_VIEWS = "RDGetClicksViews";
		public const string RD_GET_CLICKS_VIEWS_OK = "RDGetClicksViewsOk";


		//Job special queries
		public const string RD_GET_SPECIAL_QUERY = "RDGetSpecialQuery";
		public const string RD_GET_SPECIAL_QUERY_OK = "RDGetSpecialQueryOk";


		//Create Domain Key
		public const string RD_CREATE_DOMAIN_KEY = "RDCreateDomainKey";
		public const string RD_CREATE_DOMAIN_KEY_OK = "RDCreateDomainKeyOk";

        //Retrieve delivery status
        public const string RD_RETRIEVE_DELIVERY_STATUS = "RDDeliveryStatusOk";
        
        //Does job exist
        public const string RD_RETRIEVE_DOES_JOB_EXIST = "RDDoesJobExist";

        //Forms
        public const string RD_RETRIEVE_FORMS = "RDRetrieveForms";
        /// <summary>
        /// The forms reply is "RDListOfForms", unrelated in shape to the request "RDRetrieveForms".
        /// The submissions pair likewise becomes "RDListOfFormSubmissions".
        /// </summary>
        public const string RD_LIST_OF_FORMS = "RDListOfForms";
        public const string RD_RETRIEVE_FORM_SUBMISSIONS = "RDFormSubmissions";
        public const string RD_LIST_OF_FORM_SUBMISSIONS = "RDListOfFormSubmissions";

        //Contact info
        public const string RD_RETRIEVE_CONTACT = "RDRetrieveContact";
        /// <summary>
        /// The contact reply is "RDContactData", not the request text plus "Ok".
        /// </summary>
        public const string RD_CONTACT_DATA = "RDContactData";

        //Account types for signing on
        public const string RD_ENDUSER = "0";
        /// <summary>
        /// Account types are digit strings, not ints. An integer type such as 3 must be turned into
        /// the text "3" before it can match RD_AGENCY_ADMIN.
        /// </summary>
        public const string RD_ADMIN = "1";
        public const string RD_RESELLER_ADMIN = "2";
        public const string RD_AGENCY_ADMIN = "3";
        public const string RD_AGENCY_ENDUSER = "4";

        //Delivery Result Codes
        public const int RD_STATUS_SUCCESS = (int)DeliveryResult.STATUS_SUCCESS;
        /// <summary>
        /// Casting an enum member is a constant expression, so these can be const ints that follow
        /// DeliveryResult. For example, RD_STATUS_RELAYDENIED is 4 and RD_STATUS_TIMEOUT is 10.
        /// </summary>
        public const int RD_STATUS_MAILBOXFULL = (int)DeliveryResult.STATUS_MAILBOXFULL;
        public const int RD_STATUS_HOSTUNKNOWN = (int)DeliveryResult.STATUS_HOSTUNKNOWN;
        public const int RD_STATUS_USERUNKNOWN = (int)DeliveryResult.STATUS_USERUNKNOWN;
        public const int RD_STATUS_RELAYDENIED = (int)DeliveryResult.STATUS_RELAYDENIED;
        public const int RD_STATUS_ERRORUNKNOWN = (int)DeliveryResult.STATUS_ERRORUNKNOWN;
        public const int RD_STATUS_DO_NOT_EMAIL = (int)DeliveryResult.STATUS_DO_NOT_EMAIL;
        public const int RD_STATUS_INVALID_ADDRESS = (int)DeliveryResult.STATUS_INVALID_ADDRESS;
        public const int RD_STATUS_COMPLAINT = (int)DeliveryResult.STATUS_COMPLAINT;
        public const int RD_STATUS_REMOVAL = (int)DeliveryResult.STATUS_REMOVAL;
        public const int RD_STATUS_TIMEOUT = (int)DeliveryResult.STATUS_TIMEOUT;


        //Delivery Result Descriptions
        public const string RD_STATUS_SUCCESS_DESCR = "Successfully sent";
        /// <summary>
        /// The descriptions pair with the codes above by name only; nothing in the code links them.
        /// COMPLAINT (8) and REMOVAL (9) have no description constant here.
        /// </summary>
        public const string RD_STATUS_MAILBOXFULL_DESCR = "Mailbox full";
        public const string RD_STATUS_HOSTUNKNOWN_DESCR = "Host unknown";
        public const string RD_STATUS_USERUNKNOWN_DESCR = "User unknown";
        public const string RD_STATUS_RELAYDENIED_DESCR = "Relay Denied";
        public const string RD_STATUS_ERRORUNKNOWN_DESCR = "Other Error";
        public const string RD_STATUS_DO_NOT_EMAIL_DESCR = "User has requested not to receive any email from you";
        public const string RD_STATUS_INVALID_ADDRESS_DESCR = "Invalid Email Address";
        public const string RD_STATUS_TIMEOUT_DESCR = "Timeout";

        //Delivery modes
        public const int RD_DELIVERY_MODE_NOW = 0;
        /// <summary>
        /// Delivery modes run from 0 to 2 and overlap the delivery result numbers, where 0 is also
        /// RD_STATUS_SUCCESS. The field a value is stored in decides which meaning applies.
        /// </summary>
        public const int RD_DELIVERY_MODE_SCHEDULE = 1;
        public const int RD_DELIVERY_MODE_SPREAD = 2;

    }

}

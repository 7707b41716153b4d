/*
 * Walks a list of address record IDs like a recordset and exposes the current record's data for
 * newsletter sending. The three constructors fill the ID list directly, from one ID or from a
 * query, and each ends in Bind. Bind loads the record through the default unit of work and derives
 * the mail address, an unsubscribe flag, name fields, per-field values and the recipient address.
 * MoveNext and MovePrevious change CurrentAddressID and rebind. Other methods write back to the
 * current record: field values, keywords via the keyword manager and contact notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

using Cobra.Common.Database.Data;
using Cobra.Common.Database.Schema;

using NewsletterAddIn.Classes;

namespace NewsletterAddIn.Classes
{
    public class Receiver
    {
        #region Properties

        /// <summary>
        /// Field values of the current record keyed by display name; rebuilt by each Bind and read
        /// through GetFieldValue and GetCurrentRecordFields.
        /// </summary>
        private Dictionary<string, string> mRecordFieldValues;

        /// <summary>
        /// Record IDs in navigation order; the position is not stored but looked up from
        /// CurrentAddressID.
        /// </summary>
        private List<int> AddressList { get; set; }

        /// <summary>
        /// Zero means no record, and Bind then loads nothing.
        /// </summary>
        public int CurrentAddressID { get; private set; }
        /// <summary>
        /// The view object is what Bind reads values from.
        /// </summary>
        private AddressView CurrentAddressViewObject { get; set; }
        /// <summary>
        /// The entity object is what the setters change and save.
        /// </summary>
        private Cobra.Common.Database.Data.Address CurrentAddressObject { get; set; }

        public bool IsEOF { get; private set; }
        public bool IsBOF { get; private set; }
        /// <summary>
        /// Bind adds at most one entry, the first non-empty e-mail field.
        /// </summary>
        public List<string> CurrentMailAddresses { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string EmailAddress { get; private set; }
        public string CompanyName { get; private set; }

        public string Briefanrede { get; private set; }

        public bool HasUnsubscribed { get; private set; }

        /// <summary>
        /// Result of BindNewsletterRecipientAddress, chosen from the three priority fields.
        /// </summary>
        public string NewsletterRecipientAddress { get; private set; }

        /// <summary>
        /// Logical field names tried in order 1, 2, 3 when picking the recipient address; the
        /// constructors load them from the settings.
        /// </summary>
        public string Priority1EmailField { get; set; }
        public string Priority2EmailField { get; set; }
        public string Priority3EmailField { get; set; }

        /// <summary>
        /// Semicolon-separated logical field names; when null or empty, Bind collects every field
        /// instead.
        /// </summary>
        public string SelectedFields { get; private set; }

        /// <summary>
        /// Values and display names joined with ';' in matching order, each followed by a trailing
        /// ';'.
        /// </summary>
        public string SelectedFieldValues { get; private set; }
        public string SelectedFieldDisplayNames { get; private set; }

        #endregion

        #region Ctors

        /// <summary>
        /// The list must be non-empty, since its first element becomes the current record.
        /// </summary>
        public Receiver(List<int> addresses)
        {
            CurrentMailAddresses = new List<string>();

            AddressList = addresses;
            CurrentAddressID = AddressList[0];

            Priority1EmailField = NewsletterAddIn.Properties.Settings.Default.Priority1EmailField;
            Priority2EmailField = NewsletterAddIn.Properties.Settings.Default.Priority2EmailField;
            Priority3EmailField = NewsletterAddIn.Properties.Settings.Default.Priority3EmailField;

            Bind();
        }

        public Receiver(int aRecordID)
        {
            CurrentMailAddresses = new List<string>();

            AddressList = new List<int>();
            AddressList.Add(aRecordID);
            CurrentAddressID = aRecordID;

            Priority1EmailField = NewsletterAddIn.Properties.Settings.Default.Priority1EmailField;
            Priority2EmailField = NewsletterAddIn.Properties.Settings.Default.Priority2EmailField;
            Priority3EmailField = NewsletterAddIn.Properties.Settings.Default.Priority3EmailField;

            Bind();
        }

        public Receiver(string aQueryString)
        {
            CurrentMailAddresses = new List<string>();

            Priority1EmailField = NewsletterAddIn.Properties.Settings.Default.Priority1EmailField;
            Priority2EmailField = NewsletterAddIn.Properties.Settings.Default.Priority2EmailField;
            Priority3EmailField = NewsletterAddIn.Properties.Settings.Default.Priority3EmailField;

            // Unlike the other constructors, AddressList stays unset until the query succeeds.
            BindByQuery(aQueryString);
        }

        public void SetSelectedFields(string aSelectedFields)
        {
            SelectedFields = aSelectedFields;
            // Rebinds so the field values reflect the new selection at once.
            Bind();
        }
        #endregion

        #region Recordset Methods

        public void MoveNext()
        {
            IsBOF = false;

            //Advance to CurNr + 1
            int curIndex = AddressList.FindIndex(a => a == CurrentAddressID);
            // An empty list, or a current ID not in it (as after CreateNewAddress), sets both
            // flags and leaves the record unchanged.
            if (AddressList.Count == 0 || curIndex == -1)
            {
                IsBOF = true;
                IsEOF = true;
                curIndex = 0;
            }
            else
            {
                curIndex++;
                // Moving past the last entry only sets IsEOF; for example, with IDs [10,20] at 20,
                // index 2 exceeds 1, so the current record stays 20 without a rebind.
                IsEOF = (curIndex > AddressList.Count - 1) || (curIndex == -1);
                if (!IsEOF)
                {
                    CurrentAddressID = AddressList[curIndex];
                    Bind();
                }
            }
        }

        public void MovePrevious()
        {
            IsEOF = false;

            int curIndex = AddressList.FindIndex(a => a == CurrentAddressID);
            if (AddressList.Count == 0 || curIndex == -1)
            {
                IsBOF = true;
                IsEOF = true;
                curIndex = 0;
            }
            else
            {
                curIndex--;
                // At index 0 the step gives -1, so IsBOF is set and the current record is kept.
                IsBOF = curIndex < 0;
                if (!IsBOF)
                {
                    CurrentAddressID = AddressList[curIndex];
                    Bind();
                }
            }
        }
        #endregion
        #region Renrotor-Addin

        /// <summary>
        /// Adds a contact note to the current address unless a note with the same text already
        /// exists for it; aDate must match "yyyy-MM-dd HH:mm:ss" or ParseExact throws, and an empty
        /// aDate uses the current time.
        /// </summary>
        public void AddKontaktvermerk(string aText, string anArt = "EA", string aDate = "")
        {
            CobraGenericTables aGenTables = new CobraGenericTables();
            // Single quotes are doubled so the text can sit inside the SQL literal.
            DevExpress.Xpo.DB.SelectedData aResult = aGenTables.ExecuteQuery("SELECT * FROM CONTACTS WHERE NOTES0='" + (aText ?? "").Replace("'", "''") + "' AND SUPERID='" + this.CurrentAddressID.ToString() + "'");

            bool aFound = false;
            if (aResult != null)
            {
                if (aResult.ResultSet[0].Rows.Length != 0) aFound = true;

            }

            if (!aFound)
            {
                Cobra.Common.UserManagement.IUserManagement aUserManagement = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.UserManagement.IUserManagement>();
                using (NestedUnitOfWork unitOfWork = ((DevExpress.Xpo.Session)
                    Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork).BeginNestedUnitOfWork())
                {
                    Cobra.Common.Database.Data.Contact aContact = new Cobra.Common.Database.Data.Contact(unitOfWork);

                    DateTime aDateTime = DateTime.Now;
                    if (aDate != "")
                    {
                        System.IFormatProvider provider = System.Globalization.CultureInfo.InvariantCulture;
                        aDateTime = DateTime.ParseExact(aDate, "yyyy-MM-dd HH:mm:ss", provider);
                    }

                    aContact.SetMemberValue("SUPERID", this.CurrentAddressID);
                    aContact.SetMemberValue("ART", anArt);
                    aContact.SetMemberValue("NOTES0", aText);
                    aContact.SetMemberValue("CREATEDBY", aUserManagement.CurrentUser.Shortname);
                    aContact.SetMemberValue("DATECREATE", aDateTime);

                    // A nested unit of work commits into its parent session, so the default unit
                    // of work is committed as well to write the note to the database.
                    unitOfWork.CommitChanges();

                    Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.CommitChanges();
                }

                Cobra.Common.GridControls.Interfaces.IGridController aGridController = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.GridControls.Interfaces.IGridController>();
                // Reloads the contacts grid so the new note shows up.
                aGridController.ReloadTableDataSources(Cobra.Common.Database.Schema.TableInfo.Contacts.LogicalName, false);
            }

        }

        public static bool DoesKeywordContainerForProductExist()
        {
            Cobra.Common.Database.Interfaces.IKeywordManager aKeywordManager = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.Database.Interfaces.IKeywordManager>();
            aKeywordManager.Init();

            Cobra.Common.Database.KeywordContainer aContainer = aKeywordManager.GetKeywordContainer(AlnedexHelper.GetProductName(), Cobra.Common.Database.Schema.TableInfo.Addresses.ID);
            return aContainer != null;
        }

        /// <summary>
        /// Runs its body only while the setting is blank: it stores the product name if a container
        /// with that name exists, otherwise "System", and saves the setting so later calls skip
        /// this.
        /// </summary>
        public static void InitKeywordContainer()
        {
            string aContainerName = NewsletterAddIn.Properties.Settings.Default.StichwortSpeicher;
            if (string.IsNullOrWhiteSpace(aContainerName)) //never set it
            {
                if (DoesKeywordContainerForProductExist()) NewsletterAddIn.Properties.Settings.Default.StichwortSpeicher = AlnedexHelper.GetProductName();
                else NewsletterAddIn.Properties.Settings.Default.StichwortSpeicher = "System";
                NewsletterAddIn.Properties.Settings.Default.Save();
            }
        }

    /// <summary>
    /// Assigns a dot-separated keyword path to the current address. Each segment is looked up under
    /// the previous one, created if missing, and assigned to the record, so every level ends up on
    /// the record. Returns "" on success or when the record is not found, and otherwise a message
    /// starting with "Error".
    /// </summary>
    public string AddKeyword(string text)
        {
            try
            {
                string aProductName = AlnedexHelper.GetProductName();

                //WATCH-OUT
                string aTempText = text.Replace(".rocks", "_rocks");
                // ".rocks" is shielded from the split, so "News.shop.rocks" gives "News" and
                // "shop_rocks", and the loop below restores "shop.rocks".
                string[] aKeywords = aTempText.Split('.');

                Cobra.Common.Database.Interfaces.IKeywordManager aKeywordManager = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.Database.Interfaces.IKeywordManager>();
                aKeywordManager.Init();

                Cobra.Common.Database.KeywordContainer aContainer = null;

                InitKeywordContainer();
                string aContainerName = NewsletterAddIn.Properties.Settings.Default.StichwortSpeicher;
                // With "System" the container stays null; otherwise the product container is
                // created, which needs the create right.
                if (aContainerName != "System")
                {
                    if (aKeywordManager.CanCreateContainer)
                    {
                        aContainer = aKeywordManager.CreateContainer(aProductName, Cobra.Common.Database.Schema.TableInfo.Addresses.ID);
                        aKeywordManager.DoWholeCommit(aKeywordManager.UnitOfWork);
                    }
                    else
                    {
                        return "Error: Dieser Benutzer ist nicht dazu berechtigt, Stichworte anzulegen. Vorgang abbrechen?"; ;
                    }
                }
                
                if (aKeywordManager.CanCreateKeyword == false || aKeywordManager.CanAssignKeywords == false)
                {
                    return "Error: Dieser Benutzer ist nicht dazu berechtigt, Stichworte anzulegen. Vorgang abbrechen?";
                }

                Cobra.Common.Database.Data.Address aRecord = aKeywordManager.UnitOfWork.GetObjectByKey<Cobra.Common.Database.Data.Address>(CurrentAddressID);
                if (aRecord != null)
                {
                    Cobra.Common.Database.Keyword aKeyword = null;

                    foreach (string key in aKeywords)
                    {
                        string aKey = key.Replace("_rocks", ".rocks");

                        // A segment equal to the product name, ignoring case, is skipped and does
                        // not become a level.
                        if (aKey.ToLower() != aProductName.ToLower())
                        {
                            // aKeyword still holds the previous segment's keyword, which acts as
                            // the parent here.
                            Cobra.Common.Database.Keyword aCurrentKeyword = aKeywordManager.FindKeyword(aKeyword, aKey, true, Cobra.Common.Database.Schema.TableInfo.Addresses.ID, aContainer, aKeywordManager.UnitOfWork);
                            aKeywordManager.DoWholeCommit(aKeywordManager.UnitOfWork);

                            if (aCurrentKeyword == null)
                            {
                                aKeyword = aKeywordManager.CreateKeyword(aKey, aKeyword, aContainer, Cobra.Common.Database.Schema.TableInfo.Addresses.ID);
                                aKeywordManager.DoWholeCommit(aKeywordManager.UnitOfWork);
                            }
                            else
                            {
                                aKeyword = aCurrentKeyword;
                            }
                            aKeywordManager.AddKeywordToRecord(CurrentAddressID, aKeyword, Cobra.Common.Database.Schema.TableInfo.Addresses.ID);
                            aKeywordManager.DoWholeCommit(aKeywordManager.UnitOfWork);
                        }
                    }

                    
                }

                return "";
            }
            catch (Exception e)
            {
                // This exception type is reported as success, with an empty result.
                if (e.ToString().Contains("CannotLoadObjectsException"))
                {
                    return "";
                }

                return "Error in Receiver.AddKeyword to record '" + Convert.ToString(CurrentAddressID) + "':" + e.ToString() + ". Vorgang abbrechen?";
            }

        }



        /// <summary>
        /// Finds the keyword by text, creating it if needed, binds the manager to the current
        /// address and adds it with single-link scope; returns "" or an error text.
        /// </summary>
        public string AddKeyword_2014(string text)
        {
            try
            {
                Cobra.Common.Database.Interfaces.IKeywordManager aMgr = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.Database.Interfaces.IKeywordManager>();
                Cobra.Common.Database.Keyword aKeyword = aMgr.FindKeyword(text, Cobra.Common.Database.BusinessObjects.Data.KeywordCreation.True, true);

                Type t = aMgr.GetType();

                Object[] args = new Object[1];
                args[0] = this.CurrentAddressID;

                try
                {
                    // The manager's Bind is called by name via reflection, and any error from it
                    // is ignored, so AddKeyword still runs.
                    t.InvokeMember("Bind", System.Reflection.BindingFlags.InvokeMethod, null, aMgr, args);
                }
                catch (Exception ex)
                {
                }

                aMgr.AutoCommit = true;
                aMgr.AddKeyword(aKeyword.ID, Cobra.Common.Database.BusinessObjects.Data.AddressScope.SingleLink);

                return "";
            }
            catch (Exception e)
            {
                if (e.ToString().Contains("CannotLoadObjectsException"))
                {
                    return "";
                }

                return "Error in Receiver.AddKeyword to record '" + Convert.ToString(CurrentAddressID) + "':" + e.ToString();
            }
            
        }

        /// <summary>
        /// Follows the same dot-separated path as AddKeyword, including the ".rocks" handling and
        /// skipping the product name. Only the keyword reached by the last lookup is removed from
        /// the record; its ancestors stay assigned. Returns "" when done or when the record does
        /// not exist.
        /// </summary>
        public string RemoveKeyword(string text)
        {
            try
            {
                string aProductName = AlnedexHelper.GetProductName();

                //WATCH-OUT
                string aTempText = text.Replace(".rocks", "_rocks");
                string[] aKeywords = aTempText.Split('.');

                Cobra.Common.Database.Interfaces.IKeywordManager aMgr = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.Database.Interfaces.IKeywordManager>();
                aMgr.Init();

                Cobra.Common.Database.KeywordContainer aContainer = null;
                // Reading the container and the delete right are both required; each check returns
                // its own error text.
                if (aMgr.CanReadContainer)
                {
                    aContainer = aMgr.GetKeywordContainer(aProductName, Cobra.Common.Database.Schema.TableInfo.Addresses.ID);
                }
                else
                {
                    return "Error: Dieser Benutzer ist nicht dazu berechtigt, Stichworte zu löschen. Vorgang abbrechen?"; ;
                }

                if (aMgr.CanDeleteKeyword == false)
                {
                    return "Error: Dieser Benutzer ist nicht dazu berechtigt, Stichworte zu löschen. Vorgang abbrechen?";
                }

                Cobra.Common.Database.Data.Address aRecord = aMgr.UnitOfWork.GetObjectByKey<Cobra.Common.Database.Data.Address>(CurrentAddressID);
                if (aRecord != null)
                {

                    Cobra.Common.Database.Keyword aKeyword = null;

                    foreach (string key in aKeywords)
                    {
                        string aKey = key.Replace("_rocks", ".rocks");

                        if (aKey.ToLower() != aProductName.ToLower())
                        {
                            // Each lookup uses the previous result as its parent, so aKeyword ends
                            // as the deepest match or null.
                            aKeyword = aMgr.FindKeyword(aKeyword, aKey, true, Cobra.Common.Database.Schema.TableInfo.Addresses.ID, aContainer, aMgr.UnitOfWork);
                        }
                    }

                    if (aKeyword != null)
                    {
                        Cobra.Common.Database.BusinessObjects.Data.AddressScope aScope = Cobra.Common.Database.BusinessObjects.Data.AddressScope.SingleLink;
                        aMgr.Bind(this.CurrentAddressID);
                        aMgr.RemoveKeyword(aKeyword, aScope);

                        aMgr.DoWholeCommit(aMgr.UnitOfWork);
                    }

                    return "";
                }
                else
                {
                    return "";
                }

                
            }
            catch (Exception e)
            {
                return "Error in Receiver.RemoveKeyword to record '" + Convert.ToString(CurrentAddressID) + "':" + e.ToString();
            }
            
        }
        #endregion
        #region Helper Methods

        private List<FieldInfo> GetMailFields()
        {
            // Field order in the collection decides which e-mail field Bind tries first.
            return TableInfo.Addresses.FieldCollection
                .Cast<FieldInfo>()
                .Where(f => ((f.Membership & FieldMembership.EMail) == FieldMembership.EMail))
                .ToList();
        }

        /// <summary>
        /// Fields carrying the NoEmailNews extended flag; Bind treats a true value in any of them
        /// as an unsubscribe.
        /// </summary>
        private List<FieldInfo> GetBlockingEmailFields()
        {
            return TableInfo.Addresses.FieldCollection
               .Cast<FieldInfo>()
               .Where(f => ((f.MembershipExt & FieldMembershipExtended.NoEmailNews) == FieldMembershipExtended.NoEmailNews))
               .ToList();
        }

        private FieldInfo FindFieldByDisplayName(string displayName)
        {
            // Case-insensitive match; returns the first hit or null.
            return TableInfo.Addresses.FieldCollection
                .Cast<FieldInfo>()
                .Where(f => string.Compare(f.DisplayName, displayName, true) == 0)
                .FirstOrDefault();
        }

        private FieldInfo FindFieldByLogicalName(string logicalName)
        {
            return TableInfo.Addresses.FieldCollection
                .Cast<FieldInfo>()
                .Where(f => string.Compare(f.LogicalName, logicalName, true) == 0)
                .FirstOrDefault();
        }

        /// <summary>
        /// Writes 0 into the Newsletter field of the entity object and saves it, but only when a
        /// field with that display name exists. It does not call CommitChanges on the unit of work
        /// as SaveRecord does, and errors are swallowed.
        /// </summary>
        public void UnsubscribeFromNewsletter()
        {
            try
            {
                if (CurrentAddressObject != null)
                {
                    Cobra.Common.Database.Schema.FieldInfo aField = FindFieldByDisplayName("Newsletter");
                    if (aField != null)
                    {
                        CurrentAddressObject.SetValue("Newsletter", 0);
                        CurrentAddressObject.Save();
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Returns false if anything throws, including a name matching no field, which leaves
        /// aField null. Returns true when there is no current record, even though nothing is
        /// written.
        /// </summary>
        public bool SetFieldValue(string aFieldName, string aValue)
        {
            try
            {
                if (CurrentAddressObject != null)
                {
                    // The logical name is tried first, then the display name.
                    Cobra.Common.Database.Schema.FieldInfo aField = FindFieldByLogicalName(aFieldName);
                    if (aField == null) { aField = FindFieldByDisplayName(aFieldName); }
                    
                    //Jetzt werden Werte für YESNO anders behandelt (z.B. '1' muss eigentlich im Client '1' zurückkommen; das wurde früher aber in true/false umgewandelt - deshalb auch fehlgeschlagen)
                    if (aField.LogicalName.IndexOf("YESNO") > -1)
                    {
                        // Only "on", "true" or "1", ignoring case, give true; any other value
                        // stores false. A name with both YESNO and DATE takes this branch.
                        if (aValue.ToLower() == "on" || aValue.ToLower() == "true" || aValue.ToLower() == "1") CurrentAddressObject.SetValue(aField, true);
                        else CurrentAddressObject.SetValue(aField, false);
                    }
                    else if (aField.LogicalName.Contains("DATE"))
                    {

                        System.IFormatProvider provider = System.Globalization.CultureInfo.InvariantCulture;
                        // Date values must use "yyyy-MM-dd HH:mm:ss"; any other format throws and
                        // the method returns false.
                        DateTime aDate = DateTime.ParseExact(aValue, "yyyy-MM-dd HH:mm:ss", provider);

                        CurrentAddressObject.SetValue(aField, aDate);
                    }
                    else
                    {
                        CurrentAddressObject.SetValue(aField, aValue);
                    }

                    CurrentAddressObject.Save();
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires a bound record; it saves the entity and then commits the default unit of work.
        /// </summary>
        public void SaveRecord()
        {
            Cobra.Common.UnitOfWorkManagement.CobraUnitOfWork uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            CurrentAddressObject.Save();
            uow.CommitChanges();
        }

        private void BindByQuery(string aQueryString)
        {
            var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            try
            {
                // aQueryString is appended as the WHERE condition, for example "CITY='Bonn'".
                var objs = uow.GetObjectsFromQuery<Cobra.Common.Database.Data.Address>("SELECT * FROM ADDRESSES WHERE " + aQueryString);
                AddressList = objs.Select(a => Convert.ToInt32(a.GetMemberValue("ID"))).ToList();

                CurrentMailAddresses.Clear();
                // An empty result gives ID 0, so Bind returns early and the data properties stay
                // unset; exceptions are swallowed.
                CurrentAddressID = AddressList.FirstOrDefault();
                Bind();
            }
            catch (Exception e)
            {
            }
        }

        private void Bind()
        {
            // Zero marks no record; everything from the previous bind is kept.
            if (CurrentAddressID == 0) return;


            CurrentAddressViewObject = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.GetObjectByKey<Cobra.Common.Database.Data.AddressView>(CurrentAddressID);
            CurrentAddressObject = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork
                .GetObjectByKey<Cobra.Common.Database.Data.Address>(CurrentAddressID);

            // Mail and unsubscribe data are reset before each bind, but the name fields and
            // Briefanrede further down are only assigned when their field exists.
            CurrentMailAddresses.Clear();
            NewsletterRecipientAddress = "";
            EmailAddress = "";
            HasUnsubscribed = false;

            foreach (FieldInfo aField in GetMailFields())
            {
                try
                {
                    string aVal = CurrentAddressViewObject.GetValue(aField) as string;
                    if (!string.IsNullOrEmpty(aVal))
                    {
                        CurrentMailAddresses.Add(aVal);
                        EmailAddress = aVal;
                        // Stops at the first non-empty e-mail field, so EmailAddress and
                        // CurrentMailAddresses hold the same single value.
                        break;
                    }
                }
                catch (Exception e)
                {
                    
                }
                
            }

            foreach (FieldInfo aField in GetBlockingEmailFields())
            {
                try
                {
                    object aVal = CurrentAddressViewObject.GetValue(aField);
                    // A null or non-boolean value makes the cast throw; the catch skips that
                    // field.
                    if ((bool)aVal)
                    {
                        HasUnsubscribed = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    //not possible... we can go on;
                }
            }

            // Display names are matched ignoring case, so "Company" matches as well.
            FieldInfo aFieldCompanyName = FindFieldByDisplayName("company");
            if (aFieldCompanyName != null)
            {
                CompanyName = CurrentAddressViewObject.GetValue(aFieldCompanyName) as string;
            }

            FieldInfo aFieldFirstName = FindFieldByDisplayName("vorname");
            if (aFieldFirstName != null)
            {
                FirstName = CurrentAddressViewObject.GetValue(aFieldFirstName) as string;
            }

            FieldInfo aFieldLastName = FindFieldByDisplayName("nachname");
            if (aFieldLastName != null)
            {
                LastName = CurrentAddressViewObject.GetValue(aFieldLastName) as string;
            }

            FieldInfo aFieldUnsubscribed = FindFieldByDisplayName("Newsletter");
            if (aFieldUnsubscribed != null)
            {
                // "Nein" as the view shows it, 0 as UnsubscribeFromNewsletter stores it; a blocking
                // e-mail field found above still counts.
                string aVal = Convert.ToString(CurrentAddressViewObject.GetValue(aFieldUnsubscribed));
                HasUnsubscribed = HasUnsubscribed || string.Equals(aVal, "Nein") || string.Equals(aVal, "0");
            }

            FieldInfo aFieldBriefanrede = FindFieldByDisplayName("Briefanrede");
            if (aFieldBriefanrede != null)
            {
                Briefanrede = CurrentAddressViewObject.GetValue(aFieldBriefanrede) as string;
            }



            //Neues Feld mit Mehrfachauswahl
            if (SelectedFields == "" || SelectedFields == null)
            {
                // Collects every field, while BindSelectedFields takes only the chosen ones.
                BindAllFields();
            }
            else
            {
                BindSelectedFields();
            }

            this.NewsletterRecipientAddress = BindNewsletterRecipientAddress();
        }

        /// <summary>
        /// Converts each field of the address table to text and stores it under its display name.
        /// Booleans become "ja" or "nein", and anything else goes through Convert.ToString, which
        /// gives "" for null. Display names must be unique, since Dictionary.Add throws on a
        /// repeated key.
        /// </summary>
        private void BindAllFields()
        {
	        this.mRecordFieldValues = new Dictionary<string,string>();
	        this.SelectedFieldValues = "";
	        this.SelectedFieldDisplayNames = "";

	
	        foreach(FieldInfo aField in TableInfo.Addresses.FieldCollection)
		    {
                string aVal = "";
                if (aField.Type == Cobra.Common.Database.BusinessObjects.Schema.FieldType.Boolean)
                {
                    aVal = "nein";
                    bool aValBool = Convert.ToBoolean(CurrentAddressViewObject.GetValue(aField));
                    if (aValBool == true) aVal = "ja";
                }
                else
                {
                    aVal = Convert.ToString(CurrentAddressViewObject.GetValue(aField));
                }
                this.mRecordFieldValues.Add(aField.DisplayName, aVal);
			    // For example, Name "A" and a true boolean field Active give "A;ja;" and
			    // "Name;Active;".
			    this.SelectedFieldValues = this.SelectedFieldValues + aVal + ";";
			    this.SelectedFieldDisplayNames = this.SelectedFieldDisplayNames + aField.DisplayName + ";";
		    }
        }

        /// <summary>
        /// Looks up each name from SelectedFields by logical name and skips names that match no
        /// field. Booleans are not turned into ja/nein here.
        /// </summary>
        private void BindSelectedFields()
        {
	        this.mRecordFieldValues = new Dictionary<string, string>();
	        this.SelectedFieldValues = "";
	        this.SelectedFieldDisplayNames = "";
	        if (string.IsNullOrEmpty(this.SelectedFields) )
	        {
		        //do nothing, useless to continue
	        }
	        else
	        {
		        string[] aFields = this.SelectedFields.Split(';');

		        FieldInfo aFieldID = FindFieldByLogicalName("ID");
		        // The record ID goes only into the dictionary, under the key "CobraRecordID", and
		        // not into the joined strings.
		        this.mRecordFieldValues.Add("CobraRecordID", Convert.ToString(CurrentAddressViewObject.GetValue(aFieldID)));

		        foreach(string fieldName in aFields)
		        {
			        if (!string.IsNullOrEmpty(fieldName))
			        {
				        FieldInfo aField = FindFieldByLogicalName(fieldName);
				        if (aField != null)
				        {
					        string aVal = Convert.ToString(CurrentAddressViewObject.GetValue(aField));
					        this.mRecordFieldValues.Add(aField.DisplayName, aVal);
					        this.SelectedFieldValues = this.SelectedFieldValues + aVal + ";";
					        this.SelectedFieldDisplayNames = this.SelectedFieldDisplayNames + aField.DisplayName + ";";
				        }
			        }
		        }
        }

        }

        /// <summary>
        /// Keys are display names; a missing key returns "".
        /// </summary>
        public string GetFieldValue(string aFieldName)
        {
	
	        if (this.mRecordFieldValues.ContainsKey(aFieldName))
	        {
		        return this.mRecordFieldValues[aFieldName];
	        }
	        else{
                return "";
            }
        }

        private string BindNewsletterRecipientAddress()
        {
	        string output = "";

	        if (!string.IsNullOrEmpty(Priority1EmailField))
	        {
		        FieldInfo aField = FindFieldByLogicalName(Priority1EmailField);
		        if (aField != null)
		        {
			        output = CurrentAddressViewObject.GetValue(aField) as string;
		        }
	        }
	        if (!string.IsNullOrEmpty(output))
	        {
		        return output;
	        }

	        if (!string.IsNullOrEmpty(Priority2EmailField))
	        {
		        FieldInfo aField = FindFieldByLogicalName(Priority2EmailField);
		        if (aField != null)
		        {
			        output = CurrentAddressViewObject.GetValue(aField) as string;
		        }
	        }
	        if (!string.IsNullOrEmpty(output))
	        {
		        return output;
	        }

	        if (!string.IsNullOrEmpty(Priority3EmailField))
	        {
		        FieldInfo aField = FindFieldByLogicalName(Priority3EmailField);
		        if (aField != null)
		        {
			        output = CurrentAddressViewObject.GetValue(aField) as string;
		        }
	        }
	        if (string.IsNullOrWhiteSpace(output))
	        {
		        return "";
	        }

	        return output.Trim();

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates an address in the default unit of work, with a new GUID if that member exists,
        /// and commits it to get the generated ID. The new ID is bound but not added to
        /// AddressList, so a later MoveNext sets both IsBOF and IsEOF.
        /// </summary>
        public void CreateNewAddress()
        {
            var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            Cobra.Common.Database.Data.Address aNewAddress = new Cobra.Common.Database.Data.Address(uow);
            if(aNewAddress.HasMember("GUID")) aNewAddress.SetMemberValue("GUID", System.Guid.NewGuid());
            uow.CommitChanges();

            this.CurrentAddressID = Convert.ToInt32(aNewAddress.GetMemberValue("ID"));
            this.Bind();
        }

        public System.Collections.Generic.Dictionary<string,string> GetCurrentRecordFields()
	    {
            // Returns the internal dictionary instance itself, which the next Bind replaces with a
            // new one.
            return mRecordFieldValues;
	    }

        #endregion
    }
}

/*
 * Exercises Receiver, a cursor over address records, against the fixture database provided by
 * CrmTest. A Receiver can be built from a list of IDs, a query fragment or a single ID, then moved
 * with MoveNext and MovePrevious while its properties show the current record. The tests read and
 * write fields by column name or by label, pick the recipient address from the configured priority
 * fields, and link keywords by dotted path. They also add contact notes, save changes and create
 * new addresses, checking each result directly with SQL.
 */
using System;
using System.Collections.Generic;
using Cobra.Common;
using Cobra.Common.Database;
using Cobra.Common.Database.Interfaces;
using NewsletterAddIn.Classes;
using NewsletterAddIn.Properties;
using Xunit;

namespace NewsletterAddIn.Tests
{
    public class ReceiverTests : CrmTest
    {
        [Fact]
        public void WalksTheAddressesAndReadsTheirValues()
        {
            // The cursor visits the IDs in list order: 1, then 4, then 5.
            var receiver = new Receiver(new List<int> { 1, 4, 5 });
            Assert.Equal(new object[] { "Anna", "Berger", "Berger Bau GmbH", "Sehr geehrte Frau Berger", "anna.berger@example.com", false },
                new object[] { receiver.FirstName, receiver.LastName, receiver.CompanyName, receiver.Briefanrede, receiver.EmailAddress, receiver.HasUnsubscribed });
            // GetFieldValue accepts both a field label and a column name, and returns the value as
            // a string.
            Assert.Equal("nein", receiver.GetFieldValue("Keine E-Mail-Werbung"));
            Assert.Equal("1", receiver.GetFieldValue("ID"));
            receiver.MoveNext();
            Assert.True(receiver.HasUnsubscribed);
            receiver.MoveNext();
            Assert.Equal("eva.richter@example.com", receiver.EmailAddress);
            Assert.Equal("eva.richter@example.com", receiver.NewsletterRecipientAddress);
            receiver.MoveNext();
            // Moving past the last record sets IsEOF but keeps the cursor on ID 5. Trace: at EOF
            // (5), one step back gives 4 and a second gives 1 ("Anna"), and only a third step sets
            // IsBOF.
            Assert.True(receiver.IsEOF);
            Assert.Equal(5, receiver.CurrentAddressID);
            receiver.MovePrevious();
            receiver.MovePrevious();
            Assert.False(receiver.IsBOF);
            Assert.Equal("Anna", receiver.FirstName);
            receiver.MovePrevious();
            Assert.True(receiver.IsBOF);

            // The argument is a condition plus an ORDER BY clause. It selects addresses 4 and 5 in
            // ID order.
            var byQuery = new Receiver("LASTNAME IN ('Richter', 'Koch') ORDER BY ID");
            Assert.Equal(new object[] { 4, "Dieter", true }, new object[] { byQuery.CurrentAddressID, byQuery.FirstName, byQuery.HasUnsubscribed });
            byQuery.MoveNext();
            Assert.Equal("Eva", byQuery.FirstName);
            byQuery.MoveNext();
            Assert.True(byQuery.IsEOF);
        }

        [Fact]
        public void RecipientAddressFollowsThePriorityFields()
        {
            // Priority 1 is EMAIL2 and priority 2 is EMAIL1. Address 1 yields its EMAIL2 value,
            // while address 2 falls through to EMAIL1.
            Settings.Default.Priority1EmailField = "EMAIL2";
            Settings.Default.Priority2EmailField = "EMAIL1";
            Assert.Equal("info@berger-bau.example.com", new Receiver(1).NewsletterRecipientAddress);
            Assert.Equal("bernd.schulz@example.com", new Receiver(2).NewsletterRecipientAddress);
            Settings.Default.Priority1EmailField = "EMAIL1";
            // With only EMAIL1 configured, address 5 gets an empty recipient even though its
            // EmailAddress was non-empty earlier. The recipient comes only from the priority
            // fields.
            Settings.Default.Priority2EmailField = "";
            Assert.Equal("", new Receiver(5).NewsletterRecipientAddress);
        }

        [Fact]
        public void KeywordsAreAddedAndRemovedUnlessTheUserLacksTheRight()
        {
            var receiver = new Receiver(2);
            // An empty return means success. The path's last two segments create the keyword
            // "Geöffnet" under the parent "Newsletter 7" and link it to record 2.
            Assert.Equal("", receiver.AddKeyword("Alnedex.Newsletter 7.Geöffnet"));
            const string linked = "SELECT k.NAME FROM KEYWORDLINKS l JOIN KEYWORDS k ON k.ID = l.KEYWORDID WHERE l.RECORDID = 2 AND k.NAME = @p0";
            Assert.Equal("Geöffnet", Query(linked, "Geöffnet"));
            Assert.Equal("Newsletter 7", Query("SELECT p.NAME FROM KEYWORDS k JOIN KEYWORDS p ON p.ID = k.PARENTID WHERE k.NAME = 'Geöffnet'"));

            // RemoveKeyword removes the record's link, which the same linked-keyword query then no
            // longer finds.
            Assert.Equal("", receiver.RemoveKeyword("Alnedex.Newsletter 7.Geöffnet"));
            Assert.Null(Query(linked, "Geöffnet"));

            ((KeywordManager)CobraMain.Container.ResolveType<IKeywordManager>()).CanAssignKeywords = false;
            // Without the right to assign keywords, AddKeyword returns text starting with "Error:"
            // instead of throwing, and no keyword row is created.
            Assert.StartsWith("Error: Dieser Benutzer ist nicht dazu berechtigt", receiver.AddKeyword("Alnedex.Verboten"));
            Assert.Null(Query("SELECT ID FROM KEYWORDS WHERE NAME = 'Verboten'"));
        }

        [Fact]
        public void ChangesReachTheDatabase()
        {
            var receiver = new Receiver(3);
            // The second call, with the same text and type but no timestamp, adds no row. The
            // count stays 1, and the stored DATECREATE is the timestamp passed in the first call.
            receiver.AddKontaktvermerk("Anruf", "TE", "2026-11-30 09:15:00");
            receiver.AddKontaktvermerk("Anruf", "TE");
            Assert.Equal(1L, Query("SELECT count(*) FROM CONTACTS WHERE SUPERID = 3"));
            Assert.Equal(new DateTime(2026, 11, 30, 9, 15, 0), Query("SELECT DATECREATE FROM CONTACTS WHERE SUPERID = 3"));

            // SetFieldValue reports success as a bool. "on" is accepted for a yes/no column, and
            // the labels "Anmeldedatum" and "Vorname" map to DATE1 and FIRSTNAME, as the query
            // below shows.
            Assert.True(receiver.SetFieldValue("YESNO1", "on"));
            Assert.True(receiver.SetFieldValue("Anmeldedatum", "2026-12-01 08:00:00"));
            Assert.True(receiver.SetFieldValue("Vorname", "Clara"));
            // A date text that cannot be parsed is refused with false.
            Assert.False(receiver.SetFieldValue("DATE1", "1. Dezember"));
            receiver.UnsubscribeFromNewsletter();
            // SaveRecord writes the pending field changes and the unsubscribe. The query then
            // finds NEWSLETTER set to 0.
            receiver.SaveRecord();
            Assert.Equal(new object[] { true, new DateTime(2026, 12, 1, 8, 0, 0), "Clara", 0 },
                CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteQuery("SELECT YESNO1, DATE1, FIRSTNAME, NEWSLETTER FROM ADDRESSES WHERE ID = 3").ResultSet[0].Rows[0].Values);
            Assert.True(new Receiver(3).HasUnsubscribed);

            // CreateNewAddress moves the cursor to the new record. It gets the next ID, 6, and a
            // non-null GUID.
            receiver.CreateNewAddress();
            Assert.Equal(6, receiver.CurrentAddressID);
            Assert.NotNull(Query("SELECT GUID FROM ADDRESSES WHERE ID = 6"));
        }
    }
}

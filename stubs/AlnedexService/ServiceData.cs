// Stand-in for the newsletter delivery service: runs on loopback only and computes each answer
// from its data file and from what the add-in sends.
using System;
using System.Collections.Generic;

namespace AlnedexService
{
    /// <summary>The whole state, read from the data file and then kept in memory only.</summary>
    internal class ServiceData
    {
        public List<User> Users { get; set; } = new List<User>();
        public List<Job> Jobs { get; set; } = new List<Job>();
        public List<Category> Categories { get; set; } = new List<Category>();
        public List<Form> Forms { get; set; } = new List<Form>();
        public List<Submission> Submissions { get; set; } = new List<Submission>();
    }

    internal class User
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    internal class Recipient
    {
        public int RecordID { get; set; }
        public string Email { get; set; }
    }

    /// <summary>Type is "open", "click" or "removal"; Link is set for clicks.</summary>
    internal class JobEvent
    {
        public int RecordID { get; set; }
        public string Type { get; set; }
        public string Link { get; set; }
        public DateTime Time { get; set; }
    }

    internal class Job
    {
        public string JobID { get; set; }
        public string UserName { get; set; }
        public string Subject { get; set; }
        public string Status { get; set; }
        public DateTime SubmitDate { get; set; }
        public List<Recipient> Recipients { get; set; } = new List<Recipient>();
        public List<JobEvent> Events { get; set; } = new List<JobEvent>();
    }

    /// <summary>A recipient list created by an import.</summary>
    internal class Category
    {
        public int CategoryID { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public List<Recipient> Recipients { get; set; } = new List<Recipient>();
    }

    internal class Form
    {
        public string CategoryID { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string IsDOI { get; set; }
        public string IsUnsubscribe { get; set; }
        public List<string> Fields { get; set; } = new List<string>();
    }

    /// <summary>Field names follow the wire names the add-in reads.</summary>
    internal class Submission
    {
        public string ID { get; set; }
        public string Form_ID { get; set; }
        public DateTime SubmissionTime { get; set; }
        public string IP { get; set; }
        public string Referrer { get; set; }
        public string Email { get; set; }
        public string externalRecordID { get; set; }
        public bool New { get; set; }
        public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
    }
}

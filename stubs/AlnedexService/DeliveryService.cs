// Stand-in for the newsletter delivery service: runs on loopback only and computes each answer
// from its data file and from what the add-in sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace AlnedexService
{
    /// <summary>
    /// Answers the add-in's commands (POST /rdxml.aspx), the form list (GET /GetData/GetForms.aspx)
    /// and every other GET with a plain page. Requests are handled one at a time on a background thread.
    /// </summary>
    public class DeliveryService
    {
        private const string LoginFailedMessage = "Anmeldung fehlgeschlagen: Benutzername oder Passwort ist falsch.";

        private readonly ServiceData data;
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private HttpListener listener;

        public DeliveryService(string dataFilePath)
        {
            data = JsonConvert.DeserializeObject<ServiceData>(File.ReadAllText(dataFilePath, Encoding.UTF8)) ?? new ServiceData();
        }

        /// <summary>Starts listening on the prefix, e.g. "http://localhost:8765/".</summary>
        public void Start(string prefix)
        {
            HttpListener started = new HttpListener();
            started.Prefixes.Add(prefix);
            started.Start();
            listener = started;
            new Thread(() => Serve(started)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (listener != null) listener.Close();
            listener = null;
        }

        private void Serve(HttpListener server)
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = server.GetContext(); }
                catch (Exception) { return; } // the listener was stopped

                try { Handle(context); }
                catch (Exception) { context.Response.Abort(); }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "POST" && path.Equals("/rdxml.aspx", StringComparison.OrdinalIgnoreCase))
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                Send(context.Response, RunCommand(body), "text/plain");
            }
            else if (request.HttpMethod != "GET")
            {
                context.Response.StatusCode = 405;
                Send(context.Response, "Methode nicht erlaubt", "text/plain");
            }
            else if (path.Equals("/GetData/GetForms.aspx", StringComparison.OrdinalIgnoreCase))
            {
                string user = UserForToken(request.QueryString["tk"]);
                if (user == null)
                    Send(context.Response, "login failed", "text/plain");
                else
                    Send(context.Response, GetForms(user, string.Equals(request.QueryString["removals"], "true", StringComparison.OrdinalIgnoreCase)), "application/json");
            }
            else
            {
                Send(context.Response, Page(request), "text/html");
            }
        }

        private static void Send(HttpListenerResponse response, string body, string contentType)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private string UserForToken(string token)
        {
            string user;
            return token != null && tokens.TryGetValue(token, out user) ? user : null;
        }

        // ---- commands ----

        /// <summary>
        /// Parts: 0 Command, 1 UserName, 2 Password, 3 UserEmailAddress, 4 Fields, 5 Logfile, 6 Message,
        /// 7 MacAddress, 8 Name, 9 NewPassword, 10 JobID, 11 RecipientCount, 12 RecipientList, 13 EUVersion.
        /// </summary>
        private string RunCommand(string body)
        {
            const string Head = "<RDCMD>", Tail = "<FinishedXMLStream>";
            string text = body.Trim();
            if (text.StartsWith(Head, StringComparison.Ordinal)) text = text.Substring(Head.Length);
            if (text.EndsWith(Tail, StringComparison.Ordinal)) text = text.Substring(0, text.Length - Tail.Length);
            string[] parts = text.Split('°');
            string[] f = new string[14];
            for (int i = 0; i < f.Length; i++)
                f[i] = i < parts.Length ? parts[i].Trim().Replace("_mychr176_", "°") : "";

            User user = data.Users.FirstOrDefault(u => u.UserName == f[1] && u.Password == f[2]);
            if (user == null) return Reply("Login failed", "", LoginFailedMessage);
            string name = user.UserName;

            switch (f[0])
            {
                case "RDCreateToken":
                    string token = Guid.NewGuid().ToString("N");
                    tokens[token] = name;
                    return Reply("RDTokenCreated", token, "");
                case "RDGetListOfJobs":
                    return ListJobs(name, f[11]);
                case "RDGetSpecialQuery":
                    return SpecialQuery(name, f[10], f[8], f[6]);
                case "RDCancelMailing":
                    return ChangeStatus(name, f[10], new[] { "Delivering", "Ready to go" }, "Canceled", "RDCancelMailingOk", "storniert");
                case "RDResumeMailing":
                    return ChangeStatus(name, f[10], new[] { "Paused" }, "Delivering", "RDResumeMailingOk", "fortgesetzt");
                case "RDImportContacts":
                    return ImportContacts(name, f[8], f[12]);
                case "RDFormSubmissions":
                    return FormSubmissions(name, f[10], f[12]);
                default:
                    return Failed("Unbekannter Befehl: " + f[0]);
            }
        }

        /// <summary>The format of RDXMLResponse.ToCrudeString: 13 fields, each " value?".</summary>
        private static string Reply(string response, string report, string message)
        {
            string[] fields = { "0", "0", "0", "0", response, report.Replace("?", "_mychr176_"), message.Replace("?", "_mychr176_"), "", "", "", "", "", "" };
            StringBuilder sb = new StringBuilder("<RDXML>");
            foreach (string field in fields) sb.Append(' ').Append(field).Append('?');
            return sb.Append("<FinishedXML>").ToString();
        }

        private static string Failed(string message)
        {
            return Reply("Failed", "", message);
        }

        private Job FindJob(string userName, string jobId)
        {
            return data.Jobs.FirstOrDefault(j => j.UserName == userName && j.JobID == jobId);
        }

        private static string NoJob(string jobId)
        {
            return Failed("Der Versandauftrag '" + jobId + "' wurde nicht gefunden oder gehört nicht zu Ihrem Konto.");
        }

        private string ListJobs(string userName, string count)
        {
            int max;
            if (!int.TryParse(count, out max) || max <= 0) max = int.MaxValue;
            var jobs = data.Jobs.Where(j => j.UserName == userName).OrderByDescending(j => j.SubmitDate).Take(max)
                .Select(j => new { j.JobID, j.Subject, Recipients = j.Recipients.Count, j.Status, SubmitDate = Format(j.SubmitDate, "yyyy-MM-dd HH:mm") });
            return Reply("RDListOfJobs", JsonConvert.SerializeObject(jobs), "");
        }

        private string SpecialQuery(string userName, string jobId, string query, string parameter)
        {
            Job job = FindJob(userName, jobId);
            if (job == null) return NoJob(jobId);
            object result;
            switch (query)
            {
                case "GetClickedLinks":
                    result = Events(job, "click").Select(e => e.Link).Distinct().Select(link => new { type = link });
                    break;
                case "CobraViewsResult":
                    result = Ids(Events(job, "open"));
                    break;
                case "CobraNotViewedResult":
                    result = job.Recipients.Select(r => r.RecordID).Except(Events(job, "open").Select(e => e.RecordID)).OrderBy(id => id);
                    break;
                case "CobraClicksOnAnyLink":
                    result = Ids(Events(job, "click"));
                    break;
                case "CobraClicksOnLink":
                    // the add-in lists each link with its query ("?j=...") cut off and sends it back that way
                    result = Ids(Events(job, "click").Where(e => CutQuery(e.Link) == parameter));
                    break;
                case "CobraRemovals":
                    result = Ids(Events(job, "removal"));
                    break;
                default:
                    return Failed("Unbekannte Abfrage: " + query);
            }
            return Reply("RDGetSpecialQueryOk", JsonConvert.SerializeObject(result), "");
        }

        private static IEnumerable<JobEvent> Events(Job job, string type)
        {
            return job.Events.Where(e => e.Type == type);
        }

        private static IEnumerable<int> Ids(IEnumerable<JobEvent> events)
        {
            return events.Select(e => e.RecordID).Distinct().OrderBy(id => id);
        }

        private static string CutQuery(string link)
        {
            link = link ?? "";
            int q = link.IndexOf('?');
            return q < 0 ? link : link.Substring(0, q);
        }

        private string ChangeStatus(string userName, string jobId, string[] allowed, string newStatus, string okReply, string done)
        {
            Job job = FindJob(userName, jobId);
            if (job == null) return NoJob(jobId);
            if (!allowed.Contains(job.Status))
                return Failed("Der Versandauftrag '" + jobId + "' hat den Status '" + job.Status + "' und kann nicht " + done + " werden.");
            job.Status = newStatus;
            return Reply(okReply, "", "Der Versandauftrag '" + jobId + "' wurde " + done + ".");
        }

        private string ImportContacts(string userName, string listName, string recipientList)
        {
            List<Recipient> recipients;
            try { recipients = JsonConvert.DeserializeObject<List<Recipient>>(recipientList); }
            catch (JsonException) { recipients = null; }
            if (recipients == null || recipients.Count == 0 || recipients.Any(r => r == null || string.IsNullOrEmpty(r.Email)))
                return Failed("Die Empfängerliste ist leer oder ungültig.");

            int id = data.Forms.Select(form => ParseInt(form.CategoryID))
                .Concat(data.Categories.Select(c => c.CategoryID)).DefaultIfEmpty(0).Max() + 1;
            data.Categories.Add(new Category { CategoryID = id, UserName = userName, Name = listName, Recipients = recipients });
            var report = new { Message = recipients.Count + " Empfänger importiert", RecordCount = recipients.Count, ImportFileCategoryID = id };
            return Reply("RDImportContactsOk", JsonConvert.SerializeObject(report), "");
        }

        private string FormSubmissions(string userName, string formId, string importedList)
        {
            Form form = data.Forms.FirstOrDefault(x => x.UserName == userName && x.CategoryID == formId);
            if (form == null)
                return Failed("Das Formular '" + formId + "' wurde nicht gefunden oder gehört nicht zu Ihrem Konto.");
            if (importedList != "")
            {
                List<string> imported;
                try { imported = JsonConvert.DeserializeObject<List<string>>(importedList); }
                catch (JsonException) { imported = null; }
                if (imported == null) return Failed("Die Liste der importierten Einträge ist ungültig.");
                foreach (Submission s in data.Submissions.Where(s => s.Form_ID == formId && imported.Contains(s.ID)))
                    s.New = false;
            }
            var result = data.Submissions.Where(s => s.Form_ID == formId && s.New).Select(s => new
            {
                s.ID,
                s.Form_ID,
                SubmissionTime = Format(s.SubmissionTime, "yyyy-MM-dd HH:mm:ss"),
                s.IP,
                s.Referrer,
                s.Email,
                externalRecordID = s.externalRecordID ?? "",
                s.Fields
            });
            return Reply("RDListOfFormSubmissions", JsonConvert.SerializeObject(result), "");
        }

        // ---- pages ----

        private string GetForms(string userName, bool removals)
        {
            var forms = data.Forms.Where(x => x.UserName == userName && (removals || x.Name != "Removals")).Select(x =>
            {
                List<Submission> subs = data.Submissions.Where(s => s.Form_ID == x.CategoryID).ToList();
                return new
                {
                    x.Name,
                    x.CategoryID,
                    NewSubscribers = subs.Count(s => s.New).ToString(),
                    SubscriberCount = subs.Where(s => !string.IsNullOrEmpty(s.Email)).Select(s => s.Email.ToLowerInvariant()).Distinct().Count().ToString(),
                    x.IsDOI,
                    x.IsUnsubscribe,
                    Fields = string.Join(",", x.Fields),
                    LastUpdate = subs.Count == 0 ? "" : Format(subs.Max(s => s.SubmissionTime), "yyyy-MM-dd HH:mm:ss"),
                    Responses = subs.Count.ToString()
                };
            });
            return JsonConvert.SerializeObject(new { forms = forms });
        }

        /// <summary>A plain page naming what was asked for and who is logged in.</summary>
        private string Page(HttpListenerRequest request)
        {
            string user = UserForToken(request.QueryString["tk"]);
            string[] segments = Uri.UnescapeDataString(request.Url.AbsolutePath).Split('/');
            // published forms: /user_images/<user>/publishedforms/<name>.html
            if (user == null && segments.Length == 5 && segments[1] == "user_images" && segments[3] == "publishedforms")
                user = segments[2];
            return "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>Newsletter-Versanddienst</title></head><body>\n"
                + "<h1>Seite: " + WebUtility.HtmlEncode(Uri.UnescapeDataString(request.Url.PathAndQuery)) + "</h1>\n"
                + "<p>Angemeldet: " + WebUtility.HtmlEncode(user ?? "nicht angemeldet") + "</p>\n</body></html>\n";
        }

        private static string Format(DateTime time, string format)
        {
            return time.ToString(format, CultureInfo.InvariantCulture);
        }

        private static int ParseInt(string text)
        {
            int value;
            return int.TryParse(text, out value) ? value : 0;
        }
    }
}

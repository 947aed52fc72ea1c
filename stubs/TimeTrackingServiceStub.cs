/*
 * Stand-in for the time-tracking web service, which is not rebuilt here: it runs in-process and
 * answers the two calls the program makes. Sign-in reads the accounts from an XML file (the
 * accounts.xml beside the program, or the file that the SM_ACCOUNTS_FILE environment variable
 * names); an error report is written as one file into the folder that SM_REPORTS_DIR names, else
 * into "reports" in the per-user folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SM.Common;

namespace SM
{
    [XmlRoot("Accounts")]
    public class StubAccounts
    {
        [XmlElement("Account")]
        public StubAccount[] Items { get; set; }
    }

    public class StubAccount
    {
        [XmlAttribute]
        public string Email { get; set; }

        public AccountInfo Info { get; set; }
    }

    public class TimeTrackingServiceStub : ITimeTrackingService
    {
        public AccountInfo SignIn(string email, string password)
        {
            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrEmpty(password))
                throw new ArgumentException("Please enter your email and password.");
            var path = Environment.GetEnvironmentVariable("SM_ACCOUNTS_FILE");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.xml");
            StubAccounts accounts;
            using (var stream = File.OpenRead(path))
                accounts = (StubAccounts)new XmlSerializer(typeof(StubAccounts)).Deserialize(stream);
            var account = (accounts.Items ?? new StubAccount[0])
                .FirstOrDefault(a => string.Equals(a.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));
            if (account == null || account.Info.Password != password)
                throw new UnauthorizedAccessException("Wrong email or password.");
            return account.Info;
        }

        public void SendErrorReport(string versionName, string comment, string traceLog)
        {
            var folder = Environment.GetEnvironmentVariable("SM_REPORTS_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = UserFolder.GetPath("reports");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, "report-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt");
            File.WriteAllText(path, "Version: " + versionName + "\nComment:\n" + comment + "\n\nTrace log:\n" + traceLog);
        }
    }
}

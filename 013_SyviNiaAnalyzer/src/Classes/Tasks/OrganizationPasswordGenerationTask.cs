/*
 * Pairs each person with a password slot and provides two step-wise tasks that walk such arrays:
 * one fills each slot with a generated password, and the other emails each person a message built
 * from subject and body templates. Both tasks keep an index that Open sets to 0, Process uses and
 * then advances by one, and Close resets to -1. IsActive turns false once the index reaches the
 * array length, while Position and Size report the index and length. Distribution reads
 * AssignedPassword, which stays null until a generation pass sets it.
 */
using System;
using System.Windows.Forms;
using SyviNia.Common;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// Holds one person and the password given to them; the password starts as null.
    /// </summary>
    public class OrganizationPasswordInfo
    {
        private Organization.Person person;
        private string assignedPassword;

        public OrganizationPasswordInfo(Organization.Person person)
        {
            this.person = person;
            assignedPassword = null;
        }

        public Organization.Person Person
        {
            get { return person; }
        }

        public string AssignedPassword
        {
            get { return assignedPassword; }
            set { assignedPassword = value; }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: the clone has its own password field but shares
        /// the same Person object.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class OrganizationPasswordGenerationTask : Task
    {
        private OrganizationPasswordInfo[] passwords;
        private PasswordGenerator.Options passwordOptions;
        /// <summary>
        /// A value of -1 means no run is open; this keeps CurrentAction empty.
        /// </summary>
        private int index = -1;

        public OrganizationPasswordGenerationTask(OrganizationPasswordInfo[] passwords, PasswordGenerator.Options passwordOptions)
        {
            this.passwords = passwords;
            this.passwordOptions = passwordOptions;
        }

        public override string Name
        {
            get { return "Generate Passwords"; }
        }

        public override string CurrentAction
        {
            // Returns empty when there is no array or the index lies outside it, so reading the
            // action before Open or after the last step never indexes out of range.
            get { return passwords == null || index < 0 || index >= passwords.Length ? "" : string.Format("Generating password for {0}", passwords[index].Person.Name); }
        }

        public override bool IsActive
        {
            // A null array makes the task inactive. Otherwise it stays active until the index
            // reaches the length; with 3 entries, Process runs at indices 0, 1 and 2.
            get { return base.IsActive && passwords != null && index < passwords.Length; }
        }

        protected override long Position
        {
            get { return index; }
        }

        protected override long Size
        {
            // Returns -1 when there is no array.
            get { return passwords != null ? passwords.Length : -1; }
        }

        public override void Open()
        {
            index = 0;
        }

        public override void Process()
        {
            // Expects Open to have run and IsActive to be true; each call fills one slot and then
            // moves on.
            passwords[index].AssignedPassword = PasswordGenerator.GeneratePassword(passwordOptions);
            index++;
        }

        public override void Close()
        {
            index = -1;
        }

        public override void Assign(Task source)
        {
            // Copies by value: the options are cloned and each entry is cloned, so the copy writes
            // passwords into its own info objects while sharing the Person objects. The cast
            // throws if the source is a different task type.
            OrganizationPasswordGenerationTask other = (OrganizationPasswordGenerationTask)source;
            passwordOptions = (PasswordGenerator.Options)other.passwordOptions.Clone();

            passwords = other.passwords == null ? null : new OrganizationPasswordInfo[other.passwords.Length];

            for (int i = 0; passwords != null && i < passwords.Length; i++)
                passwords[i] = (OrganizationPasswordInfo)other.passwords[i].Clone();
        }
    }

    public class OrganizationPasswordDistributionTask : Task
    {
        private string templateSubject;
        private string templateBody;
        private OrganizationPasswordInfo[] passwords;
        private int index = -1;

        public OrganizationPasswordDistributionTask(OrganizationPasswordInfo[] passwords, string templateSubject, string templateBody)
        {
            this.passwords = passwords;
            this.templateSubject = templateSubject;
            this.templateBody = templateBody;
        }

        public string TemplateSubject
        {
            get { return templateSubject; }
        }

        public string TemplateBody
        {
            get { return templateBody; }
        }

        public OrganizationPasswordInfo[] Passwords
        {
            get { return passwords; }
        }

        public override string Name
        {
            get { return "Distribute Passwords"; }
        }

        public override string CurrentAction
        {
            // Returns empty before Open, after Close and once the index passes the end.
            get { return index <= -1 || index >= passwords.Length ? "" : string.Format("Distributing password for {0}", passwords[index].Person.Name); }
        }

        protected override long Position
        {
            get { return index; }
        }

        protected override long Size
        {
            get { return passwords.Length; }
        }

        public override bool IsActive
        {
            get { return base.IsActive && index < passwords.Length; }
        }

        public override void Open()
        {
            index = 0;
        }

        /// <summary>
        /// Fills the placeholders for the person at the current index, so it must be called before
        /// index moves on. String.Replace with a null value removes the placeholder, so a missing
        /// email or password simply deletes its token. For a person named P, "Hi %name%" becomes
        /// "Hi P".
        /// </summary>
        private string Adjust(string input)
        {
            input = input.Replace("%name%", passwords[index].Person.Name);
            input = input.Replace("%login%", passwords[index].Person.Login);
            input = input.Replace("%email%", passwords[index].Person.Email);
            input = input.Replace("%password%", passwords[index].AssignedPassword);
            return input;
        }

        public override void Process()
        {
            // The templates are filled for every person, even those who end up not being sent
            // anything.
            string destination = passwords[index].Person.Email;
            string subject = Adjust(templateSubject);
            string body = Adjust(templateBody);

            // A message is sent only when the email is non-empty and contains both "@" and ".";
            // anyone else is skipped with nothing recorded.
            if (!string.IsNullOrEmpty(destination) && destination.Contains("@") && destination.Contains("."))
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Email Notification attempting to send to '{0}'", destination));

                // A false result from Send adds an Error line to the synopsis and a trace line.
                // The index advances in every case, so one failure does not stop the run.
                if (!Email.Send(destination, subject, body))
                {
                    Synopsis.Add(string.Format("Unable to send message to {0} ({1})", passwords[index].Person.Name, destination), SynopsisMessageType.Error);
                    System.Diagnostics.Trace.WriteLine(string.Format("Email Notification failed to send to {0} ({1})", passwords[index].Person.Name, destination));
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Email Notification has been sent to {0} ({1})", passwords[index].Person.Name, destination));
                }
            }

            index++;
        }

        public override void Close()
        {
            index = -1;
        }

        public override void Assign(Task source)
        {
            // Copies the templates and clones each entry from the source, which must be the same
            // task type or the cast throws.
            templateSubject = ((OrganizationPasswordDistributionTask)source).TemplateSubject;
            templateBody = ((OrganizationPasswordDistributionTask)source).TemplateBody;

            passwords = new OrganizationPasswordInfo[((OrganizationPasswordDistributionTask)source).Passwords.Length];

            for (int index = 0; index < ((OrganizationPasswordDistributionTask)source).Passwords.Length; index++)
                passwords[index] = (OrganizationPasswordInfo)((OrganizationPasswordDistributionTask)source).Passwords[index].Clone();
        }
    }
}

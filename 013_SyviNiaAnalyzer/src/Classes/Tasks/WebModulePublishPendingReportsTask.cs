/*
 * Publishes a given list of pending stored reports to a single web module client, one report at a
 * time, through StoredToPublishLater. Process stops early if the task leaves the Running state. It
 * sets finished only after the whole list is handled, and IsActive uses that flag to report the
 * task inactive.
 */
using SyviNia.Analyzer.VantageWebModule;
using static SyviNia.Common.Organization;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class WebModulePublishPendingReportsTask : Task
	{
        string[] Reports;
        WebModuleClient WebModule;
		bool finished;
        string currentAction;

        public WebModulePublishPendingReportsTask(string[] reports, WebModuleClient client)
		{
            this.Reports = reports;
            this.WebModule = client;
		}
		public override string Name
		{
			get { return "Publishing pending reports"; }
		}

		public override void Assign(Task source)
		{
            // The report name array is copied, but the client is shared with the source task.
            this.Reports = (string[])((WebModulePublishPendingReportsTask)source).Reports.Clone();
            WebModule = ((WebModulePublishPendingReportsTask)source).WebModule;
		}

		public override string CurrentAction
		{
			get { return currentAction;  }
		}

		public override bool IsActive
		{
            get { return base.IsActive && !finished; }
        }
		
		public override void Open()
		{
			finished = false;
		}

		public override void Process()
		{
            currentAction = "Gathering pending report list";

            StoredToPublishLater storeToLater = new StoredToPublishLater();
            foreach (string Report in Reports)
            {
                // Checked before each report, so a stop takes effect between reports; finished
                // then stays false.
                if (this.State != TaskState.Running)
                    return;

                this.currentAction = "Processing report " + Report;

                storeToLater.OpenPendingStoredReport(Report, WebModule, Synopsis);

                // This text is set as soon as the call returns, whatever that call did with the
                // report.
                this.currentAction = "Report " + Report + " published.";

            }

            this.currentAction = "Publishing Complete.";

            finished = true;
            return;
        }
        
		public override void Close()
		{
        }

    }
}

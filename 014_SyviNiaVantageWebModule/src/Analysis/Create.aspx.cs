/*
 * Lets a signed-in user start an analysis over the storages relevant to their login. Page_Load
 * runs VantageWeb.EnsureAll and stops if it fails, then either shows a message panel when no
 * storage applies or fills a schema drop-down and two calendars from those storages. Each list
 * item shows the schema's display name and carries its XmlSupport type string as value, which
 * createAnalysisButton_Click turns back into a Type. The click builds a CreateAnalysisTask from
 * the login, that type and both selected dates and hands it to the task manager with the response
 * and session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Loader;

namespace SyviNia.Vantage.WebModule.Analysis
{
    public partial class Create : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!VantageWeb.EnsureAll(this, "Analysis.Create", true))
                return;

            LoginInfo login = (LoginInfo)Session["login"];

            if (VantageWeb.Storages.GetRelevantStorages(login).Length == 0)
            {
                DatePanel.Visible = false;
                MessagePanel.Visible = true;
            }
            else
            {
                DatePanel.Visible = true;
                MessagePanel.Visible = false;

                // The list is built only while it has no items, so a postback that still holds
                // them keeps the user's schema and calendar choices instead of resetting them to
                // the full range.
                if (schemaBox.Items.Count == 0)
                {
                    schemaBox.Items.Clear();

                    List<Type> schemaList = new List<Type>();

                    // Starting min at MaxValue and max at MinValue lets the first store replace
                    // both; after two stores, min is the earlier RangeStart and max the later
                    // RangeEnd.
                    DateTime min = DateTime.MaxValue, max = DateTime.MinValue;

                    foreach (WebStorage store in VantageWeb.Storages.GetRelevantStorages(login))
                    {
                        foreach (Type type in store.Schemas)
                        {
                            // Several stores may list the same schema type; this check keeps one
                            // entry per type.
                            if (!schemaList.Contains(type))
                                schemaList.Add(type);
                        }

                        if (store.RangeStart < min)
                            min = store.RangeStart;

                        if (store.RangeEnd > max)
                            max = store.RangeEnd;
                    }

                    startCalendar.SelectedDate = min;
                    startCalendar.VisibleDate = startCalendar.SelectedDate;

                    endCalendar.SelectedDate = max;
                    endCalendar.VisibleDate = endCalendar.SelectedDate;

                    schemaList.Sort(delegate(Type a, Type b) {
                        return SyviNia.Loader.Info.GetSchemaName(a).CompareTo(SyviNia.Loader.Info.GetSchemaName(b));});

                    foreach (Type schema in schemaList.ToArray())
                    {
                        schemaBox.Items.Add(new ListItem(SyviNia.Loader.Info.GetSchemaName(schema), XmlSupport.GetTypeString(schema)));
                    }
                }

                // With only one schema it is preselected and hidden, so the click handler still
                // finds a SelectedItem.
                if (schemaBox.Items.Count == 1)
                {
                    schemaBox.SelectedIndex = 0;
                    schemaBox.Visible = false;
                    schemaLabel.Visible = false;
                }
                else
                {
                    schemaBox.Visible = true;
                    schemaLabel.Visible = true;
                }
            }
        }

        protected void createAnalysisButton_Click(object sender, EventArgs e)
        {
            LoginInfo login = (LoginInfo)Session["Login"];

            Type type = XmlSupport.GetType(schemaBox.SelectedItem.Value);

            CreateAnalysisTask task = new CreateAnalysisTask(login, type, startCalendar.SelectedDate, endCalendar.SelectedDate, "");
            VantageWeb.TaskManager.QueueAndMonitor(Response, Session, task);
        }
    }
}

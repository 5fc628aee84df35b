/*
 * Connects the organization editor to the analyzer's module framework by supplying its form, name,
 * description, icons and file-dialog settings. Loading and saving go through XML serialization of
 * the shared Analyzer.Organization object. A load reads the file into that object, applies the
 * organization limits, broadcasts "OrganizationChanged" and then marks the object modified.
 * Entering the module selects the first tree entry when nothing is selected, and leaving it runs
 * the form's alias check after the base class has made its decision.
 */
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Library;
using System.Drawing;

namespace SyviNia.Analyzer.Classes.Modules
{
    public class OrganizationModule : Module
    {
        private OrganizationModuleForm moduleForm;

        public OrganizationModule()
        {
            // The form is created once and gets this module so it can call back; every
            // GetModuleForm call returns this same instance.
            moduleForm = new OrganizationModuleForm(this);
            localizer = Analyzer.GetLocalizer("Modules.Organization");
        }

        public override ModuleForm GetModuleForm()
        {
            return moduleForm;
        }
        public override string GetName()
        {
            return "Organization";
        }
        public override string GetDescription()
        {
            return "Add users and organize them into multi-level groups representing your organizational structure. Create aliases for different groups in your organization.";
        }
        public override int GetImageIndex()
        {
            return Icons.Toolbar["ModuleOrganization"];
        }
        public override Image GetLargeImage()
        {
            return Properties.Resources.ModuleOrganization48;
        }
        public override void Leaving(ref bool allow)
        {
            base.Leaving(ref allow);

            // This runs after base.Leaving whatever value base left in allow.
            moduleForm.CheckAliasConversion();
        }
        public override void Refresh()
        {
            base.Refresh();
            moduleForm.RefreshView();
        }
        protected override void Load(string fileName)
        {
            // The file is read into the existing Analyzer.Organization instance, and no new object
            // is assigned, so other holders of that instance see the loaded data.
            XmlSupport.Read(fileName, (ISyviNiaXml)Analyzer.Organization);

            // Limits are applied before the change is dispatched, so listeners only see the
            // organization after limiting.
            Analyzer.Limits.EnforceOrganizationLimit(Analyzer.Organization);

            Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);
            Analyzer.Organization.Modified();
        }
        protected override void Save(string fileName)
        {
            XmlSupport.Write(fileName, (ISyviNiaXml)Analyzer.Organization);
        }
        protected override string DefaultFolder()
        {
            return Analyzer.Paths["Organization"];
        }
        protected override string DefaultExt()
        {
            return ".Organization";
        }
        protected override string Filter()
        {
            return "Organization files|*.Organization|All Files|*.*";
        }
        public override void Enter(System.Windows.Forms.Control host)
        {
            base.Enter(host);

            System.Diagnostics.Trace.WriteLine("Organization dock entered.");

            // This only acts when the tree has entries but none is selected: index 0 is chosen and
            // DefaultSelectionRefresh updates the form for it.
            if ((moduleForm.organizationTree.SelectedIndex == -1) && (moduleForm.organizationTree.Count > 0))
            {
                moduleForm.organizationTree.SelectedIndex = 0;
                moduleForm.DefaultSelectionRefresh();
            }
        }
    }
}

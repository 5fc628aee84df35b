namespace SyviNia.Vantage.WebModule.Options
{
    public partial class Default
    {
        protected global::SyviNia.Vantage.WebModule.Controls.OptionsList OptionsList;
    }
}

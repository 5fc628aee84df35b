namespace SyviNia.Badges
{
    /// <summary>
    ///   A strongly-typed resource class for the badge's images (SyviNia.Badges.Images: Icon, Logo).
    /// </summary>
    internal class Images
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("SyviNia.Badges.Images", typeof(Images).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon Icon
        {
            // Each call asks the resource manager again. It returns null when no "Icon" entry
            // exists.
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("Icon"); }
        }

        internal static global::System.Drawing.Bitmap Logo
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Logo"); }
        }
    }
}

namespace SyviNia.Common.Ldap
{
    /// <summary>
    /// Information about a single LDAP directory entity
    /// </summary>
    public class DirectoryEntity
    {
        /// <summary>
        /// Backing field for Adapter property
        /// </summary>
        private DirectoryAdapter adapter;

        /// <summary>
        /// Backing field for DistinguishedName
        /// </summary>
        private string distinguishedName;

        /// <summary>
        /// Property collection
        /// </summary>
        private DirectoryPropertyCollection properties = new DirectoryPropertyCollection();

        /// <summary>
        /// Construct a new Immutable directory entity for LDAP
        /// </summary>
        /// <param name="adapter">Adapter that retrieved this entity</param>
        /// <param name="distinguishedName">DN of the directory entity</param>
        public DirectoryEntity(DirectoryAdapter adapter, string distinguishedName)
        {
            // The adapter and DN are fixed at construction, but the property collection stays
            // mutable; LdifNode.Copy replaces its contents.
            this.adapter = adapter;
            this.distinguishedName = distinguishedName;
        }

        /// <summary>
        /// Adapter that created the entry
        /// </summary>
        public DirectoryAdapter Adapter
        {
            get { return adapter; }
        }

        /// <summary>
        /// Distinguished name of the entry
        /// </summary>
        public string DistinguishedName
        {
            get { return distinguishedName; }
        }

        /// <summary>
        /// Collection of properties which describe the entry
        /// </summary>
        public DirectoryPropertyCollection Properties
        {
            // Returns the live collection, so changes made by callers affect this entity.
            get { return properties; }
        }

    }
}

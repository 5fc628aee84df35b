namespace SyviNia.Analyzer.Display
{
    /// <summary>
    /// One conflict between two entries of one alias, identified by alias index, two group indexes
    /// and the two entry keys.
    /// </summary>
    public class ProblemAlias
    {
        private AliasProblemType problemType;
        private int alias;
        private int group1;
        private int group2;
        private string entry1;
        private string entry2;
        private string description;
        private bool enabled;
        private AliasType aliasType;

        public ProblemAlias()
            :base()
        {}

        public ProblemAlias(AliasProblemType problemType, int alias, int group1, int group2, string entry1, string entry2, string description, bool enabled, AliasType aliasType) : base()
        {
            ProblemType = problemType;
            Alias = alias;
            Group1 = group1;
            Group2 = group2;
            Entry1 = entry1;
            Entry2 = entry2;
            Description = description;
            Enabled = enabled;
            AliasType = aliasType;
        }

        //Properties
        public AliasProblemType ProblemType
        {
            get { return problemType; }
            set { problemType = value; }
        }

        public int Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        public int Group1
        {
            get { return group1; }
            set { group1 = value; }
        }

        public int Group2
        {
            get { return group2; }
            set { group2 = value; }
        }

        /// <summary>
        /// The key of the first problem alias
        /// </summary>
        public string Entry1
        {
            get { return entry1; }
            set { entry1 = value; }
        }

        /// <summary>
        /// The key of the second problem alias
        /// </summary>
        public string Entry2
        {
            get { return entry2; }
            set { entry2 = value; }
        }

        /// <summary>
        /// The description for this problem that will be displayed to the user
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }


        /// <summary>
        /// False once the user has chosen to ignore the problem; the list view uses it to grey the
        /// row.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public AliasType AliasType
        {
            get { return aliasType; }
            set { aliasType = value; }
        }

        /// <summary>
        /// Uses the properties to grab the group name from the Analyzer
        /// </summary>
        /// <returns></returns>
        public string Group1Name()
        {
            // Looks the name up live in the Analyzer, so it depends on Alias and Group1 still
            // being valid indexes there.
            return Analyzer.Aliases[alias].Entries[group1].Key;
        }

        /// <summary>
        /// Uses the properties to grab the group name from the Analyzer
        /// </summary>
        /// <returns></returns>
        public string Group2Name()
        {
            // Same lookup as Group1Name, using Group2 as the group index.
            return Analyzer.Aliases[alias].Entries[group2].Key;
        }

		/// <summary>
		/// Builds a new object from the same field values; the strings are shared, as they are
		/// immutable.
		/// </summary>
		public object Clone()
		{
            return new ProblemAlias(problemType, alias, group1, group2, entry1, entry2, description, enabled, aliasType);
		}
    }
}

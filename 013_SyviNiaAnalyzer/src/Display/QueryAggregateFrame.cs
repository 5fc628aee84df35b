/*
 * Edits one query Column as an aggregate: its display name, aggregate function, field expression,
 * session options and cost flag, with choices drawn from the summaries of Schema. Schema and
 * Column must be set before Restore, which loads summaries and copies the column into the
 * controls; Commit writes the controls back into the same Column. Toggling sessions or changing
 * the aggregate refills the aggregate and field lists through RebuildAggregates and RebuildFields,
 * and UpdateState then enables or disables controls from the check boxes. The field list is built
 * from summaries, so the rebuilding handlers rely on Restore having run first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using static SyviNia.Analyzer.Resources.Strings;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Select a field and aggregate function to apply to the field.
	/// </summary>
	public class QueryAggregateFrame : SyviNia.Common.Display.Frame
	{
        // helper class to store aggregate fields
        private class AggregateField
        {
            /// <summary>
            /// Pairs the text shown in expressionCombo, whose DisplayMember is "Name", with the
            /// expression that Commit stores in the column.
            /// </summary>
            string name;
            string expression;
            
            public AggregateField( string name, string expression )
            {
                this.name       = name;
                this.expression = expression;
            }

            public string Name { get { return name; } }

            public string Expression { get { return expression; } }
        }

		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.ComboBox expressionCombo;
		private System.Windows.Forms.Label label3;
		internal SyviNia.Controls.DefaultTextBox displayBox;
		private System.Windows.Forms.Label label2;
		internal System.Windows.Forms.ComboBox aggregateCombo;
		private System.Windows.Forms.CheckBox checkSessions;
        private System.Windows.Forms.CheckBox checkCalcSessionsFor;
        private System.Windows.Forms.ComboBox sessionForBox;
        private System.Windows.Forms.ComboBox sessionForAliasBox;
        private System.Windows.Forms.Label label4;
        private CheckBox useCustomExpressionBox;
        private TextBox customExpressionBox;
        private Panel expressionPanel;
        private CheckBox costBox;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Passed to Summaries.Get in Restore and to the alias lookup in
        /// sessionForBox_SelectedIndexChanged.
        /// </summary>
        private Type   schema;
        private Column column;
        /// <summary>
        /// Filled by Restore; RebuildFields reads its Members and key columns.
        /// </summary>
        private Summaries summaries;

		public QueryAggregateFrame()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.expressionCombo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.displayBox = new SyviNia.Controls.DefaultTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.aggregateCombo = new System.Windows.Forms.ComboBox();
            this.checkSessions = new System.Windows.Forms.CheckBox();
            this.checkCalcSessionsFor = new System.Windows.Forms.CheckBox();
            this.sessionForBox = new System.Windows.Forms.ComboBox();
            this.sessionForAliasBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.useCustomExpressionBox = new System.Windows.Forms.CheckBox();
            this.customExpressionBox = new System.Windows.Forms.TextBox();
            this.expressionPanel = new System.Windows.Forms.Panel();
            this.costBox = new System.Windows.Forms.CheckBox();
            this.expressionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 144);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "Field";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // expressionCombo
            // 
            this.expressionCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.expressionCombo.DisplayMember = "Name";
            this.expressionCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.expressionCombo.Location = new System.Drawing.Point(0, 0);
            this.expressionCombo.MaxDropDownItems = 20;
            this.expressionCombo.Name = "expressionCombo";
            this.expressionCombo.Size = new System.Drawing.Size(240, 21);
            this.expressionCombo.TabIndex = 3;
            this.expressionCombo.SelectedIndexChanged += new System.EventHandler(this.expressionCombo_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "Name";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // displayBox
            // 
            this.displayBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.displayBox.Location = new System.Drawing.Point(88, 0);
            this.displayBox.Name = "displayBox";
            this.displayBox.Size = new System.Drawing.Size(240, 20);
            this.displayBox.TabIndex = 0;
            this.displayBox.NeedSetDefault += new SyviNia.Controls.NeedSetDefaultEventHandler(this.displayBox_NeedSetDefault);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Aggregate";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // aggregateCombo
            // 
            this.aggregateCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.aggregateCombo.Items.AddRange(new object[] {
            "Count",
            "CountDistinct",
            "Sum",
            "Max",
            "Min",
            "Avg"});
            this.aggregateCombo.Location = new System.Drawing.Point(88, 24);
            this.aggregateCombo.MaxDropDownItems = 20;
            this.aggregateCombo.Name = "aggregateCombo";
            this.aggregateCombo.Size = new System.Drawing.Size(97, 21);
            this.aggregateCombo.TabIndex = 1;
            this.aggregateCombo.SelectedIndexChanged += new System.EventHandler(this.aggregateCombo_SelectedIndexChanged);
            // 
            // checkSessions
            // 
            this.checkSessions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkSessions.Location = new System.Drawing.Point(88, 48);
            this.checkSessions.Name = "checkSessions";
            this.checkSessions.Size = new System.Drawing.Size(120, 24);
            this.checkSessions.TabIndex = 2;
            this.checkSessions.Text = "Calculate sessions";
            this.checkSessions.UseVisualStyleBackColor = false;
            this.checkSessions.CheckedChanged += new System.EventHandler(this.checkSessions_CheckedChanged);
            // 
            // checkCalcSessionsFor
            // 
            this.checkCalcSessionsFor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkCalcSessionsFor.Location = new System.Drawing.Point(104, 72);
            this.checkCalcSessionsFor.Name = "checkCalcSessionsFor";
            this.checkCalcSessionsFor.Size = new System.Drawing.Size(48, 24);
            this.checkCalcSessionsFor.TabIndex = 5;
            this.checkCalcSessionsFor.Text = "For";
            this.checkCalcSessionsFor.UseVisualStyleBackColor = false;
            this.checkCalcSessionsFor.CheckedChanged += new System.EventHandler(this.checkCalcSessionsFor_CheckedChanged);
            // 
            // sessionForBox
            // 
            this.sessionForBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sessionForBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sessionForBox.FormattingEnabled = true;
            this.sessionForBox.Location = new System.Drawing.Point(152, 72);
            this.sessionForBox.Name = "sessionForBox";
            this.sessionForBox.Size = new System.Drawing.Size(175, 21);
            this.sessionForBox.TabIndex = 7;
            this.sessionForBox.SelectedIndexChanged += new System.EventHandler(this.sessionForBox_SelectedIndexChanged);
            // 
            // sessionForAliasBox
            // 
            this.sessionForAliasBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sessionForAliasBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sessionForAliasBox.FormattingEnabled = true;
            this.sessionForAliasBox.Location = new System.Drawing.Point(168, 96);
            this.sessionForAliasBox.Name = "sessionForAliasBox";
            this.sessionForAliasBox.Size = new System.Drawing.Size(160, 21);
            this.sessionForAliasBox.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(120, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 21);
            this.label4.TabIndex = 9;
            this.label4.Text = "Aliases";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // useCustomExpressionBox
            // 
            this.useCustomExpressionBox.AutoSize = true;
            this.useCustomExpressionBox.Location = new System.Drawing.Point(0, 24);
            this.useCustomExpressionBox.Name = "useCustomExpressionBox";
            this.useCustomExpressionBox.Size = new System.Drawing.Size(61, 17);
            this.useCustomExpressionBox.TabIndex = 10;
            this.useCustomExpressionBox.Text = "Custom";
            this.useCustomExpressionBox.UseVisualStyleBackColor = true;
            this.useCustomExpressionBox.CheckedChanged += new System.EventHandler(this.useCustomExpressionBox_CheckedChanged);
            // 
            // customExpressionBox
            // 
            this.customExpressionBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.customExpressionBox.Enabled = false;
            this.customExpressionBox.Location = new System.Drawing.Point(64, 24);
            this.customExpressionBox.Name = "customExpressionBox";
            this.customExpressionBox.Size = new System.Drawing.Size(176, 20);
            this.customExpressionBox.TabIndex = 11;
            // 
            // expressionPanel
            // 
            this.expressionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.expressionPanel.Controls.Add(this.customExpressionBox);
            this.expressionPanel.Controls.Add(this.useCustomExpressionBox);
            this.expressionPanel.Controls.Add(this.expressionCombo);
            this.expressionPanel.Location = new System.Drawing.Point(88, 144);
            this.expressionPanel.Name = "expressionPanel";
            this.expressionPanel.Size = new System.Drawing.Size(240, 48);
            this.expressionPanel.TabIndex = 12;
            // 
            // costBox
            // 
            this.costBox.AutoSize = true;
            this.costBox.Location = new System.Drawing.Point(88, 120);
            this.costBox.Name = "costBox";
            this.costBox.Size = new System.Drawing.Size(47, 17);
            this.costBox.TabIndex = 13;
            this.costBox.Text = "Cost";
            this.costBox.UseVisualStyleBackColor = true;
            // 
            // QueryAggregateFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.costBox);
            this.Controls.Add(this.expressionPanel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.sessionForAliasBox);
            this.Controls.Add(this.sessionForBox);
            this.Controls.Add(this.checkCalcSessionsFor);
            this.Controls.Add(this.checkSessions);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.displayBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.aggregateCombo);
            this.Name = "QueryAggregateFrame";
            this.Size = new System.Drawing.Size(332, 193);
            this.expressionPanel.ResumeLayout(false);
            this.expressionPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Properties

		public Type Schema
		{
            set { schema = value; }
            get { return schema; }
		}

        public Column Column
        {
            get { return column; }
            set { column = value; }
        }

        /// <summary>
        /// Converts between the combo's selected item and an Aggregate value.
        /// </summary>
        public Aggregate SelectedAggregate
        {
            set { aggregateCombo.SelectedItem = value; }
            get
            {
                // allow the item to be null to make designer usable
                return aggregateCombo.SelectedItem != null ? (Aggregate)aggregateCombo.SelectedItem : Aggregate.None;
            }
        }

		#endregion


		#region Helpers
        public void Restore()
        {
            // Loaded first, because the selection changes below fire handlers that call
            // RebuildFields, which reads summaries.
            summaries = Summaries.Get( 
                schema, 
                // pass a null filter
                null,
                // show report summaries
                true, 
                // show member summaries
                true );

            displayBox.Text = column.Display;
            // At this point checkSessions still holds its earlier value, so the list is rebuilt
            // before the column's aggregate is selected in it. Changing checkSessions on the next
            // lines fires checkSessions_CheckedChanged, which rebuilds both lists again.
            RebuildAggregates();
            SelectedAggregate = column.Aggregate;
            checkSessions.Checked = column.Session;
            costBox.Checked = column.Cost;

            // if there are no sessions calculate defaults to false
            checkCalcSessionsFor.Checked = column.SessionExpression != null;
            
            // populate the session for box
            int sessionForIndex = 0;
            int temp;
            // Each summary is added to the "For" list, and the one whose expression equals the
            // column's SessionExpression is remembered for selection.
            foreach( SummaryInfo summaryInfo in summaries.Keys ) {
                temp = sessionForBox.Items.Add( summaryInfo );
                
                // save the index of the current for if this column is the for column
                if ( summaryInfo.Expression == column.SessionExpression ) {
                    sessionForIndex = temp;
                }
            }
            // Setting the index fires sessionForBox_SelectedIndexChanged, which fills the alias
            // list; if no summary matches, the first one is selected, and with no summaries at all
            // nothing is selected.
            if ( sessionForBox.Items.Count > 0 ) {
                sessionForBox.SelectedIndex = sessionForIndex;
            }

            // update states so we know we can get the remainder of the known
            // column selection data
            RebuildAggregates();
            // Rebuilt again so the aggregate and field lists match the session state now loaded,
            // before the stored expression is looked up among the fields.
            RebuildFields();

            // if the expression is not found in the list use custom
            int expressionIndex = ExpressionIndex( column.Expression );
            // An expression absent from the field list, such as Column.All stored for a plain
            // Count or hand-typed text, is shown in the custom box instead.
            if ( expressionIndex != -1 ) {
                useCustomExpressionBox.Checked = false;
                expressionCombo.SelectedIndex = expressionIndex;
            }
            else {
                useCustomExpressionBox.Checked = true;
                customExpressionBox.Text = column.Expression;
            }

            // set state
            UpdateState();

            // now that state is set select the alias that we want
            int aliasIndex = column.SessionAlias != null ?
                sessionForAliasBox.Items.IndexOf( column.SessionAlias ) : -1;
            if ( sessionForAliasBox.Enabled && 
                column.SessionAlias != null && 
                aliasIndex > -1 ) {
                
                sessionForAliasBox.SelectedIndex = aliasIndex;
            }
        }

        /// <summary>
        /// Linear search by exact string equality on the stored expression; returns the first
        /// matching index, or -1 when nothing matches or the list is empty.
        /// </summary>
        private int ExpressionIndex( string expr )
        {
            for( int i = 0; i < expressionCombo.Items.Count; i++ ) {
                if ( ((AggregateField)expressionCombo.Items[i]).Expression == expr ) {
                    return i;
                }
            }

            return -1;
        }

        public void Commit()
		{
            column.Display    = displayBox.Text.Trim();
            // A Count without sessions always stores Column.All and ignores the field. Otherwise
            // the custom text is used when Custom is checked or no field is selected, and in every
            // other case the selected field's expression, e.g. "[Bytes]" for a member named Bytes.
            column.Expression = SelectedAggregate == Aggregate.Count && 
                !checkSessions.Checked ?
                Column.All :
                useCustomExpressionBox.Checked || expressionCombo.SelectedItem == null ? customExpressionBox.Text : 
                ((AggregateField)expressionCombo.SelectedItem).Expression;
            column.Aggregate = SelectedAggregate;
            column.Session   = checkSessions.Checked;
            // Kept only when both session boxes are checked and a summary is chosen; otherwise
            // cleared to null.
            column.SessionExpression = checkSessions.Checked && checkCalcSessionsFor.Checked && sessionForBox.SelectedItem != null ? 
                ((SummaryInfo)sessionForBox.SelectedItem).Expression : null;
            
            // Index 0 is the no-alias entry added by sessionForBox_SelectedIndexChanged, so only
            // an index above 0 stores an alias.
            column.SessionAlias = checkSessions.Checked && checkCalcSessionsFor.Checked && sessionForBox.SelectedItem != null && sessionForAliasBox.SelectedIndex > 0 ?
                (string)sessionForAliasBox.SelectedItem : null;

            column.Cost = costBox.Checked;
        }

		#endregion

		#region Event Handlers

		/// <summary>
		/// The aggregate decides which fields are offered, so the list is refilled before the
		/// default display name is recomputed from it.
		/// </summary>
		private void aggregateCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            RebuildFields();
            displayBox.OnSetDefault();
		}

        /// <summary>
        /// The session state changes the aggregate set and the field list as well as which session
        /// controls are enabled.
        /// </summary>
        private void checkSessions_CheckedChanged( object sender, System.EventArgs e )
        {
            RebuildAggregates();
            RebuildFields();
            UpdateState();
        }

        private void UpdateState()
        {
            expressionCombo.Enabled = !useCustomExpressionBox.Checked;
            customExpressionBox.Enabled = useCustomExpressionBox.Checked;
            checkCalcSessionsFor.Enabled = checkSessions.Checked;
            sessionForBox.Enabled = checkCalcSessionsFor.Checked && checkSessions.Checked;
            // Item count above 1 means at least one real alias besides the no-alias entry.
            sessionForAliasBox.Enabled = sessionForBox.Enabled && sessionForAliasBox.Items.Count > 1;
        }

        /// <summary>
        /// Clearing the items drops the selection, so the previous aggregate is read first and
        /// reselected if it is still in the new list. For example, CountDistinct is not offered
        /// with sessions, so turning sessions on falls back to index 0, Count. Setting
        /// SelectedIndex fires aggregateCombo_SelectedIndexChanged, which calls RebuildFields.
        /// </summary>
        private void RebuildAggregates()
        {
            Aggregate aggregate = aggregateCombo.SelectedItem == null ? 
                Aggregate.None : (Aggregate)aggregateCombo.SelectedItem;
            
            aggregateCombo.Items.Clear();

            // always use the session aggregates when checkSessions is checked
            if ( checkSessions.Checked ) {
                aggregateCombo.Items.AddRange( new object[] {
                    Aggregate.Count,
                    Aggregate.Sum,
                    Aggregate.Max,
                    Aggregate.Min,
                    Aggregate.Avg
                } );
            }
            else {
                aggregateCombo.Items.AddRange( new object[] {
                    Aggregate.Count,
                    Aggregate.CountDistinct,
                    Aggregate.Sum,
                    Aggregate.Max,
                    Aggregate.Min,
                    Aggregate.Avg
                } );
            }

            // restore the current selection
            int index = aggregateCombo.Items.IndexOf( aggregate );
            if ( aggregate != Aggregate.None && index > -1 ) {
                aggregateCombo.SelectedIndex = index;
            }
            // or select the first item
            else {
                aggregateCombo.SelectedIndex = 0;
            }
        }

        private void RebuildFields()
        {
            Aggregate aggregate = SelectedAggregate;

            expressionCombo.Items.Clear();

            // always use members for session lists
            if ( checkSessions.Checked ) {
                // Session lists offer only visible DateTime members, whatever the aggregate.
                expressionPanel.Enabled = true;
                foreach( Member member in summaries.Members ) {
                    if ( !member.IsHidden && member.Type == typeof( DateTime ) ) {
                        expressionCombo.Items.Add( new AggregateField( member.DisplayName, String.Format( "[{0}]", member.Name ) ) );
                    }
                }
            }
            else {
                // Count needs no field, so the panel is disabled and the list stays empty.
                expressionPanel.Enabled = aggregate == Aggregate.Count ? false : true;
                
                switch( aggregate ) {
                    case Aggregate.Avg:
                    case Aggregate.Sum:
                    case Aggregate.Max:
                    case Aggregate.Min:
                        // Visible summable or TimeSpan members are offered for all four
                        // aggregates; each expression is the member name in brackets, e.g. Start
                        // becomes "[Start]".
                        foreach( Member member in summaries.Members ) {
                            if ( !member.IsHidden ) {
                                if ( member.IsSummable || member.Type == typeof(TimeSpan) ) {
                                    expressionCombo.Items.Add( new AggregateField( member.DisplayName, String.Format( "[{0}]", member.Name ) ) );
                                }
                                else if ( member.Type == typeof(DateTime) ) {
                                    // datetime values can only be compared, so only let them in
                                    // for min and max
                                    if ( aggregate == Aggregate.Min || aggregate == Aggregate.Max ) {
                                        expressionCombo.Items.Add( new AggregateField( member.DisplayName, String.Format( "[{0}]", member.Name ) ) );
                                    }
                                }
                            }
                        }
                        break;

                    case Aggregate.CountDistinct:
                        // Count distinct works over the summaries' key columns, using each
                        // column's own display name and expression.
                        foreach( Column col in summaries.CreateKeyColumns() ) {
                            if ( expressionCombo.Items.IndexOf( col ) == -1 ) {
                                expressionCombo.Items.Add( new AggregateField( col.Display, col.Expression ) );
                            }
                        }
                        break;
                }
            }

            // After Items.Clear the index is -1, so a non-empty list selects its first field and
            // leaves custom mode. An empty list leaves nothing selected, and Commit then falls
            // back to the custom text.
            if ( expressionCombo.SelectedIndex == -1 && expressionCombo.Items.Count > 0 ) {
                useCustomExpressionBox.Checked = false;
                expressionCombo.SelectedIndex = 0;
            }
        }

		/// <summary>
		/// Refreshes the default display name and copies the chosen expression into the custom box,
		/// so switching to Custom starts from the selected field.
		/// </summary>
		private void expressionCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			displayBox.OnSetDefault();
            // update the custom expression box
            if ( expressionCombo.SelectedIndex != -1 ) {
                customExpressionBox.Text = ((AggregateField)expressionCombo.SelectedItem).Expression;
            }
		}

		private void displayBox_NeedSetDefault(object sender, SyviNia.Controls.NeedSetDefaultEventArgs e)
		{
          // The format string depends on the session state; its arguments are the aggregate's text
          // and the field's display text with any leading or trailing brackets trimmed.
          e.DefaultText = Localizer.GetFormat(checkSessions.Checked ? 
              "QueryAggregateFrame.DefaultTextSessions" : "QueryAggregateFrame.DefaultText", 
              aggregateCombo.Text,
              expressionCombo.Text.Trim( '[', ']' ) );
		}

        private void checkCalcSessionsFor_CheckedChanged( object sender, EventArgs e )
        {
            UpdateState();
        }

        /// <summary>
        /// The first entry is the localized no-alias choice and is selected by default. Aliases
        /// follow when a summary is selected, found by schema, summary name and expression.
        /// UpdateState then runs because the alias box's enabled state depends on the item count.
        /// </summary>
        private void sessionForBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            // rebuild the aliases
            sessionForAliasBox.Items.Clear();
            sessionForAliasBox.SelectedIndex = sessionForAliasBox.Items.Add( 
                Localizer["QueryAggregateFrame.NoAlias"] );

            SummaryInfo info = (SummaryInfo)sessionForBox.SelectedItem;
            if ( info != null ) {
                foreach( Alias alias in Analyzer.Aliases.FindForSummary( 
                    Schema, info.Name, info.Expression ) ) {

                    sessionForAliasBox.Items.Add( alias.Name );
                }
            }

            UpdateState();
        }

        private void useCustomExpressionBox_CheckedChanged( object sender, EventArgs e )
        {
            UpdateState();
        }

		#endregion
	}
}

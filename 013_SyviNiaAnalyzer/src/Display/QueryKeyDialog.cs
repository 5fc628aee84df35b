/*
 * A dialog that defines one query key column, either from a standard summary (optionally wrapped
 * in an alias) or from a custom expression. The caller sets Schema and the column, through
 * SetColumn or Display and Expression, and the base dialog's Restore loads those fields into the
 * controls. Commit writes the controls back to the fields, and GetColumn builds a Column from
 * them. Restore chooses the mode by whether the stored expression, with any alias wrapper removed,
 * matches a listed summary. OnValidate parses and verifies the candidate expression against Schema
 * and appends a localized message for each problem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Controls;

namespace SyviNia.Analyzer.Display {

    public class QueryKeyDialog : OkCancelDialog {
        /// <summary>
        /// Feeds the custom frame, the summary list and the alias lookup, so it is set before
        /// Restore runs.
        /// </summary>
        private Type schema = null;
        Localizer localizer = Analyzer.GetLocalizer("QueryKeyDialog");
        string display = "";
        string expression = "";
        /// <summary>
        /// Filled in Restore. Its Keys become the summary combo items, which the code later casts
        /// to SummaryInfo.
        /// </summary>
        Summaries summaries = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton customExpressionRadio;
        private System.Windows.Forms.RadioButton standardSummaryRadio;
        private System.Windows.Forms.Panel customPanel;
        private System.Windows.Forms.Panel standardPanel;
        private System.Windows.Forms.Label labelName;
        private SyviNia.Controls.DefaultTextBox nameBox;
        private System.Windows.Forms.ComboBox aliasCombo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox summaryCombo;
        private System.Windows.Forms.Label label2;
        private FilterManualFrame customExpressionFrame;

        public QueryKeyDialog() {
            InitializeComponent();
            Analyzer.Localize(this);
        }

        public Type Schema {
            get { return schema; }
            set { schema = value; }
        }

        public string Display {
            get { return display; }
            set { display = value; }
        }

        public string Expression {
            get { return expression; }
            set { expression = value; }
        }

        /// <override />
        protected override void Restore() {
            base.Restore();

            customExpressionFrame.Schema = schema;

            nameBox.Text = display;

            summaries = Summaries.Get(schema, null, false, true);
            summaryCombo.Items.AddRange(summaries.Keys);

            string alias = null, aggregate = null;
            int index = -1;

            // An alias-wrapped expression is split so its inner aggregate can be matched against
            // the summaries and its alias selected again.
            if (FunctionParser.IsExpressionAlias(expression)) {
                FunctionParser.ExtractAlias(expression, out alias, out aggregate);
            } else {
                aggregate = expression;
            }

            for (int ii = 0; ii < summaryCombo.Items.Count; ii++) {
                if (((SummaryInfo)summaryCombo.Items[ii]).Expression == aggregate) {
                    index = ii;
                    break;
                }
            }

            // An empty expression is treated as a new key and starts on the first summary in
            // standard mode.
            if (expression == "") {
                index = 0;
            }

            if (index != -1) {
                // Changing the index fires summaryCombo_SelectedIndexChanged, which rebuilds
                // aliasCombo. That is why the alias is selected only afterwards. If the alias is
                // not listed, IndexOf returns -1 and clears the alias selection.
                summaryCombo.SelectedIndex = index;

                if (alias != null) {
                    aliasCombo.SelectedIndex = aliasCombo.Items.IndexOf(alias);
                }
            } else {
                // Checking the custom radio runs its handler, which fills the frame with the
                // standard expression. The stored expression must therefore be assigned after
                // that.
                summaryCombo.SelectedIndex = 0;
                customExpressionRadio.Checked = true;
                customExpressionFrame.Expression = expression;
            }

            // In standard mode no radio handler fires, so the panels' enabled state is set here.
            UpdateState();
        }

        private void UpdateState() {
            standardPanel.Enabled = standardSummaryRadio.Checked;
            customPanel.Enabled = customExpressionRadio.Checked;
        }

        /// <override />
        protected override void Commit() {
            display = nameBox.Text.Trim();

            if (standardSummaryRadio.Checked) {
                expression = GetSelectedStandardExpression();
            } else if (customExpressionRadio.Checked) {
                expression = customExpressionFrame.Expression;
            }

            base.Commit();
        }

        /// <summary>
        /// Reads the committed fields, not the controls, so it reflects the dialog only after
        /// Commit.
        /// </summary>
        public Column GetColumn() {
            return new Column("DATA") {
                Display = display,
                Expression = expression,
                Aggregate = SyviNia.Common.Queries.Aggregate.None,
                Session = false,
                SessionExpression = null,
                SessionAlias = null
            };
        }

        /// <summary>
        /// Copies only the name and expression. It takes effect when Restore next runs.
        /// </summary>
        public void SetColumn(Column column) {
            display = column.Display;
            expression = column.Expression;
        }

        /// <summary>
        /// Index 0 of aliasCombo is the no-alias placeholder. For example, a summary expression E
        /// with alias "A" selected gives Alias("A", E).
        /// </summary>
        private string GetSelectedStandardExpression() {
            string result = ((SummaryInfo)summaryCombo.SelectedItem).Expression;

            if (aliasCombo.SelectedIndex > 0) {
                result = String.Format("Alias(\"{0}\", {1})", aliasCombo.SelectedItem, result);
            }

            return result;
        }

        protected override void OnValidate(ValidateEventArgs e) {
            base.OnValidate(e);

            if (nameBox.Text == null || nameBox.Text == "") {
                e.Append(localizer["RequireName"]);
            }

            // Starts from the standard expression and replaces it in custom mode. Any parse or
            // verify exception produces the same single message.
            string candidate = GetSelectedStandardExpression();

            if (customExpressionRadio.Checked) {
                candidate = customExpressionFrame.Expression;
            }

            try {
                FunctionParser.Verify(FunctionParser.Parse(candidate), Schema);
            } catch {
                e.Append(localizer.GetString("FilterManualFrame.ExpressionParseFailed"));
            }
        }

        /// <summary>
        /// The alias list is rebuilt for each newly selected summary, and the placeholder is added
        /// and selected first.
        /// </summary>
        private void summaryCombo_SelectedIndexChanged(object sender, EventArgs e) {
            aliasCombo.Items.Clear();
            aliasCombo.SelectedIndex = aliasCombo.Items.Add(localizer["NoAlias"]);

            foreach (SyviNia.Common.Alias alias in Analyzer.Aliases.FindForSummary(schema, ((SummaryInfo)summaryCombo.SelectedItem).Name, ((SummaryInfo)summaryCombo.SelectedItem).Expression)) {
                aliasCombo.Items.Add(alias.Name);
            }

            // Asks the name box to refresh its default text, which nameBox_NeedSetDefault
            // supplies.
            nameBox.OnSetDefault();
        }

        /// <summary>
        /// For example, summary "Count" with alias "Host" gives "Count (Host)". The default is
        /// empty in custom mode or when no summary is selected.
        /// </summary>
        private void nameBox_NeedSetDefault(object sender, NeedSetDefaultEventArgs e) {
            if (standardSummaryRadio.Checked) {
                e.DefaultText = summaryCombo.SelectedItem != null ? (aliasCombo.SelectedIndex > 0 ? String.Format("{0} ({1})", summaryCombo.SelectedItem, aliasCombo.SelectedItem) : summaryCombo.SelectedItem.ToString()) : "";
            } else {
                e.DefaultText = "";
            }
        }

        private void standardSummaryRadio_CheckedChanged(object sender, EventArgs e) {
            UpdateState();
        }

        /// <summary>
        /// Runs on both check and uncheck. Switching to custom mode therefore starts the frame from
        /// the current standard expression.
        /// </summary>
        private void customExpressionRadio_CheckedChanged(object sender, EventArgs e) {
            customExpressionFrame.Expression = GetSelectedStandardExpression();

            UpdateState();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.standardSummaryRadio = new System.Windows.Forms.RadioButton();
            this.customExpressionRadio = new System.Windows.Forms.RadioButton();
            this.standardPanel = new System.Windows.Forms.Panel();
            this.aliasCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.summaryCombo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.customPanel = new System.Windows.Forms.Panel();
            this.labelName = new System.Windows.Forms.Label();
            this.nameBox = new SyviNia.Controls.DefaultTextBox();
            this.customExpressionFrame = new SyviNia.Analyzer.Display.FilterManualFrame();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.standardPanel.SuspendLayout();
            this.customPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 240);
            this.lowerPanel.Size = new System.Drawing.Size(370, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.labelName);
            this.clientPanel.Controls.Add(this.nameBox);
            this.clientPanel.Controls.Add(this.customPanel);
            this.clientPanel.Controls.Add(this.standardPanel);
            this.clientPanel.Controls.Add(this.customExpressionRadio);
            this.clientPanel.Controls.Add(this.standardSummaryRadio);
            this.clientPanel.Size = new System.Drawing.Size(370, 240);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(194, 0);
            // 
            // standardSummaryRadio
            // 
            this.standardSummaryRadio.AutoSize = true;
            this.standardSummaryRadio.Checked = true;
            this.standardSummaryRadio.Location = new System.Drawing.Point(16, 56);
            this.standardSummaryRadio.Name = "standardSummaryRadio";
            this.standardSummaryRadio.Size = new System.Drawing.Size(116, 17);
            this.standardSummaryRadio.TabIndex = 0;
            this.standardSummaryRadio.TabStop = true;
            this.standardSummaryRadio.Text = "Standard Summary";
            this.standardSummaryRadio.UseVisualStyleBackColor = true;
            this.standardSummaryRadio.CheckedChanged += new System.EventHandler(this.standardSummaryRadio_CheckedChanged);
            // 
            // customExpressionRadio
            // 
            this.customExpressionRadio.AutoSize = true;
            this.customExpressionRadio.Location = new System.Drawing.Point(16, 152);
            this.customExpressionRadio.Name = "customExpressionRadio";
            this.customExpressionRadio.Size = new System.Drawing.Size(116, 17);
            this.customExpressionRadio.TabIndex = 1;
            this.customExpressionRadio.Text = "Custom Expression";
            this.customExpressionRadio.UseVisualStyleBackColor = true;
            this.customExpressionRadio.CheckedChanged += new System.EventHandler(this.customExpressionRadio_CheckedChanged);
            // 
            // standardPanel
            // 
            this.standardPanel.Controls.Add(this.aliasCombo);
            this.standardPanel.Controls.Add(this.label1);
            this.standardPanel.Controls.Add(this.summaryCombo);
            this.standardPanel.Controls.Add(this.label2);
            this.standardPanel.Location = new System.Drawing.Point(40, 80);
            this.standardPanel.Name = "standardPanel";
            this.standardPanel.Size = new System.Drawing.Size(312, 56);
            this.standardPanel.TabIndex = 2;
            // 
            // aliasCombo
            // 
            this.aliasCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.aliasCombo.FormattingEnabled = true;
            this.aliasCombo.Location = new System.Drawing.Point(80, 32);
            this.aliasCombo.Name = "aliasCombo";
            this.aliasCombo.Size = new System.Drawing.Size(232, 21);
            this.aliasCombo.TabIndex = 55;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 21);
            this.label1.TabIndex = 52;
            this.label1.Text = "Summary";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // summaryCombo
            // 
            this.summaryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.summaryCombo.FormattingEnabled = true;
            this.summaryCombo.Location = new System.Drawing.Point(80, 0);
            this.summaryCombo.Name = "summaryCombo";
            this.summaryCombo.Size = new System.Drawing.Size(232, 21);
            this.summaryCombo.TabIndex = 54;
            this.summaryCombo.SelectedIndexChanged += new System.EventHandler(this.summaryCombo_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 21);
            this.label2.TabIndex = 53;
            this.label2.Text = "Alias";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // customPanel
            // 
            this.customPanel.Controls.Add(this.customExpressionFrame);
            this.customPanel.Location = new System.Drawing.Point(40, 176);
            this.customPanel.Name = "customPanel";
            this.customPanel.Size = new System.Drawing.Size(312, 56);
            this.customPanel.TabIndex = 3;
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(16, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(64, 21);
            this.labelName.TabIndex = 50;
            this.labelName.Text = "Name";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nameBox
            // 
            this.nameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.nameBox.Location = new System.Drawing.Point(88, 16);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(264, 21);
            this.nameBox.TabIndex = 51;
            this.nameBox.NeedSetDefault += new SyviNia.Controls.NeedSetDefaultEventHandler(this.nameBox_NeedSetDefault);
            // 
            // customExpressionFrame
            // 
            this.customExpressionFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customExpressionFrame.Expression = "";
            this.customExpressionFrame.Location = new System.Drawing.Point(0, 0);
            this.customExpressionFrame.Name = "customExpressionFrame";
            this.customExpressionFrame.Size = new System.Drawing.Size(312, 56);
            this.customExpressionFrame.TabIndex = 52;
            // 
            // QueryKeyDialog
            // 
            this.ClientSize = new System.Drawing.Size(370, 280);
            this.Name = "QueryKeyDialog";
            this.Text = "Key";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.standardPanel.ResumeLayout(false);
            this.customPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}

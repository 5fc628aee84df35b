/*
 * Shows one tab per schema type, each holding a FilterFrame bound to that schema's
 * FilterDefinition in a table keyed by Type. Callers set Schemas and FilterSettings and then call
 * BuildFilterTabs. CommitFilterFrames pushes the frames' edits through their Commit calls.
 * OnValidate checks each frame's expression and adds a per-schema message for each one that fails
 * or does not give a boolean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Library;
using SyviNia.Loader;

namespace SyviNia.Analyzer.Display
{
	public class FiltersFrame : Frame
	{
		private System.Type[] schemas;
		/// <summary>
		/// Frames of the current tabs, in Schemas order; rebuilt by BuildFilterTabs and walked by
		/// commit and validation.
		/// </summary>
		private List<FilterFrame> filterFrames = new List<FilterFrame>();
		/// <summary>
		/// Entries survive tab rebuilds, so a schema dropped from Schemas keeps its definition
		/// here.
		/// </summary>
		private Hashtable filterSettings = new Hashtable();
		private System.ComponentModel.IContainer components = null;
		private TabControl filterTabs;
		private TabPage tabPage1;
		private TabPage tabPage2;

		public FiltersFrame()
		{
			InitializeComponent();
		}

		public System.Type[] Schemas
		{
			get
			{
				return schemas;
			}

			set
			{
				schemas = value;
			}
		}

		/// <summary>
		/// Frames already built keep the definitions from the old table until BuildFilterTabs runs
		/// again.
		/// </summary>
		public Hashtable FilterSettings
		{
			get
			{
				return filterSettings;
			}

			set
			{
				filterSettings = value;
			}
		}

		public void BuildFilterTabs()
		{
			// The old frames are committed before they are cleared, so edits made before a rebuild
			// are not lost.
			CommitFilterFrames();

			this.filterTabs.TabPages.Clear();
			this.filterFrames.Clear();

			// With null Schemas the frame is left with no tabs; the designer's placeholder pages
			// were already removed by the Clear above.
			if ( this.Schemas == null )
				return;

			foreach ( Type schema in this.Schemas )
			{
				TabPage page = new TabPage( Info.GetSchemaName( schema ) );

				this.filterTabs.TabPages.Add( page );
				
				page.AutoScroll = true;
				page.DockPadding.All = 10;
				page.UseVisualStyleBackColor = true;

				// A missing schema gets an empty FilterDefinition, stored in the table so the
				// frame and the table share one object.
				if ( !this.filterSettings.ContainsKey( schema ) )
					this.filterSettings[ schema ] = new FilterDefinition();

				FilterFrame filterFrame = new FilterFrame( schema, (FilterDefinition)this.filterSettings[schema] );

				Analyzer.Localize( filterFrame );

				filterFrame.BackColor = System.Drawing.Color.Transparent;
				filterFrame.Parent = page;
				filterFrame.Dock = DockStyle.Fill;
				filterFrame.Show();

				EyeCandy.UpdateUI( page );

				this.filterFrames.Add( filterFrame );
			}
		}

		public void CommitFilterFrames()
		{
			foreach ( FilterFrame frame in this.filterFrames )
				frame.Commit();
		}

		#region Frame Members

		public override void OnValidate( SyviNia.Common.Display.ValidateEventArgs e )
		{
			base.OnValidate( e );

			// Each frame is checked on its own, so one broken filter adds a message without
			// stopping the checks of the others.
			foreach ( FilterFrame frame in this.filterFrames )
			{
				try
				{
					Type expressionType = frame.ValidateExpression();

					// A null result type gives no warning; any other non-bool type is reported as
					// needing a boolean expression.
					if ( expressionType != null && expressionType != typeof( bool ) )
						e.Append( Info.GetSchemaName( frame.Schema ) + ": " + Strings.Localizer[ "Filters.WarnBooleanFunctionExpected" ] );
				}
				catch( SyviNia.Common.ParseException )
				{
					e.Append( Info.GetSchemaName( frame.Schema ) + ": " + Strings.Localizer["Filters.WarnFilterNotParsed"] );
				}
				catch ( SyviNia.Common.SemanticException ex )
				{
					e.Append( Info.GetSchemaName( frame.Schema ) + ": " + Strings.Localizer.GetFormat( "Filters.WarnInvalidFilter", ex.Message ) );
				}
				catch ( Exception ex )
				{
					// Any other exception is reported with its raw message and fixed English text
					// rather than a localized string.
					e.Append( Info.GetSchemaName( frame.Schema ) + " - Filter error: " + ex.Message );
				}
			}
		}

		#endregion

		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.filterTabs = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.filterTabs.SuspendLayout();
			this.SuspendLayout();
			// filterTabs
			this.filterTabs.Controls.Add( this.tabPage1 );
			this.filterTabs.Controls.Add( this.tabPage2 );
			this.filterTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterTabs.Location = new System.Drawing.Point( 0, 0 );
			this.filterTabs.Name = "filterTabs";
			this.filterTabs.SelectedIndex = 0;
			this.filterTabs.Size = new System.Drawing.Size( 411, 283 );
			this.filterTabs.TabIndex = 2;
			// tabPage1
			this.tabPage1.Location = new System.Drawing.Point( 4, 22 );
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPage1.Size = new System.Drawing.Size( 403, 257 );
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// tabPage2
			this.tabPage2.Location = new System.Drawing.Point( 4, 22 );
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPage2.Size = new System.Drawing.Size( 403, 257 );
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// FiltersFrame
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.Controls.Add( this.filterTabs );
			this.Name = "FiltersFrame";
			this.filterTabs.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion
	}
}

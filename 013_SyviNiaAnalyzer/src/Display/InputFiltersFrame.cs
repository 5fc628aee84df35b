using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Loader.Inputs;
using SyviNia.Controls;

namespace SyviNia.Analyzer.Display
{
	public class InputFiltersFrame : FiltersFrame
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public InputFiltersFrame()
            : base()
		{
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
		}

        public void Restore(Input input)
        {
            // Only types already saved on the source are copied; FilterSettings entries for other
            // types keep their current values.
            foreach (Type filterType in input.FilterExpressions.Keys)
            {
                FilterSettings[filterType] = input.FilterExpressions[filterType];
            }
        }

        /// <summary>
        /// Writes only the types listed in Schemas back to the source.
        /// </summary>
        public void Commit(Input input)
        {
            // Flush edits from the filter frames into FilterSettings first, or the loop below
            // would copy stale values.
            CommitFilterFrames();

            foreach (Type filterType in this.Schemas)
            {
                // A null setting removes whatever entry the source already holds for that type.
                if (FilterSettings[filterType] != null)
                {
                    input.FilterExpressions[filterType] = FilterSettings[filterType];
                }
                else
                {
                    input.FilterExpressions.Remove(filterType);
                }
            }
            //remove any that were cleared out
            foreach (Type filterType in input.FilterExpressions.Keys)
            {
                if (input.FilterExpressions[filterType] == null)
                {
                    input.FilterExpressions.Remove(filterType);
                }
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds components, so guard before
            // disposing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // InputFiltersFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "InputFiltersFrame";
            this.ResumeLayout(false);

        }

        #endregion
	}
}

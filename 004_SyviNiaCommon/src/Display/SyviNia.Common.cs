/*
 * Defines Windows Forms wizard pages and the enums, delegates and interfaces shared across the
 * library. WizardPage is a panel that fills its host and holds links to a previous and a next page
 * plus a help topic. WizardOuterPage builds on it with a fixed layout: an image docked on the left
 * and title, description and instruction labels beside it, each exposed through a property. The
 * remaining types are plain contracts and value sets for filters, permissions, tasks, merge
 * dialogs, LDAP sources and queries.
 */
namespace SyviNia.Common.Display {
    using System;
    using System.Resources;
    using System.ComponentModel;
    using System.Drawing;
    
    
    public class WizardOuterPage : SyviNia.Common.Display.WizardPage {
        
        private System.ComponentModel.IContainer components = null;
        
        private System.Windows.Forms.PictureBox pageImage;
        
        private System.Windows.Forms.Label titleLabel;
        
        private System.Windows.Forms.Label descriptionLabel;
        
        private System.Windows.Forms.Label instructionLabel;
        
        /// <summary>
        /// The base WizardPage constructor runs first, so the page is already docked to fill its
        /// host before these child controls are built.
        /// </summary>
        public WizardOuterPage() {
            this.InitializeComponent();
        }
        
        public string Title {
            get {
                return this.titleLabel.Text;
            }
            set {
                this.titleLabel.Text = value;
            }
        }
        
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override string Text {
            get {
                return this.descriptionLabel.Text;
            }
            set {
                this.descriptionLabel.Text = value;
            }
        }
        
        public string Instruction {
            get {
                return this.instructionLabel.Text;
            }
            set {
                this.instructionLabel.Text = value;
            }
        }
        
        public System.Drawing.Image Image {
            get {
                return this.pageImage.Image;
            }
            set {
                this.pageImage.Image = value;
            }
        }
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Batches layout between SuspendLayout and ResumeLayout. Geometry on the 512 by 320 base
        /// page: the image takes 158 pixels on the left, labels start at x 168 and are 336 wide,
        /// ending at 504 for an 8 pixel right margin. Title fills y 8 to 48, description 56 to 288,
        /// instruction 296 to 312. The description is anchored on all four sides, so it absorbs any
        /// resize, while the instruction is anchored to the bottom and stays under it.
        /// </summary>
        private void InitializeComponent() {
            this.pageImage = new System.Windows.Forms.PictureBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.instructionLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pageImage)).BeginInit();
            this.SuspendLayout();
            // 
            // pageImage
            // 
            this.pageImage.Dock = System.Windows.Forms.DockStyle.Left;
            this.pageImage.Location = new System.Drawing.Point(0, 0);
            this.pageImage.Name = "pageImage";
            this.pageImage.Size = new System.Drawing.Size(158, 320);
            this.pageImage.TabIndex = 0;
            this.pageImage.TabStop = false;
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.titleLabel.Font = new System.Drawing.Font("Verdana", 11f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(168, 8);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(336, 40);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "Wizard Outer Page Title";
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionLabel.Location = new System.Drawing.Point(168, 56);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(336, 232);
            this.descriptionLabel.TabIndex = 2;
            this.descriptionLabel.Text = "Wizard Outer Page Text";
            // 
            // instructionLabel
            // 
            this.instructionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.instructionLabel.BackColor = System.Drawing.SystemColors.Window;
            this.instructionLabel.Location = new System.Drawing.Point(168, 296);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new System.Drawing.Size(336, 16);
            this.instructionLabel.TabIndex = 3;
            this.instructionLabel.Text = "Wizard Outer Page Instruction";
            // 
            // WizardOuterPage
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.instructionLabel);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.pageImage);
            this.Name = "WizardOuterPage";
            ((System.ComponentModel.ISupportInitialize)(this.pageImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

namespace SyviNia.Common.Display {
    using System;
    using System.Resources;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Base page of the wizard chain; each page stores its neighbours, and setting PageNext on one
    /// page does not set PagePrevious on the other, so callers link both directions.
    /// </summary>
    public class WizardPage : System.Windows.Forms.Panel {
        
        private System.ComponentModel.IContainer components = null;
        
        private SyviNia.Common.Display.WizardPage pagePrevious;
        
        private SyviNia.Common.Display.WizardPage pageNext;
        
        private string helpTopic;
        
        public WizardPage() {
            this.InitializeComponent();
            // Set after InitializeComponent, so at run time the page fills its parent and the 512
            // by 320 design size is only the starting size.
            this.Dock = DockStyle.Fill;
        }
        
        [System.ComponentModel.DefaultValue(null)]
        public SyviNia.Common.Display.WizardPage PagePrevious {
            get {
                return this.pagePrevious;
            }
            set {
                this.pagePrevious = value;
            }
        }
        
        [System.ComponentModel.DefaultValue(null)]
        public SyviNia.Common.Display.WizardPage PageNext {
            get {
                return this.pageNext;
            }
            set {
                this.pageNext = value;
            }
        }
        
        [System.ComponentModel.Category("Behaviour")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        public string HelpTopic {
            get {
                return this.helpTopic;
            }
            set {
                this.helpTopic = value;
            }
        }
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.Name = "WizardPage";
            this.Size = new System.Drawing.Size(512, 320);
            this.ResumeLayout(false);
    }
}
}

namespace TUVienna.CS_CUP.Runtime
{
  public interface Scanner
  {
    Symbol next_token();
  }
}

namespace SyviNia.Common
{
  using System;
  using System.Reflection;

  /// <summary>
  /// The date is passed by ref so a handler can supply or replace it and the caller reads the new
  /// value.
  /// </summary>
  public delegate void DateRangeNeedDateDelegate(object o, ref DateTime date);

  internal delegate void FoundEntry(string value, Profile data);

  [Serializable]
  public enum FilterMode
  {
    /// <summary>
    /// Being the zero value, this is what an unassigned FilterMode field holds; the same holds for
    /// Inherit, Unknown and None in the enums below.
    /// </summary>
    Criteria,
    Expression,
  }

  [Obfuscation]
  public enum JoinOperator
  {
    And,
    Or,
  }

  public interface IFunctionBinder
  {
    MemberInfo GetMember(Type type, string name);

    /// <summary>
    /// Taking parameter types lets the binder choose among overloads that share a name.
    /// </summary>
    MethodInfo GetFunction(string name, Type[] paramTypes);
  }

  public interface IProfileResolver
  {
    string Resolve(string value);
  }

  public enum PermissionMode
  {
    Inherit,
    Allow,
    Deny,
  }

  public enum SynopsisMessageType
  {
    Information,
    Warning,
    Error,
  }

  public enum TaskResult
  {
    Unknown,
    Success,
    Failed,
    Interrupted,
  }

  public enum TimeUnit
  {
    Year,
    Month,
    Day,
    Hour,
    Minute,
  }

  public enum BadgeReleaseType
  {
    Internal,
    CTP,
    Alpha,
    Beta,
    RC,
    Final,
    Registered,
  }

  /// <summary>
  /// Members take values from 0 upward in declaration order, so inserting or reordering them
  /// changes the numbers of every later member.
  /// </summary>
  public enum CupSymbol
  {
    Or,
    Xor,
    And,
    Not,
    Eq,
    NE,
    LT,
    LE,
    GT,
    GE,
    In,
    Like,
    Comma,
    DotDot,
    Plus,
    Minus,
    Mult,
    Divide,
    Mod,
    UMinus,
    LParen,
    RParen,
    Range,
    Function,
    TRUE,
    FALSE,
    Dot,
    Colon,
  }
}

namespace SyviNia.Common.Display
{
  using System;

  public enum MergeDialogResult
  {
    Merge,
    Overwrite,
    Cancel,
  }

  public enum MergeMatchAction
  {
    KeepExistingDiscardNew,
    KeepExistingAddNew,
    ReplaceExistingWithNew,
  }

  [Serializable]
  public delegate void WizalogPageManagerDisplayPageChangedEventHandler(object sender, WizalogPageManagerDisplayPageChangedEventArgs e);

  [Serializable]
  public delegate void WizalogPageManagerDisplayPageChangingEventHandler(object sender, WizalogPageManagerDisplayPageChangingEventArgs e);

  public delegate void WizalogPageManagerValidatePageEventHandler(object sender, WizalogPageManagerValidatePageEventArgs e);

  public enum WizalogPageStatus
  {
    None,
    Valid,
    Invalid,
  }
}

namespace SyviNia.Common.Ldap
{
  public enum DirectorySourceType
  {
    Ldap,
    Ldif,
  }

  public enum DirectorySearchScope
  {
    Base,
    One,
    Tree,
  }

  public enum LdapClientType
  {
    Auto,
    Microsoft,
    Novell,
  }
}

namespace SyviNia.Common.Ldap.Display
{
  public delegate void LdapControlNeedAdapterEventHandler(object sender, LdapControlNeedAdapterEventArgs e);
}

namespace SyviNia.Common.Queries
{
  using System;

  public interface IPositionProvider
  {
    /// <summary>
    /// Both values are long, so positions and sizes beyond the int range are representable.
    /// </summary>
    long Position
    {
      get;
    }

    long Size
    {
      get;
    }
  }

  /// <summary>
  /// Holds only ordering comparisons; equality is not among them.
  /// </summary>
  public enum ValueOp
  {
    Less,
    Greater,
    LessEqual,
    GreaterEqual,
  }

  [Serializable]
  public enum Aggregate
  {
    None,
    Count,
    CountDistinct,
    Sum,
    Max,
    Min,
    Avg,
  }

  public enum QueryOrderDirection
  {
    Ascending,
    Descending,
  }
}

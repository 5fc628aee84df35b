/*
 * Draws a list as button-like rows, each with an icon, a name, an optional details image at the
 * right and details text laid out according to DetailMode. The view stores no row content: every
 * paint, name lookup and mouse move creates a fresh ButtonViewItem and raises NeedData so a
 * handler fills it for that row index. A selected row gets a bold name, a colored strip along its
 * right edge and an outline. Moving the mouse over a narrow band at the right of a row whose item
 * has a details-image tooltip shows a hand cursor and that tooltip, and DetailsImageClicked tests
 * a click against the same band.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using View = SyviNia.Controls.View;

namespace SyviNia.Analyzer.Display {
  /// <summary>
  /// Handlers fill e.Item with the content for row e.ItemIndex; the view reads that object right
  /// after the event returns.
  /// </summary>
  public delegate void ButtonViewNeedDataEventHandler(object sender, ButtonViewNeedDataEventArgs e);

  /// <summary>
  /// Below wraps Details under the name; Beside puts Details on the name line, right-aligned, and
  /// only when the row has no details image; BelowMultiple draws Details and MoreDetails as two
  /// unwrapped lines.
  /// </summary>
  public enum ButtonViewDetailMode { Below, Beside, BelowMultiple };

  public class ButtonView : View {
    private ButtonViewDetailMode detailMode = ButtonViewDetailMode.Below;
    public event ButtonViewNeedDataEventHandler NeedData;
    private IContainer components;
    private ToolTip DetailsImageToolTip;

    /// <summary>
    /// The base header, footer and focus/selection highlighting are turned off because RenderCell
    /// paints its own selection look, and rows are 26 pixels high.
    /// </summary>
    public ButtonView() {
      InitializeComponent();

      ShowHeader = false;
      ShowFooter = false;
      ShowFocusedItem = false;
      ShowSelectedItem = false;

      ItemHeight = 26;
      ItemHeightMin = 26;
    }

    protected override void RenderCell(Graphics graphics, Brush textBrush, Rectangle cellRect, bool hotCell, bool hotLink, int itemIndex, ViewColumn column, string content, int image, int stateImage, int extraStateImage, int overlayImage, int indent, StringFormat textFormat) {
      // The outer rectangle leaves a 4-pixel gap under each row, the inner one is inset one pixel
      // at top and left, and the selection strip is the inner rectangle's last 6 pixels; a 200x26
      // cell at (0,0) gives outer 200x22, inner (1,1) 199x21 and a strip from x 194 to 200.
      Rectangle itemRectOuter = new Rectangle(cellRect.Left, cellRect.Top, cellRect.Width, cellRect.Height - 4);
      Rectangle itemRectInner = new Rectangle(itemRectOuter.Left + 1, itemRectOuter.Top + 1, itemRectOuter.Width - 1, itemRectOuter.Height - 1);
      Rectangle rectSelectRect = new Rectangle(itemRectInner.Right - 6, itemRectInner.Top, 6, itemRectInner.Height);
      bool isSelected = Selected.IsSelected(itemIndex);
      // Without a NeedData handler the item keeps its constructor values: null texts, Image 0 and
      // DetailsImage -1.
      ButtonViewItem item = new ButtonViewItem();
      OnButtonViewNeedData(itemIndex, item);

      // Image
      if ((Images != null) && (item.Image != -1)) {
        Images.Draw(graphics, itemRectInner.Left + 4, itemRectInner.Top + 2, item.Image);
      }

      Font titleFont = isSelected ? new Font(Font, FontStyle.Bold) : Font;
      Font detailsFont = Font;
      // The measured title width is used only by Beside mode to check that the details fit after
      // the name.
      SizeF titleSize = graphics.MeasureString(item.Name, titleFont);

      // Name
      graphics.DrawString(item.Name, titleFont, SystemBrushes.ControlText, itemRectInner.Left + 24, itemRectInner.Top + 4);

      // Details image
      if ((Images != null) && (item.DetailsImage != -1)) {
        // When the row is selected the details image moves left so it sits beside the selection
        // strip instead of under it; it is drawn 22 pixels left of that edge.
        int x = isSelected ? (rectSelectRect.Left - 2) : itemRectInner.Right - 2;
        Point p = new Point(x - 22, itemRectInner.Top + 2);
        Images.Draw(graphics, p, item.DetailsImage);
      }

      if (detailMode == ButtonViewDetailMode.Below) {
        // Details (below)
        Rectangle rectDetails = new Rectangle(itemRectInner.Left + 24, itemRectInner.Top + 20, itemRectInner.Width - (24 + (isSelected ? rectSelectRect.Width : 0)), itemRectInner.Height - 24);
        StringFormat formatDetails = new StringFormat(StringFormatFlags.LineLimit);
        formatDetails.Trimming = StringTrimming.EllipsisCharacter;

        graphics.DrawString(item.Details, detailsFont, new SolidBrush(EyeCandy.Colors.Edge), rectDetails, formatDetails);
      } else if ((detailMode == ButtonViewDetailMode.Beside) && (item.DetailsImage == -1)) {
        // Details (besides)
        SizeF sizeDetails = graphics.MeasureString(item.Details, detailsFont);
        int x = isSelected ? (rectSelectRect.Left - 2) : itemRectInner.Right - 2;
        int xLeft = x - (int)sizeDetails.Width;

        // Details are drawn only if they start at or after the end of the title; with inner left 1
        // and a title 80 wide the title ends at 105, and with x 198 and details 60 wide xLeft is
        // 138, so they are drawn.
        if (itemRectInner.Left + 24 + (int)titleSize.Width <= xLeft) {
          graphics.DrawString(item.Details, detailsFont, new SolidBrush(EyeCandy.Colors.Edge), x - (int)sizeDetails.Width, itemRectInner.Top + 5);
        }
      } else if (detailMode == ButtonViewDetailMode.BelowMultiple) {
        // Details (multiple lines)
        Rectangle rectDetails = new Rectangle(itemRectInner.Left + 24, itemRectInner.Top + 20, itemRectInner.Width - (24 + (isSelected ? rectSelectRect.Width : 0)), itemRectInner.Height - 24);
        // The MoreDetails line sits 12 pixels below the Details line, and NoWrap keeps each one to
        // a single line.
        Rectangle rectMoreDetails = new Rectangle(itemRectInner.Left + 24, itemRectInner.Top + 32, itemRectInner.Width - (24 + (isSelected ? rectSelectRect.Width : 0)), itemRectInner.Height - 2);
        StringFormat formatDetails = new StringFormat(StringFormatFlags.NoWrap);
        formatDetails.Trimming = StringTrimming.EllipsisCharacter;

        graphics.DrawString(item.Details, detailsFont, new SolidBrush(EyeCandy.Colors.Edge), rectDetails, formatDetails);
        graphics.DrawString(item.MoreDetails, detailsFont, new SolidBrush(EyeCandy.Colors.Edge), rectMoreDetails, formatDetails);
      }

      // The strip and outline are drawn last, so they lie over the row content.
      if (isSelected) {
        graphics.FillRectangle(new SolidBrush(EyeCandy.UserColor), rectSelectRect);
        graphics.DrawRectangle(new Pen(EyeCandy.Colors.Edge), itemRectOuter);
      }
    }

    /// <summary>
    /// The name comes from NeedData, the same way it does when painting.
    /// </summary>
    protected override string GetItemName(int index) {
      ButtonViewItem item = new ButtonViewItem();
      OnButtonViewNeedData(index, item);

      return item.Name;
    }

    protected ButtonViewItem GetButtonViewItem(int index) {
      ButtonViewItem item = new ButtonViewItem();
      OnButtonViewNeedData(index, item);

      return item;
    }

    [DefaultValue(ButtonViewDetailMode.Below)]
    public ButtonViewDetailMode DetailMode {
      get { return detailMode; }
      set { detailMode = value; Invalidate(); }
    }

    /// <summary>
    /// Subclasses can override this to supply item data without the event; with no subscriber the
    /// item is left as constructed.
    /// </summary>
    protected virtual void OnButtonViewNeedData(int itemIndex, ButtonViewItem item) {
      if (NeedData != null) {
        NeedData(this, new ButtonViewNeedDataEventArgs(itemIndex, item));
      }
    }

    protected override void OnMouseMove(MouseEventArgs e) {
      base.OnMouseMove(e);

      // Cursor and tooltip handling runs only while the recorded mouse-down hit type is Nothing.
      if (MouseDownHitInfo.Type == ViewHitTestType.Nothing) {
        int ci = ColumnByX(e.X);
        int ri = RowByY(e.Y);

        if (Columns.Valid(ci)) {
          if (Valid(ri)) {
            ButtonViewItem item = GetButtonViewItem(ri);

            if (!string.IsNullOrEmpty(item.DetailsImageToolTip)) {
              ViewHitTestInfo hitTestInfo = HitTest(e.X, e.Y);
              // The hover band is the last 26 pixels before the column width, moved 4 pixels left
              // for a hot cell; width 200 gives 174 to 199, or 170 to 195 when hot.
              int left = Columns[ci].Width - 26;
              int right = Columns[ci].Width;

              if (IsHotCell(ci, ri)) {
                left -= 4;
                right -= 4;
              }

              if ((e.X >= left) && (e.X < right)) {
                if (Cursor.Current != Cursors.Hand) { Cursor.Current = Cursors.Hand; }

                Size cellSize = GetCellSize(ci, ri, true);
                
                // When the cell content is larger than the column or the shown row height, the
                // tooltip is cut to 1000 characters and set only when it changes; otherwise the
                // full text is set on each move.
                if ((cellSize.Width > Columns[ci].Width) || (cellSize.Height > ItemHeightDisplayed)) {
                  string toolTip = (item.DetailsImageToolTip.Length > 1000) ? item.DetailsImageToolTip.Substring(0, 1000) : item.DetailsImageToolTip;
                  if (DetailsImageToolTip.GetToolTip(this) != toolTip) { DetailsImageToolTip.SetToolTip(this, toolTip); }
                } else {
                  DetailsImageToolTip.SetToolTip(this, item.DetailsImageToolTip);
                }
              } else {
                // Every path outside the band resets the cursor and clears the tooltip.
                Cursor.Current = Cursors.Default;
                DetailsImageToolTip.SetToolTip(this, null);
              }
            } else {
              Cursor.Current = Cursors.Default;
              DetailsImageToolTip.SetToolTip(this, null);
            }
          } else {
            Cursor.Current = Cursors.Default;
            DetailsImageToolTip.SetToolTip(this, null);
          }
        } else {
          Cursor.Current = Cursors.Default;
          DetailsImageToolTip.SetToolTip(this, null);
        }
      }
    }

    /// <summary>
    /// Returns true only when the mouse-down hit was a cell, the row's item has a details-image
    /// tooltip and e.X lies in the same band that OnMouseMove uses.
    /// </summary>
    public bool DetailsImageClicked(MouseEventArgs e) {
      if (MouseDownHitInfo.Type == ViewHitTestType.Cell) {
        int ci = ColumnByX(e.X);
        int ri = RowByY(e.Y);

        if (Columns.Valid(ci) && Valid(ri) && !string.IsNullOrEmpty(GetButtonViewItem(ri).DetailsImageToolTip)) {
          ViewHitTestInfo hitTestInfo = HitTest(e.X, e.Y);
          int left = Columns[ci].Width - 26;
          int right = Columns[ci].Width;

          if (IsHotCell(ci, ri)) {
            left -= 4;
            right -= 4;
          }

          if ((e.X >= left) && (e.X < right)) {
            return true;
          }
        }
      }

      return false;
    }

    #region Component Designer generated code
    /// <summary>
    /// Disposing the components container also releases the tooltip created with it.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.DetailsImageToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // DetailsImageToolTip
      // 
      this.DetailsImageToolTip.UseFading = false;
      // 
      // ButtonView
      // 
      this.Name = "ButtonView";
      this.ShowBorder = false;
      this.ShowFooter = false;
      this.ShowHeader = false;
      this.ResumeLayout(false);

    }
    #endregion
  }

  /// <summary>
  /// Plain data holder filled by NeedData handlers; DetailsImage -1 means no details image, and the
  /// tooltip starts empty so the hover band stays inactive until a handler sets it.
  /// </summary>
  public class ButtonViewItem {
    private string name;
    private string details;
    private string moreDetails;
    private int detailsImage;
    private int image;
    private string detailsImageToolTip = "";

    public ButtonViewItem() {
      DetailsImage = -1;
    }

    public string Name {
      get { return name; }
      set { name = value; }
    }

    public string Details {
      get { return details; }
      set { details = value; }
    }

    public string MoreDetails {
      get { return moreDetails; }
      set { moreDetails = value; }
    }

    public int DetailsImage {
      get { return detailsImage; }
      set { detailsImage = value; }
    }

    public string DetailsImageToolTip {
      get { return detailsImageToolTip; }
      set { detailsImageToolTip = value; }
    }

    public int Image {
      get { return image; }
      set { image = value; }
    }
  }

  /// <summary>
  /// Pairs the row index with the item object that the handler must fill in place.
  /// </summary>
  public class ButtonViewNeedDataEventArgs {
    private int itemIndex;
    private ButtonViewItem item;

    public ButtonViewNeedDataEventArgs(int itemIndex, ButtonViewItem item) {
      this.itemIndex = itemIndex;
      this.item = item;
    }

    public int ItemIndex {
      get { return itemIndex; }
    }

    public ButtonViewItem Item {
      get { return item; }
    }
  }
}

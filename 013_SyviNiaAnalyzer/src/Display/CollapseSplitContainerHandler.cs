/*
 * Collapses one panel of a SplitContainer to the height of its HeaderBar by moving and fixing the
 * splitter, with an arrow button added to the bar. The panel argument chooses Panel1 when it is 1
 * and Panel2 otherwise. The collapsed state is saved under name + "Collapsed", and a height saved
 * under the container name + "Height" replaces the default height when present. Expanding after a
 * collapse restores the Panel2 height recorded just before collapsing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display {
  public class CollapseSplitContainerHandler {
    private string name;
    private HeaderBar bar;
    private SplitContainer container;
    private int panel;
    private HeaderBarColoredButton button;
    private int defaultHeight;
    private bool defaultState;
    private int previousHeight;

    public CollapseSplitContainerHandler(string name, HeaderBar bar, SplitContainer container, int panel, int defaultHeight, bool defaultState) {
      this.name = name;
      this.bar = bar;
      this.container = container;
      this.panel = panel;
      this.defaultState = defaultState;

      if (Analyzer.Options.Contains(container.Name + "Height")) {
        this.defaultHeight = Analyzer.Options.GetInt32(container.Name + "Height");
      } else {
        this.defaultHeight = defaultHeight;
      }

      // The minimum size is set to the bar height so the splitter can shrink the panel down to
      // just its bar.
      if (panel == 1) {
        this.container.Panel1MinSize = bar.Height;
      } else if (panel == 2) {
        this.container.Panel2MinSize = bar.Height;
      }

      PrepareCollapse();
    }

    private void container_SplitterMoved(object sender, SplitterEventArgs e) {
      Analyzer.Options.SetInt32(container.Name + "Height", container.Panel2.Height);
    }

    private void PrepareCollapse() {
      bool state = Analyzer.Options.Contains(name + "Collapsed") ? Analyzer.Options.GetBoolean(name + "Collapsed") : defaultState;
      button = new HeaderBarColoredButton(bar, "", Icons.Toolbar.GetImage(state ? "PadArrowUp" : "PadArrowDown"), new EventHandler(CollapseClick));
      bar.Elements.Add(button);

      Set(state);
    }

    private SplitterPanel Panel {
      get { return (panel == 1) ? container.Panel1 : container.Panel2; }
    }

    private void CollapseClick(object sender, System.EventArgs e) {
      Set(!(Panel.Height == bar.Height));
    }

    public bool Collapsed {
      get { return Panel.Height == bar.Height; }
    }

    private void Set(bool state) {
      if (state) {
        button.Image = Icons.Toolbar.GetImage("PadArrowUp");
        // Panel2's height is saved before collapsing, so expanding can restore what the user had;
        // a panel already no taller than the bar (collapsed on start) keeps the default height.
        previousHeight = (container.Panel2.Height <= bar.Height) ? defaultHeight : container.Panel2.Height;
        // For panel 1 the distance is the bar height; otherwise it leaves Panel2 exactly as tall
        // as the bar, e.g. client 400, splitter 4 and bar 24 give 372.
        container.SplitterDistance = (panel == 1) ? bar.Height : (container.ClientRectangle.Height - (container.SplitterWidth + bar.Height));
        container.IsSplitterFixed = true;
        Analyzer.Options.SetBoolean(name + "Collapsed", true);
      } else {
        button.Image = Icons.Toolbar.GetImage("PadArrowDown");
        // Only a collapsed, fixed splitter takes previousHeight as the new defaultHeight, which
        // later expands then reuse.
        if (container.IsSplitterFixed) { defaultHeight = previousHeight; }
        container.IsSplitterFixed = false;
        // The distance gives the other panel the remaining space, e.g. client 400, splitter 4 and
        // height 150 give 246; a negative result is clamped to 0.
        int distance = container.ClientRectangle.Height - (container.SplitterWidth + defaultHeight);
        container.SplitterDistance = (panel == 1) ? defaultHeight : ((distance < 0) ? 0 : distance);
        Analyzer.Options.SetBoolean(name + "Collapsed", false);
      }
    }
  }
}

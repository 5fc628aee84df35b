/*
 * Adds an arrow button to a HeaderBar and toggles a Panel between the bar's own height, so that
 * only the bar shows, and a fixed default height, hiding the splitter while collapsed. The state
 * is saved in Analyzer.Options under name + "Collapsed" and read back at construction, with
 * defaultState as the fallback. Collapsed is not stored but worked out from the panel height
 * matching the bar height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display {
  public class CollapsePanelHandler {
    private string name;
    private HeaderBar bar;
    private Panel panel;
    private Splitter splitter;
    private HeaderBarColoredButton button;
    private int defaultHeight;
    private bool defaultState;

    public CollapsePanelHandler(string name, HeaderBar bar, Panel panel, Splitter splitter, int defaultHeight, bool defaultState) {
      this.name = name;
      this.bar = bar;
      this.panel = panel;
      this.splitter = splitter;
      this.defaultHeight = defaultHeight;
      this.defaultState = defaultState;

      PrepareCollapse();
    }

    private void PrepareCollapse() {
      bool state = Analyzer.Options.Contains(name + "Collapsed") ? Analyzer.Options.GetBoolean(name + "Collapsed") : defaultState;
      button = new HeaderBarColoredButton(bar, "", Icons.Toolbar.GetImage(state ? "PadArrowUp" : "PadArrowDown"), new EventHandler(CollapseClick));
      bar.Elements.Add(button);

      Set(state);
    }

    private void CollapseClick(object sender, System.EventArgs e) {
      // The toggle reads the current height, so a panel whose height equals the bar's counts as
      // collapsed.
      Set(!(panel.Height == bar.Height));
    }

    public bool Collapsed {
      get { return panel.Height == bar.Height; }
    }

    private void Set(bool state) {
      if (state) {
        button.Image = Icons.Toolbar.GetImage("PadArrowUp");
        panel.Height = bar.Height;
        splitter.Visible = false;
        Analyzer.Options.SetBoolean(name + "Collapsed", true);
      } else {
        button.Image = Icons.Toolbar.GetImage("PadArrowDown");
        // Expanding always returns to defaultHeight, not to any height the panel had before.
        panel.Height = defaultHeight;
        splitter.Visible = true;
        Analyzer.Options.SetBoolean(name + "Collapsed", false);
      }
    }
  }
}

// Stand-in for a DockPanelSuite theme package (none is served for DockPanelSuite 3.1.1): a plain
// theme that keeps the library's default factories and replaces the pane strip, the pane caption
// and the auto-hide strip, which the default theme leaves unusable under Mono.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Informant.Viewer.Stubs
{
    public class PlainDockTheme : ThemeBase
    {
        public PlainDockTheme()
        {
            DockPanelExtender defaults = new DockPanel().Theme.Extender;
            foreach (System.Reflection.PropertyInfo factory in typeof(DockPanelExtender).GetProperties())
            {
                factory.SetValue(Extender, factory.GetValue(defaults, null), null);
            }
            Extender.DockPaneStripFactory = new Factory();
            Extender.DockPaneCaptionFactory = new Factory();
            Extender.AutoHideStripFactory = new Factory();
        }

        class Factory : DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IAutoHideStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new PaneStrip(pane);
            }

            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new PaneCaption(pane);
            }

            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new AutoHideStrip(panel);
            }
        }

        /// <summary>
        /// The close box at the right end of a pane caption or strip, a square as high as it.
        /// </summary>
        static Rectangle CloseBox(Control control)
        {
            return new Rectangle(control.Width - control.Height, 0, control.Height, control.Height);
        }

        static void DrawCloseBox(Graphics graphics, Control control, Color color)
        {
            TextRenderer.DrawText(graphics, "×", control.Font, CloseBox(control), color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Closes the pane's active content when e is a left click on the control's close box.
        /// </summary>
        static bool CloseOnCloseBox(Control control, DockPane pane, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !CloseBox(control).Contains(e.Location))
            {
                return false;
            }
            pane.CloseActiveContent();
            return true;
        }

        /// <summary>
        /// Draws each content's TabText as a tab, the active one marked, and a close box for the
        /// active content; hit-tests clicks.
        /// </summary>
        class PaneStrip : DockPaneStripBase
        {
            const int TabWidth = 120;

            public PaneStrip(DockPane pane)
                : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            }

            protected override int MeasureHeight()
            {
                return Font.Height + 8;
            }

            protected override void EnsureTabVisible(IDockContent content)
            {
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
                // Mono gives no focus hook: a layout pass sets ActiveDocument to this pane's content.
                DockPanel panel = DockPane.DockPanel;
                if (DockPane.DockState == DockState.Document && panel.ActiveDocument != DockPane.ActiveContent)
                {
                    panel.SuspendLayout(true);
                    panel.ResumeLayout(true, true);
                }
            }

            protected override int HitTest(Point point)
            {
                int index = point.X / TabWidth;
                return index < Tabs.Count && !CloseBox(this).Contains(point) ? index : -1;
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (!CloseOnCloseBox(this, DockPane, e))
                {
                    base.OnMouseUp(e);
                }
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return new Rectangle(Tabs.IndexOf(tab) * TabWidth, 0, TabWidth, Height);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
                foreach (Tab tab in Tabs)
                {
                    Rectangle bounds = GetTabBounds(tab);
                    if (tab.Content == DockPane.ActiveContent)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Window, bounds);
                    }
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, bounds, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
                DrawCloseBox(e.Graphics, this, SystemColors.ControlText);
            }
        }

        /// <summary>
        /// Draws the pane's caption text and a close box that closes the pane's active content.
        /// </summary>
        class PaneCaption : DockPaneCaptionBase
        {
            public PaneCaption(DockPane pane)
                : base(pane)
            {
            }

            protected override int MeasureHeight()
            {
                return Font.Height + 6;
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(DockPane.IsActivated ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter);
                DrawCloseBox(e.Graphics, this, SystemColors.ActiveCaptionText);
            }

            /// <summary>
            /// A mouse-down on the close box is kept from the base class, which would start a drag.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (!CloseBox(this).Contains(e.Location))
                {
                    base.OnMouseDown(e);
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (!CloseOnCloseBox(this, DockPane, e))
                {
                    base.OnMouseUp(e);
                }
            }
        }

        /// <summary>
        /// Kept at zero size: the library limits its own strip with a Region, which Mono ignores.
        /// </summary>
        class AutoHideStrip : AutoHideStripBase
        {
            public AutoHideStrip(DockPanel panel)
                : base(panel)
            {
            }

            protected override int MeasureHeight()
            {
                return 0;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return Rectangle.Empty;
            }

            protected override IDockContent HitTest(Point point)
            {
                return null;
            }

            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            {
                base.SetBoundsCore(x, y, 0, 0, specified);
            }
        }
    }
}

/*
 * Drives the viewer window as a user would: it checks the menus, logo and transport buttons, opens
 * About through its menu item, and closes the window with File › Exit. Every test starts its own
 * window with Viewer.Start and closes it when done, and the shared "Viewer" collection keeps these
 * tests from running alongside the native clip tests.
 */
using System.Linq;
using System.Windows.Forms;
using MELVAVEL.ReadClip;
using Xunit;

namespace Melvavel.Tests
{
    [Collection("Viewer")]
    public class ViewerTests
    {
        static ToolStripMenuItem Menu(ReadClip form, params string[] path)
        {
            // At each level Single throws unless exactly one item has the text, so a renamed or
            // duplicated entry fails the lookup.
            ToolStripItemCollection items = form.Controls.OfType<MenuStrip>().Single().Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            return item;
        }

        [Fact]
        public void V1_WindowShowsMenuLogoAndButtons()
        {
            ReadClip form = Viewer.Start();
            try
            {
                Assert.True(form.Visible);
                // The top-level menu must be exactly File then About, in that order.
                Assert.Equal(new[] { "File", "About" }, form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(new[] { "Open", "Save", "Exit" }, Menu(form, "File").DropDownItems.OfType<ToolStripMenuItem>().Select(i => i.Text));
                PictureBox logo = form.Controls.OfType<PictureBox>().Single();
                Assert.Equal(new System.Drawing.Size(83, 28), logo.Image.Size);
                Button[] buttons = { form.butFirst, form.butPrevious, form.butPlay, form.butNext, form.butLast };
                Assert.Equal(new[] { "First", "Previous", "Play/Stop", "Next", "Last" }, buttons.Select(b => b.Text));
                Assert.All(buttons, b => Assert.True(b.Visible));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void V13_AboutShowsTheVersion()
        {
            ReadClip form = Viewer.Start();
            try
            {
                Menu(form, "About").PerformClick();
                // DoEvents lets the click be handled before the open forms are searched.
                Application.DoEvents();
                AboutForm about = Application.OpenForms.OfType<AboutForm>().Single();
                Assert.True(about.Visible);
                Assert.Contains(about.Controls.OfType<Label>(), l => l.Text == "Version 1.12");
                // Exactly two picture boxes on the About form must have an image.
                Assert.Equal(2, about.Controls.OfType<PictureBox>().Count(p => p.Image != null));
                about.Close();
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void V14_ExitClosesTheWindow()
        {
            ReadClip form = Viewer.Start();
            bool closed = false;
            form.FormClosed += (s, e) => closed = true;
            Menu(form, "File", "Exit").PerformClick();
            Application.DoEvents();
            Assert.True(closed);
            // Closing through Exit must also dispose the form.
            Assert.True(form.IsDisposed);
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using Dorbevel.Controls;
using Xunit;

namespace eTuber.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensLocalizedAndKeepsItsBounds()
        {
            using (AppDriver app = new AppDriver())
            {
                Assert.Equal("Select", app.Text("_btnSelect").Trim());
                Assert.Contains("eTuber", app.Form.Text);
                Assert.NotNull(AppDriver.Field<Button>(app.Form, "_btnStart").Image);
                HeadlessTabControl tabs = AppDriver.Field<HeadlessTabControl>(app.Form, "_tabCtrlMain");
                Assert.Equal(0, tabs.SelectedIndex);

                // The window opens where the system places it (StartPosition is not Manual); its
                // size is the one it had when it was closed.
                app.Form.Size = new Size(900, 700);
                app.Restart();
                Assert.Equal(new Size(900, 700), app.Form.Size);
            }
        }
    }
}

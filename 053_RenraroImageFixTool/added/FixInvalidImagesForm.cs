using System;
using System.Drawing;
using System.Windows.Forms;
using Pims;

namespace Renraro.ImageFixTool
{
    /// <summary>
    /// The tool's window: one button per step of the handler (repair the images in the database,
    /// in the cloud storage, show the report) and the log the handler writes to (also to stdout).
    /// </summary>
    public class FixInvalidImagesForm : Form, ILogger
    {
        private readonly FixInvalidImagesGuiHandler handler;
        private readonly TextBox logBox;

        public FixInvalidImagesForm(SesInfo conn)
        {
            handler = new FixInvalidImagesGuiHandler(conn, this);

            Text = "Invalid image repair tool";
            ClientSize = new Size(640, 400);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            buttons.Controls.Add(button("Fix images in DB", handler.RunDbImageFix));
            buttons.Controls.Add(button("Fix images in cloud", handler.RunCloudImageFix));
            buttons.Controls.Add(button("Show report", handler.ShowReport));
            logBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            Controls.Add(logBox);
            Controls.Add(buttons);
        }

        public void LogMsg(string msg)
        {
            logBox.AppendText(msg + Environment.NewLine);
            Console.WriteLine(msg);
        }

        private Button button(string text, Action step)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (sender, e) =>
            {
                try
                {
                    step();
                }
                catch (Exception ex)
                {
                    LogMsg("[ERROR] " + ex.Message);
                }
            };
            return button;
        }
    }
}

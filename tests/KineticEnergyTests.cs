/*
 * Two xUnit tests check the KineticEnergy form both in-process and as a separate screen saver
 * process. The first shows the form, takes two snapshots through Frame, and requires bright pixels
 * in the first and some pixels that differ between the two. The second starts the built executable
 * under mono with /s and drives it through xdotool, checking that the window covers the display
 * and that only a real input ends it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Kinetic_Energy.Tests
{
    public class KineticEnergyTests
    {
        [Fact]
        public void WindowedRunShowsItsIconAndAnimatesTheBalls()
        {
            Bitmap first;
            Bitmap second;
            using (Form plain = new Form())
            using (KineticEnergy form = new KineticEnergy())
            {
                Assert.Equal("Kinetic Energy", form.Text);
                // NotSame compares references, so this passes when the form has been given an icon
                // other than a new Form's default one.
                Assert.NotSame(plain.Icon, form.Icon);

                form.Show();
                first = Frame(form);
                // Each Frame call pumps messages for 500 ms, so the form's timer has run between
                // the two snapshots.
                second = Frame(form);
            }
            // Lets the closed window go before the screen saver run looks for its own.
            Application.DoEvents();

            int lit = 0;
            int changed = 0;
            for (int x = 0; x < first.Width; x++)
            {
                for (int y = 0; y < first.Height; y++)
                {
                    if (first.GetPixel(x, y).GetBrightness() > 0.5f)
                        lit++;
                    if (first.GetPixel(x, y) != second.GetPixel(x, y))
                        changed++;
                }
            }
            Assert.True(lit > 0, "no ball is drawn");
            Assert.True(changed > 0, "the balls do not move");
        }

        [Fact]
        public void ScreenSaverRunCoversTheScreenUntilAKey()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KineticEnergy.exe");
            using (Process saver = Process.Start("mono", "\"" + exe + "\" /s"))
            {
                try
                {
                    // --sync blocks until a visible window with that title exists, so the checks
                    // below don't race the saver's startup; it prints the window id.
                    string window = Xdotool("search --sync --onlyvisible --name \"Kinetic Energy\"").Trim();
                    string[] screen = Xdotool("getdisplaygeometry").Split();
                    string geometry = Xdotool("getwindowgeometry --shell " + window);
                    // The --shell output is KEY=value lines, and the trailing newline keeps X=0
                    // from matching X=05.
                    Assert.Contains("X=0\n", geometry);
                    Assert.Contains("Y=0\n", geometry);
                    Assert.Contains("WIDTH=" + screen[0] + "\n", geometry);
                    Assert.Contains("HEIGHT=" + screen[1] + "\n", geometry);

                    Thread.Sleep(1000);
                    Xdotool("mousemove_relative 1 0");
                    // WaitForExit(1000) returning false means the saver is still running a second
                    // after the 1 px move.
                    Assert.False(saver.WaitForExit(1000), "a 1 px nudge ended the saver");

                    Xdotool("key a");
                    Assert.True(saver.WaitForExit(5000), "a key press did not end the saver");
                }
                finally
                {
                    // Kills a saver left running by a failed assertion, so it doesn't keep
                    // covering the display.
                    if (!saver.HasExited)
                        saver.Kill();
                }
            }
        }

        /// <summary>
        /// Lets the form's own timer run for a moment, then draws the form as it stands.
        /// </summary>
        private static Bitmap Frame(Form form)
        {
            DateTime until = DateTime.Now.AddMilliseconds(500);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }

            Bitmap frame = new Bitmap(form.Width, form.Height);
            form.DrawToBitmap(frame, new Rectangle(0, 0, form.Width, form.Height));
            return frame;
        }

        private static string Xdotool(string args)
        {
            ProcessStartInfo info = new ProcessStartInfo("xdotool", args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process xdotool = Process.Start(info))
            {
                // Reading all of the output before WaitForExit keeps a full pipe buffer from
                // stalling the child.
                string output = xdotool.StandardOutput.ReadToEnd();
                xdotool.WaitForExit();
                return output;
            }
        }
    }
}

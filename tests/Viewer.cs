using System.Reflection;
using System.Windows.Forms;
using MELVAVEL.ReadClip;

namespace Melvavel.Tests
{
    /// <summary>
    /// Starts the viewer window as Program.Main does, with the path of Ixsavio.exe.
    /// </summary>
    static class Viewer
    {
        public static ReadClip Start()
        {
            typeof(ReadClip).Assembly.GetType("Ixsavio.Program")
                .GetMethod("SplitExePath", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { typeof(ReadClip).Assembly.Location });
            ReadClip.ReadClipClass = new ReadClip();
            ReadClip.ReadClipClass.Show();
            Application.DoEvents();
            return ReadClip.ReadClipClass;
        }
    }
}

using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Ixsavio.Live;
using MELVAVEL.ReadClip;

namespace Melvavel.Tests
{
    /// <summary>
    /// Starts the viewer window as Program.Main does, with the path of Ixsavio.exe, and opens
    /// files through the form's own methods in the order its File menu handlers call them.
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

        public static object Call(ReadClip form, string method, params object[] args)
        {
            return typeof(ReadClip).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        public static object Get(ReadClip form, string field)
        {
            return typeof(ReadClip).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static void Set(ReadClip form, string field, object value)
        {
            typeof(ReadClip).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, value);
        }

        // what the .cine and .image branches of File › Open do before reading the file
        static void Clear(ReadClip form, string path)
        {
            ReadClip.strOpenFile = path;
            Call(form, "DisposeBmps");
            ReadClip.DrawStatic.DeleteLabels();
            ReadClip.DrawStatic.ShowHideLabels(true);
            ReadClip.DrawStatic.ShowHideButtons(true);
            form.bmpDepthScale = new Bitmap(8, 385);
        }

        /// <summary>
        /// The .cine branch of File › Open; false when the clip could not be read.
        /// </summary>
        public static bool OpenClip(ReadClip form, string path)
        {
            Set(form, "iSlideNumber", 0);
            Set(form, "iSpectrumNumber", 0);
            Set(form, "iSpectrumFrameCounter", 0);
            Clear(form, path);
            if (!(bool)Call(form, "ReadFileInfos", path, SaveType.CLIP))
                return false;
            Set(form, "iSlideNumber", ReadClip.iCineloopRawLast);
            Set(form, "iSpectrumNumber", ReadClip.iCineloopRawLast);
            Set(form, "iSpectrumFrameCounter", 0);
            if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
                CalculateTableClass.CfmConverterCalc(ConfigurationClass.stProbes.bLinear, ConfigurationClass.stCfmConverter, ConfigurationClass.stScanConverter);
            Call(form, "FirstImage");
            Application.DoEvents();
            return true;
        }

        /// <summary>
        /// The .jpg and .bmp branch of File › Open.
        /// </summary>
        public static void OpenPicture(ReadClip form, string path)
        {
            ReadClip.strOpenFile = path;
            Call(form, "DisposeBmps");
            ReadClip.DrawStatic.ShowHideLabels(false);
            ReadClip.DrawStatic.ShowHideButtons(false);
            Set(form, "bmpOpenFile", (Bitmap)Image.FromFile(path, false));
            form.labelName.Text = path;
            form.Invalidate();
            Application.DoEvents();
        }

        /// <summary>
        /// The .image branch of File › Open.
        /// </summary>
        public static void OpenImage(ReadClip form, string path)
        {
            Clear(form, path);
            Call(form, "ReadFileInfos", path, SaveType.IMAGE);
            form.Invalidate();
            Application.DoEvents();
        }

        /// <summary>
        /// File › Save once the file name is chosen: false when there is nothing to save.
        /// </summary>
        public static bool Save(ReadClip form, string path)
        {
            Bitmap picture = (Bitmap)Call(form, "BuildBitmap");
            if (picture == null)
                return false;
            if (path.EndsWith(".jpg"))
                picture.Save(path, ImageFormat.Jpeg);
            else if (path.EndsWith(".bmp"))
                picture.Save(path, ImageFormat.Bmp);
            else
                return (bool)Call(form, "SaveFileInfos", path, ReadClip.strOpenFile);
            return true;
        }

        /// <summary>
        /// The last composed frame with its overlays, as File › Save exports it.
        /// </summary>
        public static Bitmap Shown(ReadClip form)
        {
            return (Bitmap)Get(form, "bmpDestImage");
        }
    }
}

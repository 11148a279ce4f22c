/*
 * Checks that the device context setters persist. After a second LoadContext, the domain,
 * application and preset must read back. A context file that cannot be parsed must load as the
 * default: veterinary, with no preset name.
 */
using System.IO;
using Context;
using Ixsavio.Domains;
using Xunit;

namespace Melvavel.Tests
{
    [Collection("Viewer")]
    public class ContextTests
    {
        [Fact]
        public void C1_ContextIsSavedAndLoadedBack()
        {
            // The first load gives the setters a current context to change.
            DeviceContextClass.LoadContext();
            DeviceContextClass.SetHumanDomain();
            DeviceContextClass.SetApplication("Abdomen");
            DeviceContextClass.SetPreset("Liver deep", true);

            DeviceContextClass.LoadContext();
            Assert.Equal(Domain.DomainEnum.HUMAN, DeviceContextClass.CurrentContext.DeviceDomain);
            Assert.False(Domain.IsVeterinary);
            Assert.Equal("Abdomen", DeviceContextClass.CurrentContext.DeviceApplication);
            Assert.Equal("Liver deep", DeviceContextClass.CurrentContext.DevicePreset.DevicePresetName);
            Assert.True(DeviceContextClass.CurrentContext.DevicePreset.DevicePresetType);
            // a copy keeps the context
            Assert.Equal("Liver deep", DeviceContextClass.CurrentContext.Clone().DevicePreset.DevicePresetName);
            // Cloning must leave the current context's domain unchanged.
            Assert.Equal(Domain.DomainEnum.HUMAN, DeviceContextClass.CurrentContext.DeviceDomain);

            // an unreadable context file gives the default context
            File.WriteAllText("\\NAND Flash\\Context\\Context.con", "device_context={");
            // The next check reads CurrentContext.DevicePreset, so CurrentContext cannot be null
            // here. The VETERINARY read from CurrentDomain therefore comes from the default
            // context, not from the null case.
            DeviceContextClass.LoadContext();
            Assert.Equal(Domain.DomainEnum.VETERINARY, Domain.CurrentDomain);
            Assert.Null(DeviceContextClass.CurrentContext.DevicePreset.DevicePresetName);
        }
    }
}

using System.Drawing;
using System.IO;
using Xunit;

namespace EPPProLib.Tests
{
    public class HatchStyleDataClassTests
    {
        [Fact]
        public void HatchStyleDataToXML_IsReadBackAndTheHeightOverloadKeepsTheRest()
        {
            using (new SettingsFolder())
            {
                HatchStyleDataClass.HatchStyleDataToXML(new Point(310, 45), false, true, false, true, true);

                int height;
                Point point;
                bool internalCheck, externalCheck, internalPriority, externalPriority, textDisp;
                string settingFile;
                HatchStyleDataClass.getAllValueFromXMLStyleData(out height, out point, out internalCheck, out externalCheck, out internalPriority, out externalPriority, out textDisp, out settingFile);
                Assert.Equal(100, height);
                Assert.Equal(new Point(310, 45), point);
                Assert.False(internalCheck);
                Assert.True(externalCheck);
                Assert.False(internalPriority);
                Assert.True(externalPriority);
                Assert.True(textDisp);
                Assert.Equal("EPPProSettingBaseData.xml", settingFile);

                string before = File.ReadAllText(HatchStyleDataClass.fileAllPath);
                HatchStyleDataClass.HatchStyleDataToXML(250);

                Assert.Equal(before, File.ReadAllText(HatchStyleDataClass.fileAllPath + ".Bak"));
                HatchStyleDataClass.getAllValueFromXMLStyleData(out height, out point, out internalCheck, out externalCheck, out internalPriority, out externalPriority, out textDisp, out settingFile);
                Assert.Equal(250, height);
                Assert.Equal(new Point(310, 45), point);
                Assert.False(internalCheck);
                Assert.True(externalCheck);
                Assert.False(internalPriority);
                Assert.True(externalPriority);
                Assert.True(textDisp);
            }
        }
    }
}

/*
 * Checks the XML round trip of HatchStyleDataClass in a temporary settings folder. The full
 * overload writes a point and five flags, and getAllValueFromXMLStyleData reads them back with the
 * height and the setting file name. The height-only overload keeps the earlier file as ".Bak" and
 * leaves the other values unchanged.
 */
using System.Drawing;
using System.IO;
using Xunit;

namespace EPPProLib.Tests
{
    public class HatchStyleDataClassTests
    {
        /// <summary>
        /// Gathers the eight out values into one tuple, so each assertion compares the whole set in
        /// one step.
        /// </summary>
        static (int, Point, bool, bool, bool, bool, bool, string) ReadAll()
        {
            int height;
            Point point;
            bool internalCheck, externalCheck, internalPriority, externalPriority, textDisp;
            string settingFile;
            HatchStyleDataClass.getAllValueFromXMLStyleData(out height, out point, out internalCheck, out externalCheck, out internalPriority, out externalPriority, out textDisp, out settingFile);
            return (height, point, internalCheck, externalCheck, internalPriority, externalPriority, textDisp, settingFile);
        }

        [Fact]
        public void HatchStyleDataToXML_IsReadBackAndTheHeightOverloadKeepsTheRest()
        {
            using (new SettingsFolder())
            {
                HatchStyleDataClass.HatchStyleDataToXML(new Point(310, 45), false, true, false, true, true);
                // The full overload takes no height, so the 100 read here is the height the copied
                // file already held.
                Assert.Equal((100, new Point(310, 45), false, true, false, true, true, "EPPProSettingBaseData.xml"), ReadAll());

                string before = File.ReadAllText(HatchStyleDataClass.fileAllPath);
                HatchStyleDataClass.HatchStyleDataToXML(250);

                // The ".Bak" copy holds the file exactly as it was before the height write.
                Assert.Equal(before, File.ReadAllText(HatchStyleDataClass.fileAllPath + ".Bak"));
                Assert.Equal((250, new Point(310, 45), false, true, false, true, true, "EPPProSettingBaseData.xml"), ReadAll());

                // With the file deleted, the same overload still writes a readable file, but the
                // height read back is 20 rather than the earlier 250.
                File.Delete(HatchStyleDataClass.fileAllPath);
                HatchStyleDataClass.HatchStyleDataToXML(new Point(5, 6), true, false, true, false, false);
                Assert.Equal((20, new Point(5, 6), true, false, true, false, false, "EPPProSettingBaseData.xml"), ReadAll());
            }
        }
    }
}

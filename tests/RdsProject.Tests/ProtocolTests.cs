/*
 * Checks CommandCodeMaker, Setting and HexTranslator directly, with no form and no line. A change
 * frame is built from a sample setting and parsed back into a Setting, the fixed command frames
 * are compared with literal bytes, and hex text is converted both ways. MainFormTests uses
 * sampleSetting too, both as the module's answer and as the frame its fields must produce.
 */
using System.Linq;
using Xunit;

namespace RdsProject.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Sets every parameter and two gid/sid paths, so a round trip covers each field and the
        /// path list.
        /// </summary>
        internal static Setting sampleSetting()
        {
            Setting setting = new Setting();
            setting.setInterfaceRate(2);
            setting.setGid("12AB");
            setting.setSid("3C");
            setting.setTransRate(6);
            setting.setWorkingFrequency(433.5);
            setting.setSendPower(5);
            setting.setWorkingMode(3);
            setting.addPath("ABCD", "01-02");
            setting.addPath("1122", "33");
            return setting;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void settingChangeFrameReadsBackEveryValueAndPath(bool behindEndSign)
        {
            byte[] frame = CommandCodeMaker.makeSettingChangeCode(sampleSetting());
            // The frame is 0xFE followed by the 31 parameter bytes, 32 in all; Skip(1).Take(31)
            // keeps just the parameters.
            byte[] parameters = frame.Skip(1).Take(31).ToArray();
            // When behindEndSign is true, a 0x53 is put in front of the bytes, and both cases must
            // read back the same values.
            Setting read = new Setting(behindEndSign ? new byte[] { 0x53 }.Concat(parameters).ToArray() : parameters);

            Assert.Equal(32, frame.Length);
            Assert.Equal(0xFE, frame[0]);
            Assert.Equal(2, read.getInterfaceRate());
            Assert.Equal("12AB", read.getGid());
            Assert.Equal("3C", read.getSid());
            Assert.Equal(6, read.getTransRate());
            Assert.Equal(433.5, read.getWorkingFrequency());
            Assert.Equal(5, read.getSendPower());
            Assert.Equal(3, read.getWorkingMode());
            Assert.Equal(new[] { "ABCD", "1122" }, read.getGidPath());
            Assert.Equal(new[] { "01-02", "33" }, read.getSidPath());
        }

        [Fact]
        public void fixedCommandCodes()
        {
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0x55, 0xAA, 0xBB, 0xFE }, CommandCodeMaker.makeSettingLoadingCode());
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0x55, 0xAA, 0xBB, 0xFF }, CommandCodeMaker.makeResetSettingCode());
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0x55, 0xAA, 0xBB, 0xFD }, CommandCodeMaker.makeProductInfoLoadingCode());
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0x55, 0xCC }, CommandCodeMaker.makeCloseSettingModeCode());
            // The open code is the 127 bytes 0x01 through 0x7F, in order.
            Assert.Equal(Enumerable.Range(1, 127).Select(i => (byte)i), CommandCodeMaker.makeOpenSettingModeCode());
        }

        [Fact]
        public void hexTextRoundTrip()
        {
            HexTranslator hex = new HexTranslator();

            // Each character becomes "0x" and two hex digits followed by a space: "AB" gives "0x41
            // 0x42 ".
            Assert.Equal("0x41 0x42 ", hex.transToHex("AB"));
            Assert.Equal(new byte[] { 0x41, 0x42 }, hex.toByteArrayWithoutHead("0x41 0x42 "));
            // Parsing also accepts the text without the trailing space, and toString turns the
            // bytes back into "AB".
            Assert.Equal("AB", hex.toString(hex.toByteArrayWithoutHead("0x41 0x42")));
        }
    }
}

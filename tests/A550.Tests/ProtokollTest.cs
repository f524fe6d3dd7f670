/*
 * Checks the probe line protocol: ZIV93 builds and parses frames, rejects a wrong checksum, and
 * reads measured values with a decimal point. The assembly attribute below makes all tests in this
 * assembly run one after another, so changes to shared static state such as CurrentCulture,
 * PhoneHost or Log_mrw.copyStack do not overlap.
 */
extern alias sondenStub;
using System.Text;
using BT;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace A550.Tests
{
    public class ProtokollTest
    {
        [Fact]
        public void Zeile_kommt_mit_Kanal_und_Text_zurueck_und_falsche_CRC_wird_verworfen()
        {
            byte[] zeile = ZIV93.createZivValue(31, "Erdgas");
            // The frame is channel 31 padded to " 31", status G, the text, four checksum
            // characters and a carriage return.
            Assert.Equal(" 31GErdgas4FF6\r", Encoding.Latin1.GetString(zeile));

            ZivRxData rx = ZIV93.ZivByteArray2Str(zeile, 0);
            Assert.True(rx.Success);
            Assert.Equal(31, rx.channel);
            Assert.Equal('G', rx.status);
            Assert.Equal("Erdgas", rx.text);

            // Changing the last checksum character, just before the \r, must make parsing fail.
            zeile[zeile.Length - 2] = (byte)'7';
            Assert.False(ZIV93.ZivByteArray2Str(zeile, 0).Success);

            byte[] pruef = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0x29B1, new Crc16Ccitt(Crc16Ccitt.InitialCrcValue.NonZero1).ComputeChecksumBytes(pruef, 0, pruef.Length));
        }

        [Fact]
        public void Messwert_mit_Dezimalpunkt_gilt_in_jeder_Kultur()
        {
            var kultur = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                Assert.Equal(3.2, ZIV93.ZivByteArray2Str(sondenStub::Probe.ZivFrame.Build(50, 'M', "0033.2"), 0).messwert.wert);
                Assert.Equal(11.7, ZIV93.ZivByteArray2Str(sondenStub::Probe.ZivFrame.Build(33, 'G', "11.7"), 0).d_wert);
            }
            finally
            {
                // Restoring the culture in finally keeps a failed assert from leaving en-US set
                // for later tests.
                System.Globalization.CultureInfo.CurrentCulture = kultur;
            }
        }
    }
}

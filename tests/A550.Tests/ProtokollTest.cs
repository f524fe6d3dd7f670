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
            Assert.Equal(" 31GErdgas4FF6\r", Encoding.Latin1.GetString(zeile));

            ZivRxData rx = ZIV93.ZivByteArray2Str(zeile, 0);
            Assert.True(rx.Success);
            Assert.Equal(31, rx.channel);
            Assert.Equal('G', rx.status);
            Assert.Equal("Erdgas", rx.text);

            zeile[zeile.Length - 2] = (byte)'7';
            Assert.False(ZIV93.ZivByteArray2Str(zeile, 0).Success);

            byte[] pruef = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0x29B1, new Crc16Ccitt(Crc16Ccitt.InitialCrcValue.NonZero1).ComputeChecksumBytes(pruef, 0, pruef.Length));
        }
    }
}

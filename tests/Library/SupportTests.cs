using System;
using SyviNia.Library;
using Xunit;

namespace SyviNia.Tests.Library
{
    public class SupportTests
    {
        [Fact]
        public void SizesParse()
        {
            Assert.Equal(10485760L, Sizing.ToInteger("10 MB"));
            Assert.Equal(1536L, Sizing.ToInteger("1.5K"));
            Assert.Equal(100L, Sizing.ToInteger("100"));
            Assert.True(Sizing.IsBigSize("2GB"));
            Assert.False(Sizing.IsBigSize("15"));
            Assert.Throws<FormatException>(() => Sizing.ToInteger("ten"));
        }

        [Fact]
        public void SizesFormat()
        {
            Assert.Equal("1.5 K", Sizing.ToSize(1536));
            Assert.Equal("512 ", Sizing.ToSize(512));
            Assert.Equal("1.5 KB", Sizing.ToSize(1536, Sizing.SizeUnits.KB));
            Assert.Equal("2 MB", Sizing.ToSize(2097152L, Sizing.SizeUnits.megabyte));
            Assert.Equal(1024L, Sizing.MultiplierFor(Sizing.SizeUnits.KB));
        }

        [Fact]
        public void SetMergesAndSplitsRanges()
        {
            Set set = new Set();
            set.Add(1, 3);
            set.Add(4);
            set.Add(10, 12);
            set.Remove(2, 11);
            var members = new System.Collections.Generic.List<int>();
            foreach (int i in set)
                members.Add(i);
            Assert.Equal(new[] { 1, 12 }, members);
            Assert.Equal(1, set.First);
            set.Clear();
            Assert.Equal(int.MinValue, set.First);
        }

        [Fact]
        public void TimeRangesMergeAndCut()
        {
            TimeRangeCollection times = new TimeRangeCollection();
            times.Add(new TimeRange(TimeSpan.FromHours(9), TimeSpan.FromHours(12)));
            times.Add(new TimeRange(TimeSpan.FromHours(14), TimeSpan.FromHours(11)));
            Assert.Equal(1, times.Count);
            times.Remove(new TimeRange(TimeSpan.FromHours(10), TimeSpan.FromHours(13)));
            Assert.Equal("09:00:00 - 10:00:00", times[0].ToString());
            Assert.Equal("13:00:00 - 14:00:00", times[1].ToString());
        }

        [Fact]
        public void LogarithmicAxisKeepsItsDirection()
        {
            Assert.Equal(AxisDirection.Vertical, new LogarithmicGraphAxis(null, AxisDirection.Vertical).AxisDirection);
            Assert.Equal(AxisDirection.Horizontal, new LogarithmicGraphAxis(null, AxisDirection.Horizontal).AxisDirection);
        }

        [Fact]
        public void PasswordsRoundTrip()
        {
            string encoded = RollingEncryption.Encode("s3cret", CryptoKeys.Common);
            Assert.NotEqual("s3cret", encoded);
            Assert.Equal("s3cret", RollingEncryption.Decode(encoded, CryptoKeys.Common));
            Assert.Throws<FormatException>(() => RollingEncryption.Decode("not hex", CryptoKeys.Common));
            Assert.Equal("pw", SimpleCrypt.Decrypt(SimpleCrypt.Encrypt("pw")));
        }

        [Fact]
        public void FileNamesAreMadeValid()
        {
            Assert.False(PathHelper.ValidFilename("a:b"));
            Assert.True(PathHelper.ValidFilename("report 2020"));
            Assert.Equal("Report_ 1_2", PathHelper.MakeValidFilename("Report: 1/2"));
        }
    }
}

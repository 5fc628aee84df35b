using System.Collections;
using System.Net;
using SyviNia.Library;
using Xunit;

namespace SyviNia.Tests.Library
{
    public class NetTests
    {
        [Fact]
        public void AddressesParseStrictly()
        {
            Assert.True(IPHelper.TryParse("10.0.0.1"));
            Assert.True(IPHelper.TryParse("2001:db8::1"));
            Assert.False(IPHelper.TryParse("12"));
            Assert.False(IPHelper.TryParse("1.2.3"));
            Assert.False(IPHelper.TryParse("1.2.3.256"));
        }

        [Fact]
        public void EndPointsParseWithOrWithoutBrackets()
        {
            IPEndPoint ep;
            Assert.True(IPHelper.TryParseEndPoint("1.2.3.4:80", out ep));
            Assert.Equal(new IPEndPoint(IPAddress.Parse("1.2.3.4"), 80), ep);
            Assert.True(IPHelper.TryParseEndPoint("[::1]:443", out ep));
            Assert.Equal(443, ep.Port);
            Assert.False(IPHelper.TryParseEndPoint("1.2.3.4:99999", out ep));
            Assert.False(IPHelper.TryParseEndPoint("host:80", out ep));
        }

        [Fact]
        public void MappedAddressesSmoothToIPv4()
        {
            IPAddress mapped = IPAddress.Parse("::ffff:192.168.1.2");
            Assert.Equal("192.168.1.2", IPHelper.SmoothOperator(mapped));
            Assert.True(IPHelper.Equals(mapped, IPAddress.Parse("192.168.1.2")));
            IPAddress same;
            Assert.False(IPHelper.SmoothOperator(IPAddress.Parse("2001:db8::1"), out same));
        }

        [Fact]
        public void AddressesCompareByNumber()
        {
            Assert.True(IPv4.Parse("10.0.0.9").CompareTo(IPv4.Parse("10.0.0.10")) < 0);
            ArrayList keys = new ArrayList { "10.0.0.10", "other", "10.0.0.9" };
            keys.Sort(new IpComparer());
            Assert.Equal(new object[] { "10.0.0.9", "10.0.0.10", "other" }, keys.ToArray());
            Assert.Equal(IPAddress.Parse("192.168.0.1"), IPv6.Convert(new System.Guid("C0A80001-FFFF-0000-0000-000000000000")));
        }

        [Fact]
        public void WebAddressWithoutAPathParses()
        {
            WebAddress address = WebAddress.ParseManual("http://www.example.com:8080");
            Assert.Equal("www.example.com", address.Host);
            Assert.Equal(8080, address.Port);
        }

        [Fact]
        public void SubnetsContainTheirAddresses()
        {
            Subnet net = Subnet.Parse("192.168.0.0/16");
            Assert.True(net.Contains(IPAddress.Parse("192.168.5.1")));
            Assert.True(net.Contains(IPv4.Parse("192.168.255.255")));
            Assert.False(net.Contains(IPAddress.Parse("192.169.0.1")));
            Assert.True(net.Contains(IPAddress.Parse("::ffff:192.168.0.7")));
            Assert.True(Subnet.Parse("2001:db8::/32").Contains(IPAddress.Parse("2001:db8:1::5")));
            Assert.True(net.Contains(Subnet.Parse("192.168.4.0/24")));
            Assert.False(Subnet.Parse("192.168.4.0/24").Contains(net));
        }

        [Fact]
        public void SubnetsParseAndRoundTrip()
        {
            Assert.False(Subnet.TryParse("10.0.0.1"));
            Assert.False(Subnet.TryParse("10.0.0.0/33"));
            Subnet net = Subnet.Parse("10.1.2.3/8");
            Assert.Equal(IPAddress.Parse("10.0.0.0"), Subnet.Get(net.Address, net.MaskLength));
            Assert.Equal(net, Subnet.Parse(net.ToString()));
            Assert.Equal(Subnet.Parse("10.0.0.0/8"), Subnet.ParseAdvanced("10.0.0.0/255.0.0.0"));
            Assert.Equal(32, Subnet.ParseAdvanced("10.0.0.1").MaskLength);
            Assert.IsType<IPv6Subnet>(IPv6Subnet.Parse("fe80::/10"));
            Assert.Throws<System.FormatException>(() => IPv4Subnet.Parse("fe80::/10"));
        }
    }
}

using System;
using System.Net;
using System.Reflection;
using SyviNia.Common;
using Xunit;

namespace SyviNia.Tests.Filter
{
    public class FilterTests
    {
        public class Record
        {
            public long Size = 2048;
            public int Port = 443;
            public string User = "alice";
            public DateTime DateTime = new DateTime(2024, 3, 5, 10, 30, 0);
            public IPAddress Source = IPAddress.Parse("10.1.2.3");
            public IPAddress Source6 = IPAddress.Parse("fe80::1");
        }

        private static object Run(string filter, IFilterBinder binder = null)
        {
            Type type = binder == null ? FilterCompiler.Compile(filter, typeof(Record)) : FilterCompiler.Compile(filter, typeof(Record), binder);
            return ((Function)Activator.CreateInstance(type)).Execute(new Record(), null);
        }

        [Theory]
        [InlineData("[Port] = 443", true)]
        [InlineData("[Port] >= 1000", false)]
        [InlineData("[User] = \"ALICE\"", true)]
        [InlineData("[User] != 'alice'", false)]
        [InlineData("[DateTime] = {2024-03-05}", true)]
        [InlineData("[DateTime] < {2024-03-05 09:00:00}", false)]
        [InlineData("[Size] > 1KB AND [Size] < 1.5MB", true)]
        public void Comparisons(string filter, bool expected)
        {
            Assert.Equal(expected, Run(filter));
        }

        [Theory]
        [InlineData("[Source] IN 10.0.0.0/8", true)]
        [InlineData("[Source] IN 192.168.0.0/16", false)]
        [InlineData("[Source6] = fe80::/10", true)]
        [InlineData("[Port] IN [80, 400..500]", true)]
        [InlineData("[Port] IN [80, 8000..8080]", false)]
        [InlineData("[User] IN [\"bob\", \"Alice\"]", true)]
        public void InSubnetsAndRanges(string filter, bool expected)
        {
            Assert.Equal(expected, Run(filter));
        }

        [Fact]
        public void StringRangeIsKeptInAStringArrayField()
        {
            Type type = FilterCompiler.Compile("[User] IN [\"bob\", \"Alice\"]", typeof(Record));
            FieldInfo range = Array.Find(type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance), f => f.Name.StartsWith("strings_range"));
            Assert.Equal(typeof(string[]), range.FieldType);
            Assert.Equal(new[] { "bob", "Alice" }, range.GetValue(Activator.CreateInstance(type)));
        }

        [Theory]
        [InlineData("[User] LIKE \"al*\"", true)]
        [InlineData("[User] LIKE \"b?b\"", false)]
        [InlineData("[User] LIKE /^A.i/", true)]
        [InlineData("[User] LIKE \"(alice)\"", false)]
        [InlineData("[User] LIKE \"ali+ce\"", false)]
        [InlineData("[User] LIKE \"a(l*\"", false)]
        public void LikeGlobAndRegex(string filter, bool expected)
        {
            Assert.Equal(expected, Run(filter));
        }

        [Theory]
        [InlineData("[Port] = 1 OR [Port] = 443 AND [User] = \"x\"", false)]
        [InlineData("([Port] = 1 OR [Port] = 443) AND [User] = \"x\"", false)]
        [InlineData("[Port] = 443 or [Port] = 1 and [User] = \"x\"", true)]
        [InlineData("NOT [Port] = 1 AND [Port] = 443", true)]
        [InlineData("!([Port] = 443) || [User] = 'alice' && [Port] = 1", false)]
        public void AndBindsTighterThanOrAndNotTighterThanAnd(string filter, bool expected)
        {
            Assert.Equal(expected, Run(filter));
        }

        [Fact]
        public void IifChoosesItsBranch()
        {
            Assert.Equal("secure", Run("iif([Port] = 443, \"secure\", \"plain\")"));
            Assert.Equal(true, Run("iif([Port] = 80, [Size], [Size] * 2) = 4096"));
        }

        [Fact]
        public void SyntaxErrorNamesItsPosition()
        {
            ParseException e = Assert.Throws<ParseException>(() => Run("[Port] = 1 ] 2"));
            Assert.IsType<SyntaxException>(e.InnerException);
            Assert.Contains("character 11", e.Message);
        }

        private class WhoBinder : IFilterBinder
        {
            private DefaultBinder inner = new DefaultBinder();

            public MemberInfo GetMember(Type type, string name)
            {
                return inner.GetMember(type, name == "Who" ? "User" : name);
            }

            public MethodInfo GetFunction(string name, Type[] paramTypes)
            {
                return inner.GetFunction(name, paramTypes);
            }
        }

        [Fact]
        public void CompileUsesTheCallersBinder()
        {
            Assert.Equal(true, Run("[Port] = 1 OR [Who] = \"alice\"", new WhoBinder()));
        }
    }
}

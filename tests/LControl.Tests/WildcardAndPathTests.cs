/*
 * Pins down the matching rules of Wildcard.CompareString and how LPath normalises, compares and
 * climbs both Windows and Unix-style paths.
 */
using Xunit;

namespace LControl.Tests
{
    /// <summary>Wildcard.CompareString and LPath.</summary>
    public class WildcardAndPathTests
    {
        /// <summary>
        /// From the rows: * matches any run, including an empty one; # matches a digit; ? matches a
        /// letter; case is ignored; and the whole string must match. "abcbd" against "*bd" needs
        /// the star to get past the first "b", and "a**c" shows that two stars act as one.
        /// </summary>
        [Theory]
        [InlineData("report.txt", "*.txt", true)]
        [InlineData("report.doc", "*.txt", false)]
        [InlineData("abc", "a**c", true)]
        [InlineData("abc", "a*", true)]
        [InlineData("a1", "a#", true)]
        [InlineData("ab", "a#", false)]
        [InlineData("aB", "a?", true)]
        [InlineData("a1", "a?", false)]
        [InlineData("ABC", "abc", true)]
        [InlineData("abd", "abc", false)]
        [InlineData("notes.v2.txt", "*.txt", true)]
        [InlineData("abcbd", "*bd", true)]
        [InlineData("ab", "ab*", true)]
        [InlineData("", "*", true)]
        [InlineData("abc", "ab", false)]
        public void WildcardRules(string str, string pattern, bool match)
        {
            Assert.Equal(match, Wildcard.CompareString(str, pattern));
        }

        [Fact]
        public void BothPathStylesAreNormalised()
        {
            // A bare drive gains its backslash, forward slashes become backslashes, and trailing
            // separators are dropped except on a root.
            Assert.Equal(@"C:\", new LPath("C:").Path);
            LPath win = new LPath("C:/Windows/");
            Assert.Equal(@"C:\Windows", win.Path);
            Assert.Equal(@"C:\", win.Nodes[0].FullPath);

            // The Unix root is an empty first node, so "/pub/a" counts three nodes.
            LPath unix = new LPath("/pub/a/");
            Assert.Equal("/pub/a", unix.Path);
            Assert.Equal(3, unix.Length);
            Assert.Equal("", unix.Nodes[0].Value);
            Assert.Equal("/pub", unix.Nodes[1].FullPath);
            // Repeated slashes collapse to the root, and a UNC path is kept as given.
            Assert.Equal("/", new LPath("///").Path);
            Assert.Equal(@"\\server\share", new LPath(@"\\server\share").Path);
        }

        [Fact]
        public void EqualityIgnoresCaseAndStyleOfRoot()
        {
            // The "/" root differs from the empty path. Equals against a plain string is false
            // even when the text matches.
            Assert.True(new LPath("C:") == new LPath(@"c:\"));
            Assert.True(new LPath("/pub/") == new LPath("/PUB"));
            Assert.True(new LPath("/") != new LPath(""));
            Assert.False(new LPath(@"C:\a").Equals("C:\\a"));
        }

        [Fact]
        public void IsParentIsStrict()
        {
            // Only proper ancestors count: the same path and a path on another drive are not
            // parents, while the empty path is parent of "/pub".
            Assert.True(new LPath(@"C:\").IsParent(new LPath(@"C:\Windows\System32")));
            Assert.False(new LPath(@"C:\").IsParent(new LPath("C:")));
            Assert.False(new LPath(@"C:\a").IsParent(new LPath(@"D:\a\b")));
            Assert.True(new LPath("").IsParent(new LPath("/pub")));
        }

        [Fact]
        public void UpwardClimbsToTheEmptyPath()
        {
            // Upward returns true after each step, moving from "/" to the empty path, and returns
            // false once nothing is left.
            LPath p = new LPath(@"C:\Windows");
            Assert.True(p.Upward());
            Assert.Equal(@"C:\", p.Path);

            p = new LPath("/pub");
            p.Upward();
            Assert.Equal("/", p.Path);
            p.Upward();
            Assert.Equal("", p.Path);
            Assert.False(p.Upward());
        }
    }
}

/*
 * Tests of Startup.CheckJava, which may prompt on the console for an unset Java folder. Every test
 * captures console output in a StringWriter and sets JDKDir to /jdk. Each test then controls
 * JREDir and feeds console input, to check whether a prompt appears and which result follows.
 */
using System;
using System.IO;
using QLauncher.Core.Initialize;
using QLauncher.Core.ResultTypes;
using Xunit;

namespace QLauncher.Core.Tests
{
    /// <summary>
    /// CheckJava at the launcher's start.
    /// </summary>
    public class StartupTests
    {
        private readonly StringWriter output = new();

        public StartupTests()
        {
            Console.SetOut(output);
            Environment.SetEnvironmentVariable("JDKDir", "/jdk");
        }

        [Fact]
        public void CheckJavaWithBothFoldersSetIsValidAndAsksNothing()
        {
            // With both folders set, an answer is still queued, so an empty output proves that
            // CheckJava did not prompt.
            Environment.SetEnvironmentVariable("JREDir", "/jre");
            Console.SetIn(new StringReader("/\n"));

            Assert.Equal(CheckJavaResult.Valid, Startup.CheckJava());
            Assert.Equal(string.Empty, output.ToString());
        }

        [Theory]
        [InlineData("/", CheckJavaResult.Valid)]
        [InlineData("", CheckJavaResult.NotValid)]
        [InlineData("/no/such/folder", CheckJavaResult.NotValid)]
        public void CheckJavaAsksForAnUnsetFolder(string answer, CheckJavaResult expected)
        {
            // With JREDir unset, a prompt mentioning JRE must appear. The existing folder / is
            // accepted and stored in JREDir, while an empty answer or a missing folder gives
            // NotValid and leaves JREDir unset.
            Environment.SetEnvironmentVariable("JREDir", null);
            Console.SetIn(new StringReader(answer + "\n"));

            Assert.Equal(expected, Startup.CheckJava());
            Assert.Contains("JRE", output.ToString());
            Assert.Equal(expected == CheckJavaResult.Valid ? answer : null, Environment.GetEnvironmentVariable("JREDir"));
        }
    }
}

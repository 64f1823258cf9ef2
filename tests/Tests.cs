/*
 * Runs the converter's entry point over several log files in a fresh temporary directory and
 * checks each .csv output and error.log, then checks the ToCSV field and quoting rules on single
 * records.
 */
using System;
using System.IO;
using Xunit;

namespace TweenLog2CSV.Tests {
    public class Tests {
        const string Date = "\t10-01-02 03:04:05\t";

        [Fact]
        public void ConvertsEachFileAndLogsTheFailure() {
            var dir = Directory.CreateTempSubdirectory().FullName;
            // Inputs, outputs and error.log all use relative paths, so they resolve against this
            // temporary directory.
            Directory.SetCurrentDirectory(dir);
            File.WriteAllText("a.log", "ann\thi, all" + Date + "x\t1\ty\tz\n");
            // This file differs from a.log only by "no" where the others have a digit, and the
            // test expects it to fail with no .csv output.
            File.WriteAllText("bad.log", "bob\thi" + Date + "x\tno\ty\tz\n");
            File.WriteAllText("b.log", "cy\tone" + Date + "x\t2\ty\tz\ndi\ttwo" + Date + "x\t3\ty\tz\n");

            // nope.log does not exist, yet b.log must still be converted after both failures.
            typeof(CSVConverter).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "a.log", "bad.log", "nope.log", "b.log" } });

            Assert.Equal(new[] { "ann,\"hi, all\",10-01-02 03:04:05,x,1,y,z" }, File.ReadAllLines("a.log.csv"));
            Assert.Equal(new[] { "cy,one,10-01-02 03:04:05,x,2,y,z", "di,two,10-01-02 03:04:05,x,3,y,z" }, File.ReadAllLines("b.log.csv"));
            Assert.False(File.Exists("bad.log.csv"));
            Assert.Contains("bob,hi,10-01-02 03:04:05,x,no,y,z", File.ReadAllText("error.log"));
            Assert.Contains("nope.log", File.ReadAllText("error.log"));
        }

        /// <summary>
        /// A line split before the date is joined to the next line, and trailing text is appended
        /// to the last field. Extra tabs become spaces in the second or last field, and a field
        /// with a comma is quoted with its quotes doubled.
        /// </summary>
        [Theory]
        [InlineData("a\tb\nc" + Date + "x\t1\ty\tz", "a,bc,10-01-02 03:04:05,x,1,y,z")]
        [InlineData("a\tb" + Date + "x\t1\ty\tz\nc", "a,b,10-01-02 03:04:05,x,1,y,zc")]
        [InlineData("a\tb\tc" + Date + "x\t1\ty\tz", "a,b c,10-01-02 03:04:05,x,1,y,z")]
        [InlineData("a\tb" + Date + "x\t1\ty\tz\tw", "a,b,10-01-02 03:04:05,x,1,y,z w")]
        [InlineData("a\tb \"c\", d" + Date + "x\t1\ty\tz", "a,\"b \"\"c\"\", d\",10-01-02 03:04:05,x,1,y,z")]
        [InlineData("\"a\"b\tc" + Date + "x\t1\ty\tz", "\"a\"b,c,10-01-02 03:04:05,x,1,y,z")]
        public void AppliesTheConversionRules(string log, string csv) {
            Assert.Equal(new[] { csv }, CSVConverter.ToCSV(log.Split('\n')));
        }
    }
}

/*
 * Tests two support library helpers on files under the temp folder: a round trip of rows through
 * the ';'-separated CSV writer and reader, and a log file that creates its folder and writes
 * timestamped lines.
 */
using System;
using System.IO;
using Ixrora.SupportLib;
using Xunit;

public class SupportLibTests
{
    [Fact]
    public void CsvWriterAndReader_RoundTripQuotedFields()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
        // The using block closes the writer, so the file is complete before it is read.
        using (var writer = new CsvFileWriter(file, ';'))
        {
            // Fields with quotes or the separator must come back unchanged, with the quotes
            // unescaped.
            writer.WriteRow(new CsvRow { "Power", "say \"hi\"", "a;b" });
            writer.WriteRow(new CsvRow { "1", "2" });
        }
        var row = new CsvRow();
        using (var reader = new CsvFileReader(file, ';'))
        {
            Assert.True(reader.ReadRow(row));
            Assert.Equal(new[] { "Power", "say \"hi\"", "a;b" }, row);
            Assert.True(reader.ReadRow(row));
            Assert.Equal(new[] { "1", "2" }, row);
            // ReadRow refills the same row each time and returns false once the rows run out.
            Assert.False(reader.ReadRow(row));
        }
    }

    [Fact]
    public void LogFile_CreatesFolderAndWritesTimestampedLines()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Product");
        string file = Path.Combine(dir, "Log.txt");
        var log = new LogFile(file);
        // Constructing the LogFile alone must create the nested folder, before anything is logged.
        Assert.True(Directory.Exists(dir));
        log.Log("connected");
        log.SaveToFile();
        log.Log("disconnected");
        log.SaveToFile();
        string[] lines = File.ReadAllLines(file);
        // Two Log calls with a save after each must leave exactly two lines, so a save does not
        // write a line twice.
        Assert.Equal(2, lines.Length);
        Assert.EndsWith(" connected", lines[0]);
        Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), lines[1]);
    }
}

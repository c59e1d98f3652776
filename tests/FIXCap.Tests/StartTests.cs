using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using static FIXCap.Tests.TestDatabase;

namespace FIXCap.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReadsConfigLogsAndEndsAtTheLicenceCheck()
        {
            // Create returns the fresh database's folder, and the program is run from there so the
            // test can find FIXCap.log beside it.
            string folder = Create();
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The config folder has to exist before connection.ini is written into it.
            Directory.CreateDirectory(Path.Combine(folder, "config"));
            // The program with the libraries it loads from disk, as in its own output folder.
            foreach (string file in Directory.GetFiles(bin))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            // A one-character line and a line without "=" are skipped.
            File.WriteAllText(Path.Combine(folder, "config", "connection.ini"), File.ReadAllText(Path.Combine(bin, "config", "connection.ini")) + "x\nVerbose\n");

            // UseShellExecute must be false for EnvironmentVariables to be honoured.
            ProcessStartInfo start = new ProcessStartInfo("mono", "FIXCap.exe") { WorkingDirectory = folder, UseShellExecute = false };
            // MONO_IOMAP=all tells Mono to tolerate differences in path case and separators.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // WaitForExit returns false after 60 seconds, which fails the test instead of letting
            // it hang.
            using (Process fixcap = Process.Start(start))
            {
                // With no window open the program ends by itself.
                Assert.True(fixcap.WaitForExit(60000));
            }

            string log = File.ReadAllText(Path.Combine(folder, "FIXCap.log"));
            Assert.Contains("Starting FIXCap ...", log);
            // Upgrader, the first step behind the licence check, never ran.
            Assert.DoesNotContain("Database version", log);
            // The seeded database still reports version 1, in line with the upgrader not having
            // run.
            Assert.Equal("1", new DatabaseConnection().ReadValueFromDB("SELECT Value FROM Parameter WHERE Parameter = 'DBVersion'"));
        }

        [Fact]
        public void LicenseCheckRefusesTheEmptyStoredKeyAndAWrongOne()
        {
            Create();
            LicenseCheck lc = new LicenseCheck();
            // An empty key is refused when no key is stored.
            Assert.False(lc.checkLicense(""));

            // This key is derived from the machine name but is still not an accepted one.
            string wrongKey = new GlobalFunctions().MD5(Environment.MachineName + "_");
            Assert.False(lc.checkLicense(wrongKey));
            new EnvironmentParameters().setParameter("LicenseKey", wrongKey);
            // With the wrong key set as LicenseKey, an empty argument is refused too.
            Assert.False(lc.checkLicense(""));
            // A refused key is not stored.
            Assert.Equal("", new DatabaseConnection().ReadValueFromDB("SELECT Value FROM Parameter WHERE Parameter = 'LicenseKey'"));
        }

        [Fact]
        public void UpgraderBringsAnOldDatabaseTo1000AndLeavesItThere()
        {
            Create();
            DatabaseConnection dbc = new DatabaseConnection();
            // A first run lifts the seeded version to 1000 and adds AutoExecutionMode with the
            // value N.
            new Upgrader().checkDBVersion();
            Assert.Equal("1000", dbc.ReadValueFromDB("SELECT Value FROM Parameter WHERE Parameter = 'DBVersion'"));
            Assert.Equal("N", dbc.ReadValueFromDB("SELECT Value FROM Parameter WHERE Parameter = 'AutoExecutionMode'"));

            // A second run at version 1000 must not insert AutoExecutionMode again, so its row
            // count stays 1.
            new Upgrader().checkDBVersion();
            Assert.Equal("1", dbc.ReadValueFromDB("SELECT COUNT(*) FROM Parameter WHERE Parameter = 'AutoExecutionMode'"));
        }

        [Fact]
        public void DataDictionaryNamesTagsMessagesAndValuesFromTheShippedSpec()
        {
            Create();
            DataDictionary dd = new DataDictionary();
            // The path is relative to the current directory, which Create set to the test binaries
            // folder.
            dd.LoadDataDictionary("FIX44.xml");
            Assert.Equal("OrdStatus", dd.GetTagName("39"));
            Assert.Equal("ExecutionReport", dd.GetTagValueDescription("35", "8"));
            Assert.Equal("FILLED", dd.GetTagValueDescription("39", "2"));
            // An unknown tag gives an empty name, not an exception.
            Assert.Equal("", dd.GetTagName("99999"));
        }

        [Fact]
        public void MessageDescriptionsFollowTheSeededTemplates()
        {
            Create();
            // The dictionary is loaded first so that templates can turn codes such as 54=1 into
            // BUY.
            new DataDictionary().LoadDataDictionary("FIX44.xml");
            GlobalFunctions gf = new GlobalFunctions();
            System.Data.DataTable templates = new DataProvider().getFIXMessageDisplay();

            string order = Fix("8=FIX.4.4", "35=D", "11=ORD1", "55=IBM", "54=1", "38=1500000", "40=2", "44=101.25", "10=000");
            // Here 38=1500000 comes out as 1,500,000 and 40=2 as LIMIT.
            Assert.Equal("Outbound NewOrderSingle: BUY 1,500,000 IBM at 101.25, LIMIT order ORD1", gf.getMessageDescription(order, "Outbound", templates));

            string filled = Fix("8=FIX.4.4", "35=8", "11=ORD1", "39=2", "150=F", "14=1500000", "55=IBM", "6=101.25", "10=000");
            Assert.Equal("Inbound ExecutionReport: order ORD1 is FILLED, 1,500,000 IBM at 101.25", gf.getMessageDescription(filled, "Inbound", templates));

            // No row for OrdStatus 6, so the general ExecutionReport row applies.
            string pending = Fix("8=FIX.4.4", "35=8", "11=ORD1", "39=6", "150=6", "10=000");
            Assert.Equal("Inbound ExecutionReport: order ORD1 is PENDING_CANCEL (PENDING_CANCEL)", gf.getMessageDescription(pending, "Inbound", templates));

            // A message type with no template row gives an empty description.
            Assert.Equal("", gf.getMessageDescription(Fix("8=FIX.4.4", "35=V", "10=000"), "Inbound", templates));
        }

        [Fact]
        public void FIXTextIsSplitIntoTagsAndWholeMessages()
        {
            GlobalFunctions gf = new GlobalFunctions();
            string message = Fix("8=FIX.4.4", "35=D", "5=X", "10=123");
            // Tag 5 is not found inside 35=.
            Assert.Equal("X", gf.GetTagValue("5", message));
            // A tag that is absent gives an empty string.
            Assert.Equal("", gf.GetTagValue("55", message));
            Assert.True(gf.IsFIXMessage(message));
            // Text without FIX fields is not taken for a FIX message.
            Assert.False(gf.IsFIXMessage("GET / HTTP/1.1"));
            Assert.True(gf.IsFullMessage(message));
            // The checksum field is not closed yet, or not there: 110= is another tag.
            Assert.False(gf.IsFullMessage(message.Substring(0, message.Length - 1)));
            Assert.False(gf.IsFullMessage(Fix("8=FIX.4.4", "35=D", "110=100")));
        }
    }
}

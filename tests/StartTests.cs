/*
 * Checks start-up, the speed display and saved settings against a new database for each test.
 * Start points XDG_DATA_HOME at a new temporary folder, lets Program build the connection string
 * and, unless told not to, run checkConnection, and returns that string. Query reads one value
 * back with @day bound to today's date, which the tests compare with what Form1 shows or saved.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using Net_Speed_Checker;
using Xunit;

// One class, so the tests, each with its own XDG_DATA_HOME, run one at a time.
public class StartTests
{
    static string dataHome;

    static string Start(bool check = true)
    {
        dataHome = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        Program.buildConString();
        if (check)
            Program.checkConnection();
        return Program.conString;
    }

    static long Query(string conString, string sql)
    {
        using (SqlCeConnection conn = new SqlCeConnection(conString))
        {
            conn.Open();
            using (SqlCeCommand command = new SqlCeCommand(sql, conn))
            {
                command.Parameters.AddWithValue("@day", DateTime.Now.ToString("yyyy-MM-dd"));
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }
    }

    [Fact]
    public void FirstStartCopiesTemplateAndSecondKeepsIt()
    {
        // Start(false) skips checkConnection. A second buildConString must give the same string
        // and keep the inserted row (used 5) in the copied file.
        string conString = Start(false);
        string copy = Path.Combine(dataHome, "Net Speed Checker DB", "NetSpeedChecker.sdf");
        Assert.StartsWith("DataSource=" + copy + ";", conString);
        Query(conString, "INSERT INTO usageTable (day, used) VALUES (@day, 5)");
        Program.buildConString();
        Assert.Equal(conString, Program.conString);
        Assert.Equal(5, Query(conString, "SELECT used FROM usageTable"));
    }

    [Fact]
    public void CheckConnectionAddsColumnsOnce()
    {
        string conString = Start();
        // A second call must leave the defaults alone: notifi 1 and no row with a limit.
        Program.checkConnection();
        Assert.Equal(1, Query(conString, "SELECT notifi FROM dataTable"));
        Assert.Equal(0, Query(conString, "SELECT COUNT(limit) FROM usageTable"));
    }

    [Fact]
    public void TwoReadingsShowSpeeds()
    {
        Form1 form = new Form1(Start());
        // The first reading is only the baseline: 4072 − 1000 = 3072 bytes is 3.00 KB/s, and 5512
        // − 5000 = 512 bytes is 0.50 KB/s.
        form.updateSpeed(1000, 5000);
        form.updateSpeed(4072, 5512);
        Assert.Equal("Download: 3.00 KB/s", form.downloadLabel.Text);
        Assert.Equal("Upload: 0.50 KB/s", form.uploadLabel.Text);
    }

    [Fact]
    public void UsageIsRecordedAndReloaded()
    {
        string conString = Start();
        Form1 form = new Form1(conString);
        form.updateSpeed(0, 0);
        // The two deltas are 2 MiB and 1 MiB, which gives 3,145,728 bytes. A new form reloads that
        // total as 3.00 MB.
        form.updateSpeed(1048576, 1048576);
        form.updateSpeed(2097152, 1048576);
        Assert.Equal(3145728, Query(conString, "SELECT used FROM usageTable WHERE day = @day"));
        Assert.Equal("Today's usage: 3.00 MB", new Form1(conString).usageLabel.Text);
    }

    [Fact]
    public void CheckBoxIsSaved()
    {
        string conString = Start();
        // The loaded flag is 1, so clearing the box fires CheckedChanged, which stores 0.
        new Form1(conString).notifiCheckBox.Checked = false;
        Assert.Equal(0, Query(conString, "SELECT notifi FROM dataTable"));
    }

    [Fact]
    public void LimitIsSavedAndStaysInForceNextDay()
    {
        string conString = Start();
        // Changing the value inserts today's row with limit 250. Once that row is moved to a past
        // day, the next form reads 250 from the latest day, and setting it inserts a new row for
        // today.
        new Form1(conString).limitUpDown.Value = 250;
        Query(conString, "UPDATE usageTable SET day = '2026-01-01'");
        Assert.Equal(250, new Form1(conString).limitUpDown.Value);
        Assert.Equal(250, Query(conString, "SELECT limit FROM usageTable WHERE day = @day"));
    }
}

/*
 * Shows download and upload speed once a second and keeps a byte count for the current day in a
 * SQL Server Compact database, where usageTable holds one row per day (used bytes and limit) and
 * dataTable holds the notification flag. The constructor loads the flag, the latest limit and
 * today's usage. Each timer tick sums the interface counters for updateSpeed, which turns them
 * into per-second deltas, saves the day's total and warns once a day at the limit. Both setting
 * handlers write straight back, and the limit handler also creates today's row when it is missing.
 */
using System;
using System.Data.SqlServerCe;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace Net_Speed_Checker
{
    public partial class Form1 : Form
    {
        string conString;
        string today;
        long usedToday;
        /// <summary>
        /// A lastReceived of -1 marks that no reading has been taken yet, so updateSpeed treats its
        /// first call as a baseline.
        /// </summary>
        long lastReceived = -1, lastSent;
        /// <summary>
        /// Day for which the limit warning was already shown, so it appears at most once a day.
        /// </summary>
        string limitShownDay;

        public Form1(string conString)
        {
            InitializeComponent();
            this.conString = conString;
            today = DateTime.Now.ToString("yyyy-MM-dd");

            using (SqlCeConnection conn = new SqlCeConnection(conString))
            {
                conn.Open();
                using (SqlCeCommand command = new SqlCeCommand("SELECT notifi FROM dataTable", conn))
                {
                    // Setting Checked raises notifiCheckBox_CheckedChanged when the value changes,
                    // so conString must already be set.
                    notifiCheckBox.Checked = Convert.ToInt32(command.ExecuteScalar()) == 1;
                }
                // The latest day's limit stays in force; a change saves it to today's row.
                using (SqlCeCommand command = new SqlCeCommand("SELECT limit FROM usageTable WHERE day = (SELECT MAX(day) FROM usageTable)", conn))
                {
                    // No row gives null, which Convert.ToDecimal turns into 0 (no limit). A
                    // nonzero value raises limitUpDown_ValueChanged, which copies it to today's
                    // row or inserts that row with used 0, because usedToday is not loaded yet.
                    limitUpDown.Value = Convert.ToDecimal(command.ExecuteScalar());
                }
                using (SqlCeCommand command = new SqlCeCommand("SELECT used FROM usageTable WHERE day = @day", conn))
                {
                    command.Parameters.AddWithValue("@day", today);
                    usedToday = Convert.ToInt64(command.ExecuteScalar());
                }
            }
            usageLabel.Text = string.Format("Today's usage: {0:0.00} MB", usedToday / 1048576.0);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            long received = 0, sent = 0;
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPv4InterfaceStatistics stats = ni.GetIPv4Statistics();
                received += stats.BytesReceived;
                sent += stats.BytesSent;
            }
            updateSpeed(received, sent);
        }

        // Takes the byte totals read each second; the first reading only sets the starting point.
        internal void updateSpeed(long received, long sent)
        {
            // With a one-second timer the difference is bytes per second: readings 1000 then 4072
            // give 3072 bytes, shown as 3.00 KB/s. Math.Max turns a drop in the totals into 0
            // rather than a negative speed.
            long down = Math.Max(0, received - lastReceived), up = Math.Max(0, sent - lastSent);
            // Tested before lastReceived is overwritten; the first delta is measured from -1 and
            // discarded.
            bool first = lastReceived < 0;
            lastReceived = received;
            lastSent = sent;
            if (first)
                return;

            downloadLabel.Text = string.Format("Download: {0:0.00} KB/s", down / 1024.0);
            uploadLabel.Text = string.Format("Upload: {0:0.00} KB/s", up / 1024.0);

            string day = DateTime.Now.ToString("yyyy-MM-dd");
            // At a date change the count restarts, and the bytes of the tick that crosses midnight
            // go to the new day.
            if (day != today)
            {
                today = day;
                usedToday = 0;
            }
            usedToday += down + up;
            usageLabel.Text = string.Format("Today's usage: {0:0.00} MB", usedToday / 1048576.0);

            using (SqlCeConnection conn = new SqlCeConnection(conString))
            {
                conn.Open();
                // When today's row does not exist yet, this update changes nothing.
                using (SqlCeCommand command = new SqlCeCommand("UPDATE usageTable SET used = @used WHERE day = @day", conn))
                {
                    command.Parameters.AddWithValue("@used", usedToday);
                    command.Parameters.AddWithValue("@day", today);
                    if (command.ExecuteNonQuery() == 0) // a new day's row, with the limit in force
                        limitUpDown_ValueChanged(this, EventArgs.Empty);
                }
            }

            // The limit is in MB: 250 means 250 × 1048576 = 262,144,000 bytes.
            if (notifiCheckBox.Checked && limitUpDown.Value > 0 && usedToday >= limitUpDown.Value * 1048576 && limitShownDay != today)
            {
                // Recorded before the box opens: MessageBox.Show keeps the message loop running,
                // so later ticks would otherwise open another box.
                limitShownDay = today;
                MessageBox.Show("Today's data usage has reached the daily limit.", "Net Speed Checker", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void notifiCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            using (SqlCeConnection conn = new SqlCeConnection(conString))
            {
                conn.Open();
                using (SqlCeCommand command = new SqlCeCommand("UPDATE dataTable SET notifi = @notifi", conn))
                {
                    command.Parameters.AddWithValue("@notifi", notifiCheckBox.Checked ? 1 : 0);
                    command.ExecuteNonQuery();
                }
            }
        }

        private void limitUpDown_ValueChanged(object sender, EventArgs e)
        {
            using (SqlCeConnection conn = new SqlCeConnection(conString))
            {
                conn.Open();
                using (SqlCeCommand command = new SqlCeCommand("UPDATE usageTable SET limit = @limit WHERE day = @day", conn))
                {
                    command.Parameters.AddWithValue("@limit", (int)limitUpDown.Value);
                    command.Parameters.AddWithValue("@day", today);
                    // Today's row existed and now holds the new limit; otherwise the row is
                    // created below with the usage counted so far.
                    if (command.ExecuteNonQuery() > 0)
                        return;
                }
                using (SqlCeCommand command = new SqlCeCommand("INSERT INTO usageTable (day, used, limit) VALUES (@day, @used, @limit)", conn))
                {
                    command.Parameters.AddWithValue("@day", today);
                    command.Parameters.AddWithValue("@used", usedToday);
                    command.Parameters.AddWithValue("@limit", (int)limitUpDown.Value);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}

/*
 * Keeps a working copy of the download sources. Add and Remove each change that copy, save the
 * whole list and rebuild the ListView from it, so rows and copy keep the same order. Update runs
 * the download synchronously on the UI thread and writes progress into the read-only status box,
 * so the window can't respond until it returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace welrelia.Selvenix
{
    /// <summary>
    /// The download sources, each change saved at once, and the update that downloads them into the
    /// satellite data file while its status box shows the progress.
    /// </summary>
    public class UpdateDataForm : Form
    {
        private List<DataSource> _sources;
        private ListView _list = new ListView();
        private TextBox _description = new TextBox();
        private TextBox _url = new TextBox();
        private TextBox _status = new TextBox();

        public UpdateDataForm()
        {
            Text = "Update Data";
            ClientSize = new Size(600, 440);
            _list.SetBounds(10, 10, 580, 150);
            _list.View = View.Details;
            _list.FullRowSelect = true;
            _list.Columns.Add("Description", 150);
            _list.Columns.Add("URL", 410);
            Controls.Add(_list);
            MainForm.AddField(this, "Description", _description, 10, 165, 150);
            MainForm.AddField(this, "URL", _url, 170, 165, 250);
            MainForm.AddButton(this, "Add", 425, 182, Add_Click);
            MainForm.AddButton(this, "Remove", 510, 182, Remove_Click);
            MainForm.AddButton(this, "Update", 10, 220, Update_Click);
            CancelButton = MainForm.AddButton(this, "Close", 510, 220, delegate { Close(); });
            _status.Multiline = true;
            _status.ReadOnly = true;
            _status.ScrollBars = ScrollBars.Vertical;
            _status.SetBounds(10, 250, 580, 180);
            Controls.Add(_status);
            _sources = new List<DataSource>(DataManager.LoadDataSources());
            FillList();
        }

        private void FillList()
        {
            _list.Items.Clear();
            foreach (DataSource source in _sources)
            {
                // ListViewItems supplies the description and then the URL, filling the two
                // columns.
                _list.Items.Add(new ListViewItem(source.ListViewItems));
            }
        }

        private void Add_Click(object sender, EventArgs e)
        {
            // A blank URL adds nothing, while a blank description is allowed.
            if (_url.Text.Trim() == "") return;
            _sources.Add(new DataSource(_description.Text.Trim(), _url.Text.Trim()));
            SaveSources();
            _description.Text = "";
            _url.Text = "";
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            if (_list.SelectedIndices.Count == 0) return;
            // The row index equals the list index because FillList adds rows in list order; only
            // the first selected row is removed.
            _sources.RemoveAt(_list.SelectedIndices[0]);
            SaveSources();
        }

        private void SaveSources()
        {
            DataManager.SaveDataSources(_sources.ToArray());
            FillList();
        }

        private void Update_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Each update uses a new DataManager. The tests show that a failed download leaves the
            // existing data file in place.
            new DataManager().Update(_status);
            Cursor = Cursors.Default;
        }
    }
}

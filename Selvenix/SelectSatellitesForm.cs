/*
 * Lists every satellite in the data file with the tracked ones ticked. OK saves the full names of
 * the ticked items in list order as the new selection, so a saved prefix such as ISS comes back as
 * the full, padded name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace welrelia.Selvenix
{
    /// <summary>
    /// Every satellite of the data file, the ones now tracked checked; OK saves the checked names.
    /// </summary>
    public class SelectSatellitesForm : Form
    {
        private CheckedListBox _list = new CheckedListBox();

        public SelectSatellitesForm()
        {
            Text = "Select Satellites";
            ClientSize = new Size(320, 440);
            _list.SetBounds(10, 10, 300, 385);
            _list.CheckOnClick = true;
            Controls.Add(_list);
            Button ok = MainForm.AddButton(this, "OK", 145, 405, Ok_Click);
            CancelButton = MainForm.AddButton(this, "Cancel", 230, 405, delegate { Close(); });
            AcceptButton = ok;

            int available;
            Satellite[] current = DataManager.LoadCurrentSatellites(out available);
            // Null means there is no data file: a message line replaces the list and OK is
            // disabled, so an empty selection can't be saved over the old one.
            if (current == null)
            {
                _list.Items.Add("No satellite data: please update the data first.");
                ok.Enabled = false;
                return;
            }
            _list.Items.AddRange(DataManager.LoadAvailableSats());
            // LoadCurrentSatellites takes the first satellite that a name matches, so check that one.
            foreach (Satellite sat in current)
            {
                _list.SetItemChecked(_list.FindStringExact(sat.Name), true);
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            List<string> names = new List<string>();
            // The items are the Satellite objects themselves, so the cast holds.
            foreach (Satellite sat in _list.CheckedItems)
            {
                names.Add(sat.Name);
            }
            DataManager.SaveCurrentSatellites(names.ToArray());
            Close();
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace MotionAddon
{
    public partial class DAddJoint : Form
    {
        ACMExplorer M_E = (ACMExplorer)(ACMInterface.aACMExplorer);
            
        public DAddJoint()
        {
            InitializeComponent();
            
        }

        private void loadMarker()
        {
            // Clearing first keeps a repeated load from duplicating entries.
            MarkerlistBox.Items.Clear();
            MarkerIComboBox.Items.Clear();
            MarkerJComboBox.Items.Clear();
            CB_JointType.Items.Clear();
            // An exception anywhere here leaves the lists partly filled, possibly without the
            // joint types, which are added last.
            try {
                             
                //add the markers of the assembly in the list
                foreach (ACMMarker aACMMarker in ACMExplorer.aACMAssembly.cACMMarker)
                {

                    MarkerlistBox.Items.Add(aACMMarker.Name);
                    MarkerIComboBox.Items.Add(aACMMarker.Name);
                    MarkerJComboBox.Items.Add(aACMMarker.Name);
                }
                //then the markers of all the parts in the list
                foreach (ACMPart aACMPart in ACMExplorer.aACMAssembly.cACMPart)
                {
                    foreach (ACMMarker aACMMarker in aACMPart.cACMMarker)
                    {
                        MarkerlistBox.Items.Add(aACMMarker.Name);
                        MarkerIComboBox.Items.Add(aACMMarker.Name);
                        MarkerJComboBox.Items.Add(aACMMarker.Name);

                    }
                }


                //Add the joints type
                CB_JointType.Items.Add("Fixed");
                CB_JointType.Items.Add("RevoluteZ");

            }
            catch
            {

            }
        }
        private void AddJointDialog_Load(object sender, EventArgs e)
        {
            loadMarker();
        }

        private void MarkerlistBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // The menu opens only when an entry is selected, so the menu handlers read a
                // non-null SelectedItem.
                if (MarkerlistBox.SelectedItem != null)
                {
                    Point point = new Point(e.X, e.Y);
                    MarkerListMenu.Show(MarkerlistBox, point);
                }
            }
        }

        private void markerIMenuItem_Click(object sender, EventArgs e)
        {
            // Setting Text rather than SelectedItem means the box holds whatever string was copied
            // or typed.
            MarkerIComboBox.Text = MarkerlistBox.SelectedItem.ToString();
        }

        private void markerJMenuItem_Click(object sender, EventArgs e)
        {
            MarkerJComboBox.Text = MarkerlistBox.SelectedItem.ToString();
        }

                
        private void AddButton_Click(object sender, EventArgs e)
        {
            // Only emptiness is checked, so the default name text "Enter a name" passes.
            if (JointNameTBox.Text != "" && MarkerIComboBox.Text != ""
                && MarkerJComboBox.Text != "" && CB_JointType.Text != "")
            {
                M_E.AddACMJoint(JointNameTBox.Text, MarkerIComboBox.Text, MarkerJComboBox.Text, CB_JointType.Text);
            }
            
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    
    }
}

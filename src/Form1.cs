/*
 * Windows form that passes the chosen mode and the two typed paths to Program's checks and
 * converter, then shows the converter's message or the refusal.
 */
using System;
using System.Windows.Forms;

namespace FFEDIT_Sub
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            Program.mode = rbCompress.Checked ? "comp" : "uncomp";
            string res = Program.validParams(txtInput.Text, txtOutput.Text, Program.mode);
            // An empty string from validParams means all checks passed; any other text is the
            // reason for refusing.
            if (res == "")
            {
                Program.checkOutputFolder(txtOutput.Text);
                lblResult.Text = Program.convertFile(txtInput.Text, txtOutput.Text, Program.mode);
            }
            else
            {
                MessageBox.Show(res + "\n\n" + "Action aborted.");
            }
        }
    }
}

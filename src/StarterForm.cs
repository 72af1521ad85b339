using System;
using System.IO;
using System.Windows.Forms;
using calrivex.TextHelper;

namespace PrintReceiverStarter
{
    /// <summary>
    /// Receiver window of one print job
    /// </summary>
    public partial class StarterForm : Form
    {
        private string workFile;

        public StarterForm(string file)
        {
            InitializeComponent();
            workFile = file;
            this.Text = TextHelper.GetText(Program.SECTIONS[(int)Program.SECTIONINDEX.APPLICATION], "TITLE");
            labelMessage.Text = TextHelper.GetText(Program.SECTIONS[(int)Program.SECTIONINDEX.INFORMATION], "MESSAGE")
                + Environment.NewLine + file;
        }

        private void StarterForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            DeleteWorkFile(workFile);
        }

        /// <summary>
        /// Delete the job file; a failure is passed on to the caller
        /// </summary>
        public static void DeleteWorkFile(string file)
        {
            File.Delete(file);
        }
    }
}

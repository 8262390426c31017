/*
 * A dialog that collects a recipient, a subject and a message. Send sets DialogResult to OK and
 * closes the form, and the caller then reads the three properties.
 */
using System;
using System.Windows.Forms;
using ObnoTor;

namespace LienSGBDM.UIs
{
  public partial class SendMailWindow : VForm
  {
    public String Mail { get { return vTextBox1.Text; } }
    public String Subject { get { return vTextBox2.Text; } }
    public String Message { get { return vTextBox3.Text; } }

    public SendMailWindow()
    {
      InitializeComponent();
    }

    private void vButtonSend_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
      Close();
    }
  }
}

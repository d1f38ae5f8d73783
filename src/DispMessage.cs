/*
 * A small status window: a caller sets a prefix with SetMsg, then calls ShowMessage to fill both
 * labels and repaint them at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NormalOneVar
{
    public class DispMessage : Form
    {
        private Label label1;
        private Label label2;
        private Container components;

        public string msg;

        public DispMessage()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new Point(48, 38);
            this.label1.Name = "label1";
            this.label1.Size = new Size(46, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(49, 81);
            this.label2.Name = "label2";
            this.label2.Size = new Size(35, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "label2";
            // 
            // DispMessage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(438, 135);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "DispMessage";
            this.Text = "DispMessage";
            this.Load += new EventHandler(this.DispMessage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void SetMsg(string str)
        {
            msg = str + ": ";
        }
        /// <summary>
        /// Update plus DoEvents repaint while the caller keeps the UI thread busy. Load clears msg,
        /// so call SetMsg after the form is shown; SetMsg("Step") then ShowMessage("3","x") shows
        /// "Step: 3".
        /// </summary>
        public void ShowMessage(string s,string s2)
        {
            label1.Text = msg + s;
            label2.Text = s2;
            this.Update();
            Application.DoEvents();
        }

        private void DispMessage_Load(object sender, System.EventArgs e)
        {
            msg = "";

        }
    }
}

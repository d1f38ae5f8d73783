using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormalOneVar
{
	public unsafe partial class MyForm : System.Windows.Forms.Form
	{
	    public MyForm()
	    {
	        //
	        // Required for Windows Form Designer support
	        //
	        InitializeComponent();
	    }


		protected override void Dispose( bool disposing )
		{
		    /// <summary>
		    /// Clean up any resources being used.
		    /// </summary>
			if(disposing)
			{
				try
				{
				if (components != null) 
				{
					components.Dispose();
				}
				}
				finally
				{
				base.Dispose(disposing);
				}
			}
			else
			{
				base.Dispose(disposing);
			}
		}


		Button buttonGO;
		OpenFileDialog openFileDialog1;
		SaveFileDialog saveFileDialog1;
		Label label1;
		Button buttonClose;
		System.ComponentModel.Container components;
		private void InitializeComponent() {
		    buttonGO = new System.Windows.Forms.Button();
		    openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
		    saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
		    label1 = new System.Windows.Forms.Label();
		    buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
		    this.buttonGO.Location = new System.Drawing.Point(37, 117);
		    this.buttonGO.Name = "buttonGO";
		    this.buttonGO.Size = new System.Drawing.Size(75, 23);
		    this.buttonGO.TabIndex = 0;
		    this.buttonGO.Text = "GO";
		    this.buttonGO.UseVisualStyleBackColor = true;
		    this.buttonGO.Click += new System.EventHandler(this.buttonGO_Click);
		    openFileDialog1.FileName = "openFileDialog1";
		    this.label1.AutoSize = true;
		    this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
		    this.label1.Location = new System.Drawing.Point(48, 56);
		    this.label1.Name = "label1";
		    this.label1.Size = new System.Drawing.Size(188, 16);
		    this.label1.TabIndex = 2;
		    this.label1.Text = "GO ボタンをクリックして下さい";
		    this.buttonClose.Location = new System.Drawing.Point(161, 117);
		    this.buttonClose.Name = "buttonClose";
		    this.buttonClose.Size = new System.Drawing.Size(75, 23);
		    this.buttonClose.TabIndex = 3;
		    this.buttonClose.Text = "Close";
		    this.buttonClose.UseVisualStyleBackColor = true;
		    this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.ClientSize = new System.Drawing.Size(284, 262);
		    this.Controls.Add(this.buttonClose);
		    this.Controls.Add(this.label1);
		    this.Controls.Add(this.buttonGO);
		    this.Name = "MyForm";
		    this.Text = "MyForm";
		    this.ResumeLayout(false);
		    this.PerformLayout();
		}


		void buttonClose_Click (object sender, System.EventArgs e)
		{
			this.Close();
		}


		/// <summary>
		/// Returns the pos-th non-empty field counting from 0, splitting on space, tab, comma,
		/// slash and '腀'; repeated separators are skipped, and "" comes back when there are too few
		/// fields.
		/// </summary>
		string SeekStr (string str, int pos)
		{
		    int I, N;
		    string[] StrList;
		    string RStr = "";
		
		    char[] SS;

		    SS = new char[5];
		    SS[0] = ' ';
		    SS[1] = '\t';
		    SS[2] = ',';
		    SS[3] = '腀';
		    SS[4] = '/';
		    StrList = str.Split(SS[0], SS[1], SS[2], SS[3], SS[4]);
		    int Len = StrList.Length;
		    N = -1;
		    I = 0;
		    while (true)
		    {
		        if (StrList[I].Length > 0)
		            N = N + 1;

		        I = I + 1;
		        if (N == pos)
		        {
		            RStr = StrList[I - 1];
		            break;
		        }

		        if (I >= Len)
		            break;
		    }

		    return RStr;
		}


		/// <summary>
		/// Proposal scale factor steering acceptance into 0.3 to 0.5, equal to 1 at both edges: 0.6
		/// gives 2.8, 0.1 gives 1/7; ck counts the out-of-range calls.
		/// </summary>
		double scale_sgm (double acpt_r, int *ck)
		{
		    double a;

		    a = 1.0;
		    if (acpt_r > 0.5)
		    {
		        a = (acpt_r - 0.5) * 9.0 * 2.0 + 1.0;
		        *ck = *ck + 1;
		    }
		    else
		        if (acpt_r < 0.3)
		    {
		        a = 1.0 / ((0.3 - acpt_r) * 9.0 / 0.3 + 1.0);
		        *ck = *ck + 1;
		    }

		    return a;
		}
	}
}

/*
 * Provides the window whose GO button picks a data file and a result file and then runs the
 * estimation in Go. Go parses every number in the data file, runs short pilot chains that rescale
 * both proposal widths until the acceptance rates settle, then one long chain whose kept draws are
 * sorted into Module1.u and Module1.v. It appends a summary to the result file and opens the two
 * graph dialogs while the same writer is still open, so they can add to that file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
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


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		/// STAThread is needed because Windows Forms and its file dialogs run in a single-threaded
		/// apartment.
		/// </summary>
		[STAThread]
		static void Main ()
		{
		    Application.Run(new MyForm());
		}


		void buttonGO_Click (object sender, System.EventArgs e)
		{
		    if (openFileDialog1.ShowDialog() == DialogResult.Cancel)
		        return;

		    // The graphs append to the result file, so choosing an existing one asks nothing.
		    saveFileDialog1.OverwritePrompt = false;
		    if (saveFileDialog1.ShowDialog() == DialogResult.Cancel)
		        return;

		    Go(openFileDialog1.FileName, saveFileDialog1.FileName);
		}


		/// <summary>
		/// Estimates mu and sgm from the numbers in the file dataName, appends what it finds to the
		/// file resultName and shows both posterior plots.
		/// </summary>
		internal void Go (string dataName, string resultName)
		{
		    const int NPilot = 1000;
		    const int NBurn = 1000;
		    const int NSimu = NBurn + Module1.GAUSS;
		    System.Collections.Generic.List<double> data = new System.Collections.Generic.List<double>();
		    string line, s;

		    using (StreamReader sr = new StreamReader(dataName))
		    {
		        // SeekStr returns "" once k passes the last token, which ends the inner loop; a
		        // line with no tokens adds nothing.
		        while ((line = sr.ReadLine()) != null)
		            for (int k = 0; (s = SeekStr(line, k)) != ""; k++)
		                data.Add(Double.Parse(s));
		    }

		    int n = data.Count;
		    double m0 = data.Average();
		    // The sample mean and standard deviation start both chains, and sd0/sqrt(n), the
		    // standard error of the mean, is the first width of both proposals.
		    double sd0 = Math.Sqrt(data.Sum(x => (x - m0) * (x - m0)) / (n - 1));
		    double GenMuSgm = sd0 / Math.Sqrt(n);
		    double GenSDSgm = GenMuSgm;
		    double* X = (double*)Marshal.AllocHGlobal(n * sizeof(double));
		    Marshal.Copy(data.ToArray(), 0, (IntPtr)X, n);

		    // Pilot chains, each on another part of the random stream, until both acceptance rates
		    // lie within 0.3 to 0.5.
		    int jump = 0;
		    int ck;
		    do
		    {
		        ck = 0;
		        using (MCMC mc = new MCMC())
		        {
		            mc.Init(jump++, n, X, NPilot, m0, sd0, GenMuSgm, GenSDSgm);
		            mc.do_mcmc();
		            // Each call adds one to ck when its rate is out of range, so the loop ends
		            // only when both rates are in range; the widths are rescaled either way, by 1
		            // when in range.
		            GenMuSgm = GenMuSgm * scale_sgm((double)mc.acpt_mean / NPilot, &ck);
		            GenSDSgm = GenSDSgm * scale_sgm((double)mc.acpt_sd / NPilot, &ck);
		        }
		    }
		    while (ck != 0);

		    double rmu, rsd, pmu, psd;
		    using (MCMC mc = new MCMC())
		    {
		        mc.Init(jump, n, X, NSimu, m0, sd0, GenMuSgm, GenSDSgm);
		        mc.do_mcmc();
		        rmu = (double)mc.acpt_mean / NSimu;
		        rsd = (double)mc.acpt_sd / NSimu;
		        // Slot 0 is the start value and slots 1 to NBurn are burn-in, so NBurn+1 starts
		        // the GAUSS kept draws, which end exactly at slot NSimu.
		        Module1.u = Keep(mc.mean + NBurn + 1, Module1.u, out pmu);
		        Module1.v = Keep(mc.sd + NBurn + 1, Module1.v, out psd);
		    }
		    Marshal.FreeHGlobal((IntPtr)X);

		    // Opened with append set to true, so each run adds to earlier results.
		    using (StreamWriter fout = new StreamWriter(resultName, true))
		    {
		        fout.WriteLine(dataName);
		        fout.WriteLine("n = " + n.ToString());
		        fout.WriteLine("GenMuSgm = " + GenMuSgm.ToString());
		        fout.WriteLine("GenSDSgm = " + GenSDSgm.ToString());
		        fout.WriteLine("acpt(mu) = " + rmu.ToString("F3"));
		        fout.WriteLine("acpt(sgm) = " + rsd.ToString("F3"));
		        fout.WriteLine("Mean(mu) = " + pmu.ToString("F5"));
		        fout.WriteLine("Mean(sgm) = " + psd.ToString("F5"));

		        using (GraphMu gm = new GraphMu())
		        {
		            gm.fout = fout;
		            gm.ShowDialog();
		        }
		        using (GraphSgm gs = new GraphSgm())
		        {
		            gs.fout = fout;
		            gs.ShowDialog();
		        }
		    }
		}


		/// <summary>
		/// Frees old and returns a new buffer holding the GAUSS draws at draws sorted ascending, with
		/// their mean in avg.
		/// </summary>
		static double* Keep (double* draws, double* old, out double avg)
		{
		    double[] a = new double[Module1.GAUSS];
		    Marshal.Copy((IntPtr)draws, a, 0, Module1.GAUSS);
		    Array.Sort(a);
		    avg = a.Average();
		    if (old != null)
		        Marshal.FreeHGlobal((IntPtr)old);
		    double* p = (double*)Marshal.AllocHGlobal(Module1.GAUSS * sizeof(double));
		    Marshal.Copy(a, 0, (IntPtr)p, Module1.GAUSS);
		    return p;
		}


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
		    // Consecutive separators give empty pieces, which the loop skips; for "1, 2" the
		    // pieces are "1", "" and "2", so pos 1 gives "2".
		    StrList = str.Split(SS);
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

		    // Returns "" when fewer than pos+1 non-empty pieces exist.
		    return RStr;
		}


		/// <summary>
		/// Returns the factor for a proposal width from its acceptance rate: rates above 0.5 widen
		/// it, for example 0.6 gives 0.1*18+1 = 2.8; rates below 0.3 narrow it, for example 0.2
		/// gives 1/(0.1*30+1) = 0.25; rates from 0.3 to 0.5 give 1 and leave ck unchanged.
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

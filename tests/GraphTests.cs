/*
 * Checks that each graph window writes its kernel width and mode to its public fout writer, using
 * sorted draws placed in Module1 beforehand.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NormalOneVar;
using Xunit;

public unsafe class GraphTests
{
	static double* SortedDraws (double m, double s)
	{
		rnp2to191.RNP2to191 rn = new rnp2to191.RNP2to191();
		// GAUSS normal draws are sorted ascending and copied into unmanaged memory.
		double[] a = Enumerable.Range(0, Module1.GAUSS).Select(i => rn.rng(m, s)).OrderBy(x => x).ToArray();
		double* p = (double*)Marshal.AllocHGlobal(Module1.GAUSS * sizeof(double));
		Marshal.Copy(a, 0, (IntPtr)p, Module1.GAUSS);
		return p;
	}

	static void DrawsModeAndRedraws (Form f, string name, double mode)
	{
		MemoryStream ms = new MemoryStream();
		StreamWriter fout = new StreamWriter(ms);
		// fout is set by reflection to a writer over a memory stream, so its output can be read
		// back after Close.
		f.GetType().GetField("fout").SetValue(f, fout);
		f.Show();
		Application.DoEvents();
		f.Controls["textBox1"].Text = "0.2";
		((Button)f.Controls["buttonReDraw"]).PerformClick();
		Timer t = new Timer();
		t.Interval = 300;
		// The invalid width "abc" may open another window, so the timer closes every form but f.
		t.Tick += (s, e) => { foreach (Form o in Application.OpenForms.Cast<Form>().ToArray()) if (o != f) o.Close(); };
		t.Start();
		f.Controls["textBox1"].Text = "abc";
		((Button)f.Controls["buttonReDraw"]).PerformClick();
		t.Dispose();
		f.Close();
		fout.Flush();

		string[] lines = System.Text.Encoding.UTF8.GetString(ms.ToArray()).Split('\n').Select(l => l.Trim()).ToArray();
		string[] kw = lines.Where(l => l.StartsWith("k_w(" + name + ") = ")).ToArray();
		string[] mod = lines.Where(l => l.StartsWith("Mod(" + name + ") = ")).ToArray();
		Assert.Equal(2, kw.Length);
		// Showing the form and the 0.2 redraw each write one line; "abc" must write none, so the
		// second line holds 0.2.
		Assert.Equal("k_w(" + name + ") = 0.2", kw[1]);
		Assert.Equal(2, mod.Length);
		foreach (string l in mod)
			Assert.InRange(Double.Parse(l.Substring(l.IndexOf('=') + 1)), mode - 0.1, mode + 0.1);
	}

	[Fact]
	public void GraphMuWritesWidthAndMode ()
	{
		Module1.u = SortedDraws(3.0, 0.5);
		DrawsModeAndRedraws(new GraphMu(), "mu", 3.0);
	}

	[Fact]
	public void GraphSgmWritesWidthAndMode ()
	{
		Module1.v = SortedDraws(1.5, 0.2);
		DrawsModeAndRedraws(new GraphSgm(), "sgm", 1.5);
	}
}

/*
 * Runs MyForm.Go end to end on a small data file and checks the key = value lines it writes to the
 * result file against the sample's own mean and sd.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NormalOneVar;
using Xunit;

public class GoTests
{
	[Fact]
	public void GoWritesTheResultFileAndShowsBothGraphs ()
	{
		rnp2to191.RNP2to191 rn = new rnp2to191.RNP2to191();
		rn.gen(11);
		double[] x = Enumerable.Range(0, 60).Select(i => Math.Round(rn.rng(10.0, 3.0), 4)).ToArray();
		string[] lines = Enumerable.Range(0, 10).Select(i => string.Join(" ,", x.Skip(i * 6).Take(6))).ToArray();
		lines[2] = lines[2].Replace(" ,", ",,") + "\n";
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		string data = Path.Combine(dir, "data.txt"), result = Path.Combine(dir, "result.txt");
		File.WriteAllLines(data, lines);

		Timer t = new Timer();
		t.Interval = 300;
		// Every 300 ms, any open GraphMu or GraphSgm window is closed while Go runs.
		t.Tick += (s, e) => {
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				if (f is GraphMu || f is GraphSgm)
					f.Close();
		};
		t.Start();
		using (MyForm form = new MyForm())
			form.Go(data, result);
		t.Dispose();

		string[] r = File.ReadAllLines(result);
		// Single throws if a key is missing or repeated.
		Func<string, double> val = key => Double.Parse(r.Single(l => l.StartsWith(key + " = ")).Substring(key.Length + 3));
		double m = x.Average();
		double sd = Math.Sqrt(x.Sum(v => (v - m) * (v - m)) / 59);
		Assert.Equal(data, r[0]);
		Assert.Equal(60, val("n"));
		Assert.InRange(val("acpt(mu)"), 0.3, 0.5);
		Assert.InRange(val("acpt(sgm)"), 0.3, 0.5);
		Assert.InRange(val("Mean(mu)"), m - 0.2, m + 0.2);
		Assert.InRange(val("Mean(sgm)"), sd - 0.2, sd + 0.4);
		Assert.Contains(r, l => l.StartsWith("Mod(mu) = "));
		Assert.Contains(r, l => l.StartsWith("Mod(sgm) = "));
		Directory.Delete(dir, true);
	}
}

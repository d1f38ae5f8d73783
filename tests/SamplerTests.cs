/*
 * Runs MCMC on 200 values drawn with mean 5 and sd 2 and checks where its draws settle; also
 * checks Module1.ca against closed-form Gaussian values.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using NormalOneVar;
using Xunit;

// The tests share Module1 and the windows, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class SamplerTests
{
	const int N = 200;
	const int NSimu = 6000;

	static double[] Sample ()
	{
		rnp2to191.RNP2to191 rn = new rnp2to191.RNP2to191();
		rn.gen(7);
		return Enumerable.Range(0, N).Select(i => rn.rng(5.0, 2.0)).ToArray();
	}

	static MCMC Run (double[] data, double GenSDSgm)
	{
		double* X = (double*)Marshal.AllocHGlobal(N * sizeof(double));
		Marshal.Copy(data, 0, (IntPtr)X, N);
		MCMC mc = new MCMC();
		// X is freed right after do_mcmc, so every result read later must come from mc's own
		// arrays.
		mc.Init(3, N, X, NSimu, 4.0, 1.5, 0.3, GenSDSgm);
		mc.do_mcmc();
		Marshal.FreeHGlobal((IntPtr)X);
		return mc;
	}

	[Fact]
	public void DrawsCentreOnTheSampleMeanAndSd ()
	{
		double[] data = Sample();
		double m = data.Average();
		double s = Math.Sqrt(data.Sum(x => (x - m) * (x - m)) / (N - 1));
		using (MCMC mc = Run(data, 0.2))
		{
			// Index 0 holds the starting values passed to Init; the 5000 draws after index 1000
			// are averaged.
			Assert.Equal(4.0, mc.mean[0]);
			Assert.Equal(1.5, mc.sd[0]);
			double[] mu = new double[NSimu - 1000], sgm = new double[NSimu - 1000];
			Marshal.Copy((IntPtr)(mc.mean + 1001), mu, 0, mu.Length);
			Marshal.Copy((IntPtr)(mc.sd + 1001), sgm, 0, sgm.Length);
			Assert.InRange(mu.Average(), m - 0.05, m + 0.05);
			Assert.InRange(sgm.Average(), s - 0.05, s + 0.1);
			Assert.InRange(mc.acpt_mean, 1, NSimu - 1);
			Assert.InRange(mc.acpt_sd, 1, NSimu - 1);
		}
	}

	[Fact]
	public void NonPositiveSdIsNeverAccepted ()
	{
		using (MCMC mc = Run(Sample(), 5.0))
		{
			// With GenSDSgm at 5.0, every stored sd from index 0 to NSimu must stay positive, and
			// at most half the moves may be accepted.
			for (int i = 0; i <= NSimu; i++)
				Assert.True(mc.sd[i] > 0.0);
			Assert.InRange(mc.acpt_sd, 1, NSimu / 2);
		}
	}

	[Fact]
	public void KernelIsAGaussianDensity ()
	{
		double* one = stackalloc double[1];
		one[0] = 1.0;
		// One point at 1 with h = 2: x = 1 gives z = 0 and 1/(2√(2π)); x = 3 gives z = 1, a ratio
		// of exp(-0.5).
		Assert.Equal(1.0 / (2.0 * Math.Sqrt(2.0 * Math.PI)), Module1.ca(1.0, one, 1, 2.0), 12);
		Assert.Equal(Math.Exp(-0.5), Module1.ca(3.0, one, 1, 2.0) / Module1.ca(1.0, one, 1, 2.0), 12);

		double* three = stackalloc double[3];
		three[0] = -1.0; three[1] = 0.0; three[2] = 3.0;
		double area = 0.0;
		// A Riemann sum over [-10, 10) in steps of 0.001 must give 1 to four places.
		for (double x = -10.0; x < 10.0; x += 0.001)
			area += Module1.ca(x, three, 3, 0.5) * 0.001;
		Assert.Equal(1.0, area, 4);
	}
}

// Stand-in for the outside random-number library rnp2to191, which can't be had here: only the
// members that MCMC calls, handing on to System.Random with a fixed seed so a run can be repeated.
using System;

namespace rnp2to191
{
	public class RNP2to191
	{
		Random r = new Random(191);

		/// <summary>
		/// Skips k draws, moving to another part of the stream.
		/// </summary>
		public void gen (int k)
		{
			for (int i = 0; i < k; i++)
				r.NextDouble();
		}

		/// <summary>
		/// A uniform draw in [0,1).
		/// </summary>
		public double gen ()
		{
			return r.NextDouble();
		}

		/// <summary>
		/// A normal draw with mean m and sd s (Box-Muller).
		/// </summary>
		public double rng (double m, double s)
		{
			double u1 = 1.0 - r.NextDouble();
			double u2 = r.NextDouble();
			return m + s * Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
		}
	}
}

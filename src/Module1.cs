using System;

namespace NormalOneVar
{
	/// <summary>
	/// The kept draws of mu (u) and sgm (v), each GAUSS long and sorted ascending, that GO fills
	/// and the graph windows plot.
	/// </summary>
	public static unsafe class Module1
	{
		public const int GAUSS = 10000;
		public static double* u;
		public static double* v;

		/// <summary>
		/// Gaussian kernel density estimate at x of the n values at data, with kernel width h.
		/// </summary>
		public static double ca (double x, double* data, int n, double h)
		{
		    double s = 0.0;
		    for (int i = 0; i < n; i++)
		    {
		        double z = (x - data[i]) / h;
		        s = s + Math.Exp(-0.5 * z * z);
		    }

		    return s / (n * h * Math.Sqrt(2.0 * Math.PI));
		}
	}
}

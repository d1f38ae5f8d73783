/*
 * Runs a random-walk Metropolis sampler for the mean and standard deviation of normally
 * distributed data, updating the mean and then the standard deviation in each step. Init must run
 * before do_mcmc: it sets up the generator, keeps a pointer to the caller's data, allocates the
 * two chains and caches the sums the acceptance ratios need. The chains live in unmanaged memory
 * that Clear frees, so results must be read before Dispose; the data buffer X is never freed here.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NormalOneVar
{
	unsafe internal class MCMC : System.IDisposable
	{
		double* X;
		int n;
		double sumX;
		double ssumX;
		rnp2to191.RNP2to191 rn;

		int NSimu;
		public double *mean;
		public double *sd;

		public double GenMuSgm;
		public double GenSDSgm;
		public int acpt_mean;
		public int acpt_sd;
		public readonly DispMessage dmf = new DispMessage(); 

		public void Clear ()
		{
			if(rn != null) { rn = null; }
			if(mean != null) { Marshal.FreeHGlobal((IntPtr)mean); mean = null; }
			if(sd != null) { Marshal.FreeHGlobal((IntPtr)sd); sd = null; }
		}


		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				try
				{
					Clear();
				}
				finally
				{
					dmf.Dispose();
				}
			else
				Clear();
		}


		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}


		void DestroyChain()
		{
			Clear();
		}


		void FinalizeChain()
		{
			Clear();
		}


		public void Init (int nJump, int vn, double *vX, int vNSimu,
			double InitMean, double InitSD, double vGenMuSgm, double vGenSDSgm)
		{
			// Setting for random generator
			rn = new rnp2to191.RNP2to191();
			// Calls gen(100) once per jump before sampling, so different nJump values start the
			// chain at different points of the generator's output.
			for (int jump = 0; jump < nJump; jump++)
				rn.gen(100);

			// Data
			GenMuSgm = vGenMuSgm;
			GenSDSgm = vGenSDSgm;
			X = vX;
			n = vn;
			NSimu = vNSimu;

			// Each buffer holds NSimu+1 doubles, slot 0 being the start value.
			mean = (double *)Marshal.AllocHGlobal((NSimu + 1) * sizeof(double));
			sd = (double *)Marshal.AllocHGlobal((NSimu + 1) * sizeof(double));

			*mean = InitMean;
			*sd = InitSD;

			acpt_sd = 0;
			acpt_mean = 0;

			// sumX and ssumX let each ratio use the data in constant time instead of rereading X
			// every step.
			ssumX = 0.0;
			sumX = 0.0;
			for (int i = 0; i < n; i++)
			{
				double x = X[i];
				sumX = sumX + x;
				ssumX = ssumX + x * x;
			}
		}


		public void do_mcmc ()
		{
			dmf.Show();

			double Cmu, Csd, R, U;
			int No = 0;

			if (0 < NSimu)
			{
				do
				{
					if (No % 1000 == 0)
					{
						dmf.ShowMessage(" " + No.ToString() + "/" + NSimu.ToString(), " ");
					}

					Cmu = rn.rng(mean[No], GenMuSgm);
					double mu = mean[No];
					double sgm = sd[No];
					// Log-likelihood ratio of Cmu against mu with sd fixed, from sum (x-m)^2 =
					// ssumX - 2 m sumX + n m^2, where the ssumX terms cancel.
					R = (n * (Cmu * Cmu - mu * mu) - sumX * 2.0 * (Cmu - mu)) / (sgm * sgm * -2.0);
					if (R > 0.0) U = 1.0;
					else U = Math.Exp(R);

					if (rn.gen() < U)
					{
						mean[No + 1] = Cmu;
						acpt_mean++;
					}
					else
					{
						mean[No + 1] = mean[No];
					}

					Csd = rn.rng(sd[No], GenSDSgm);

					// A non-positive proposal gets U = -1, so it is rejected and sd keeps its old
					// value.
					if (Csd <= 0.0)
						U = -1.0;
					else
					{
						double sdOld = sd[No];
						double muNew = mean[No + 1];
						// Log-likelihood ratio of Csd against sdOld, using the mean just chosen in
						// this same step.
						R = Math.Log(sdOld / Csd) * n
							+ (ssumX - muNew * 2.0 * sumX + muNew * muNew * n)
							* ((1.0 / (sdOld * sdOld) - 1.0 / (Csd * Csd)) * 0.5);
						if (R > 0.0) U = 1.0;
						else U = Math.Exp(R);
					}

					if (rn.gen() < U) {
						sd[No + 1] = Csd;
						acpt_sd++;
					}
					else
					{
						sd[No + 1] = sd[No];
					}

					No++;
				}
				while (No < NSimu);
			}

			dmf.Close();
		}


	}


}

/*
 * Plots a curve over the range of Module1.u in a maximized window and marks its peak and two
 * percentile values. Load sizes the picture box, puts a default kw into the text box and calls
 * DrawGraph; ReDraw repeats DrawGraph with the edited kw, and Save writes the current bitmap to a
 * BMP file. DrawGraph samples Module1.ca at 1001 points, scales them into the plot box through
 * xpos and ypos, and appends kw and the peak position to fout, which the caller must assign before
 * the form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace NormalOneVar
{
	public class GraphMu : Form 
	{
		private Label label1;
		private TextBox textBox1;
		private Button buttonReDraw;
		private Button buttonSave;
		private Button buttonClose;
		private SaveFileDialog saveFileDialog1;
		private PictureBox pictureBox1;
		private Container components;

		/// <summary>
		/// Not created here; DrawGraph writes to it on every draw, so a null writer makes the first
		/// draw in Load throw NullReferenceException.
		/// </summary>
		public StreamWriter fout;
		/// <summary>
		/// Bitmap size, taken from the picture box once in Load and reused by every DrawGraph, so
		/// later resizes do not change the bitmap.
		/// </summary>
		public int pw,ph;
		/// <summary>
		/// Pixel edges of the plot box, set at the start of DrawGraph: x0 and x1 at 10% and 90% of
		/// the width, y0 the bottom at 85% and y1 the top at 10% of the height.
		/// </summary>
		private double x0,x1,y0,y1;

		public GraphMu ()
		{
			InitializeComponent();	//デザイナで設定した部分の初期化
		}

		protected override void Dispose (bool disposing)
		{
			if(disposing && components != null){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent ()
		{
			this.label1 = new Label();
			this.textBox1 = new TextBox();
			this.buttonReDraw = new Button();
			this.buttonSave = new Button();
			this.buttonClose = new Button();
			this.saveFileDialog1 = new SaveFileDialog();
			this.pictureBox1 = new PictureBox();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new Point(3, -1);
			this.label1.Name = "label1";
			this.label1.Size = new Size(47, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "kw =";
			// 
			// textBox1
			// 
			this.textBox1.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.textBox1.Location = new Point(0, 22);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(85, 27);
			this.textBox1.TabIndex = 1;
			// 
			// buttonReDraw
			// 
			this.buttonReDraw.Location = new Point(0, 101);
			this.buttonReDraw.Name = "buttonReDraw";
			this.buttonReDraw.Size = new Size(85, 30);
			this.buttonReDraw.TabIndex = 2;
			this.buttonReDraw.Text = "ReDraw";
			this.buttonReDraw.UseVisualStyleBackColor = true;
			this.buttonReDraw.Click += new EventHandler(this.buttonReDraw_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new Point(0, 166);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new Size(85, 29);
			this.buttonSave.TabIndex = 3;
			this.buttonSave.Text = "Save";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new Point(0, 244);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(85, 27);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new Point(213, 165);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(100, 50);
			this.pictureBox1.TabIndex = 5;
			this.pictureBox1.TabStop = false;
			// 
			// GraphMu
			// 
			this.AutoScaleDimensions = new SizeF(8F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(460, 404);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonReDraw);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.Name = "GraphMu";
			this.Text = "GraphMu";
			this.Load += new EventHandler(this.GraphMu_Load);
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void buttonClose_Click (object sender, System.EventArgs e)
		{
			Close();	//終了
		}

		private void GraphMu_Load (object sender, System.EventArgs e)
		{
			WindowState = FormWindowState.Maximized;

			pictureBox1.Top = 0;
			// Puts the picture box just right of the buttons and lets it fill the rest of the
			// client area.
			pictureBox1.Left = buttonReDraw.Width + buttonReDraw.Left + 1;
			pictureBox1.Height = this.ClientSize.Height;
			pictureBox1.Width = this.ClientSize.Width - pictureBox1.Left;

			pw = pictureBox1.Width;
			ph = pictureBox1.Height;

			//引数 u の変化の幅の初期値を設定
			double du;
			unsafe{
				// The default is one fiftieth of the span from the first to the last element; a
				// span of 5 gives 0.100 in the box.
				du = (Module1.u[Module1.GAUSS-1]-Module1.u[0])/50;
			}
			textBox1.Text = du.ToString("F3");

			DrawGraph();			//グラフを描く
		}

		private unsafe void DrawGraph()
		{
			int i;
			double u;					//引数 u

			Bitmap bitmap = new Bitmap(pw,ph);	//ビットマップクラスのインスタンスを作る
			Image old = pictureBox1.Image;
			pictureBox1.Image = bitmap;
			// The old image is disposed only after the new one is assigned, so the picture box
			// never holds a disposed bitmap.
			if(old != null) old.Dispose();		//前のビットマップを捨てる
			Graphics g = Graphics.FromImage(bitmap);
			Brush brush = new SolidBrush(Color.White);
			g.FillRectangle(brush,0,0,pw,ph);	//描く前に背景を白く塗る

			x0 = pw*0.1;
			x1 = pw*0.9;
			y0 = ph*0.85;
			y1 = ph*0.1;

			Pen pen = new Pen(Color.Black,3f);		//太い，黒いペン
			g.DrawRectangle(pen,xpos(0),ypos(1),xpos(1)-xpos(0),ypos(0)-ypos(1));

			this.Update();							//実際にキャンバスに描く

			double min,max;
			min = Module1.u[0];
			max = Module1.u[Module1.GAUSS-1];
			double[] y = new double[1001];			//各 u の値に対する目的関数の値を入れる 
			// Parsed with the current culture, matching the F3 text. Non-numeric input throws
			// FormatException, so ReDraw checks the text first.
			double p = Double.Parse(textBox1.Text);
			for(i=0; i<1001; i++){
				// Sample i maps to u = min + i*(max-min)/1000, so i=0 gives min and i=1000 gives
				// max.
				u = i*(max-min)/1000.0+min;
				y[i] = Module1.ca(u,Module1.u,Module1.GAUSS,p);
			}
			const int nn = 200;
			double ky = y[0];							//目的関数の最大値
			// The 200 blocks of five cover indices 1..1000 and y[0] seeds ky, so all 1001 samples
			// are checked. The extra 10% leaves the highest point at about 0.91 of the box height.
			for(i=0; i<nn; i++){
				if(ky < y[i*5+1])  ky = y[i*5+1];
				if(ky < y[i*5+2])  ky = y[i*5+2];
				if(ky < y[i*5+3])  ky = y[i*5+3];
				if(ky < y[i*5+4])  ky = y[i*5+4];
				if(ky < y[i*5+5])  ky = y[i*5+5];
			}
			ky = ky*1.1;

			int k = 0;
			// Finds the index of the largest sample; the strict comparison keeps the first of
			// equal maxima. k=500 puts uq at the middle of [min,max].
			for(i=0; i<=1000; i++){
				if(y[k] < y[i]){
					k = i;
				}
			}
			double uq = k/1000.0*(max-min)+min;

			double us1,us2;
			// Reads the elements at 2.5% and 97.5% of GAUSS, truncated to an index; with
			// GAUSS=10000 these are indices 250 and 9750.
			us1 = Module1.u[(int)(Module1.GAUSS*0.025)];
			us2 = Module1.u[(int)(Module1.GAUSS*0.975)];

			//検定関数をプロットするための配列
			Point[] para = new Point[1001];
			for(i=0; i<=1000; i++){
				para[i] = new Point(xpos(i/1000.0),ypos(y[i]/ky));
			}
			this.pictureBox1.Image = pictureBox1.Image;
			Pen pen2 = new Pen(Color.Black,5f);
			g.DrawLines(pen2,para);					//検定関数を描く

			Font font;
			// Font height is 5% of the box height in pixels: with ph=800 the box is 600 pixels
			// tall, giving 30.
			font = new Font("ＭＳ ゴシック",ypos(0) - ypos(0.05),GraphicsUnit.Pixel);
			Brush brush2 = new SolidBrush(Color.Black);
			String s = "Mod(mu) = " + uq.ToString("F3");
			s += "   95%CI = ["+us1.ToString("F3")+", "+us2.ToString("F3")+"]";
			SizeF s2 = g.MeasureString(s,font);
			// Centered by subtracting half the measured width; ypos(1.1) puts the title above the
			// frame.
			g.DrawString(s,font,brush2,(float)(xpos(0.5)-s2.Width*0.5),ypos(1.1));

			double d2 = (us2-min)/(max-min);					//us2 が占める位置
			// Each mark is a short tick below the axis with its value centered under it; d2
			// rescales a u value to the 0..1 box scale.
			g.DrawLine(pen,xpos(d2),ypos(0),xpos(d2),ypos(-0.02));
			s = us2.ToString("F2");
			s2 = g.MeasureString(s,font);
			g.DrawString(s,font,brush2,(float)(xpos(d2)-s2.Width*0.5),ypos(-0.03));

			d2 = (us1-min)/(max-min);						//us1 が占める位置
			g.DrawLine(pen,xpos(d2),ypos(0),xpos(d2),ypos(-0.02));
			s = us1.ToString("F2");
			s2 = g.MeasureString(s,font);
			g.DrawString(s,font,brush2,(float)(xpos(d2)-s2.Width*0.5),ypos(-0.03));

			d2 = (uq-min)/(max-min);						//uq が占める位置
			g.DrawLine(pen,xpos(d2),ypos(0),xpos(d2),ypos(-0.02));
			s = uq.ToString("F2");
			s2 = g.MeasureString(s,font);
			g.DrawString(s,font,brush2,(float)(xpos(d2)-s2.Width*0.5),ypos(-0.03));

			// Each draw, including every ReDraw, appends a new block to fout.
			fout.WriteLine();
			fout.WriteLine("k_w(mu) = " + p.ToString());
			fout.WriteLine("Mod(mu) = " + uq.ToString("F5"));
			g.Dispose(); pen.Dispose(); pen2.Dispose(); brush.Dispose(); brush2.Dispose(); font.Dispose();
		}

		private void buttonReDraw_Click (object sender, System.EventArgs e)
		{
			double p;
			// A rejected entry returns before DrawGraph, leaving the previous graph and fout as
			// they were.
			if(!Double.TryParse(textBox1.Text, out p)){
				MessageBox.Show("kw must be a number.");	//前のグラフをそのまま残す
				return;
			}
			DrawGraph();
		}

		private int xpos(double x)		//σ座標からキャンバス座標に変換
		{
			// x=0 maps to x0 and x=1 to x1; values outside 0..1 land outside the frame.
			return (int)((x1-x0)*x+x0);
		}
		private int ypos(double y)		//尤度座標からキャンバス座標に変換
		{
			// The axis is inverted: 0 maps to the bottom y0 and 1 to the top y1, so negative
			// values fall below the frame, where the tick labels go.
			return (int)(y0-(y0-y1)*y);
		}

		private void buttonSave_Click (object sender, System.EventArgs e)
		{
			saveFileDialog1.FileName = "";
			saveFileDialog1.Filter = "Bitmap(*.bmp)|*.bmp";
			// Saves the image as last drawn, at its pw by ph size, under the chosen name.
			if(saveFileDialog1.ShowDialog() != DialogResult.Cancel){
				pictureBox1.Image.Save(saveFileDialog1.FileName, ImageFormat.Bmp);
				MessageBox.Show(saveFileDialog1.FileName+" was saved.");
			}
		}
	}
}

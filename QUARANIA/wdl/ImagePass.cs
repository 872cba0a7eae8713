/*
 * Renders a password as a 296×112 PNG image, optionally blurred, and keeps a key of image names
 * and passwords. Generate is the entry point: it checks ImageDirectory, may replace Password with
 * a random one, calls DrawPassword and then BlurImage on a fresh bitmap, saves it under a new name
 * and appends the name and password to decrypt.txt. The public fields are the whole input and
 * output, so they are set before Generate, and ImageFile, Password and LastError are read after
 * it. The static Random is shared by all instances and supplies the characters, the font picks and
 * the vertical jitter.
 */
namespace WDL.ImagePass
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Drawing.Text;
	using System.IO;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The class "ImagePass" of the library ImagePass.WDL, reached only through CClasseWDL.
	/// </summary>
	public class ImagePass
	{
		public string Password = "";
		/// <summary>
		/// Blur strength; Generate divides it by 6 to get the Gaussian sigma, and zero or below
		/// skips blurring.
		/// </summary>
		public decimal Blur;
		/// <summary>
		/// Colours are packed as blue*65536 + green*256 + red.
		/// </summary>
		public int BackgroundColor;
		public int FontColor;
		/// <summary>
		/// Comma-separated list; each character is drawn in one of them, picked at random.
		/// </summary>
		public string FontNames = "";
		/// <summary>
		/// When true, Generate overwrites Password with PasswordLength characters drawn from
		/// CHARACTERS.
		/// </summary>
		public bool RandomPassword;
		public int PasswordLength;
		public string ImageDirectory = "";
		public string ImageFile = "";
		/// <summary>
		/// Set to a message when the directory is missing and emptied on success; errors from
		/// drawing, saving or writing propagate as exceptions instead.
		/// </summary>
		public string LastError = "";

		const string CHARACTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		/// <summary>
		/// Fixed canvas size; BlurImage and Convolve also index pixels with these constants rather
		/// than with the bitmap's own size.
		/// </summary>
		const int WIDTH = 296, HEIGHT = 112;
		static Random m_clRandom = new Random();

		public string GetRandomPassword()
		{
			// A length of zero gives an empty string; a negative one throws when the array is
			// made.
			char[] tabCharacters = new char[PasswordLength];
			for (int i = 0; i < tabCharacters.Length; i++)
				tabCharacters[i] = CHARACTERS[m_clRandom.Next(CHARACTERS.Length)];
			return new string(tabCharacters);
		}

		/// <summary>
		/// Draws Password into a new image in ImageDirectory, notes it in decrypt.txt and returns
		/// the image's full path, or an empty string with LastError set.
		/// </summary>
		public string Generate()
		{
			// Checked first, so on failure Password, ImageFile and the folder are left untouched;
			// an empty path also fails here.
			if (!Directory.Exists(ImageDirectory))
			{
				LastError = "Image directory not found: \"" + ImageDirectory + "\"";
				return "";
			}
			if (RandomPassword) Password = GetRandomPassword();
			// Thirty-two hex digits with no dashes, so each call writes a new file beside the
			// earlier ones.
			ImageFile = Guid.NewGuid().ToString("N") + ".png";
			string sPath = Path.Combine(ImageDirectory, ImageFile);
			using (Bitmap clImage = new Bitmap(WIDTH, HEIGHT, PixelFormat.Format32bppArgb))
			{
				DrawPassword(clImage);
				// Example: Blur 6 gives sigma 1.
				if (Blur > 0) BlurImage(clImage, (double)Blur / 6);
				clImage.Save(sPath, ImageFormat.Png);
			}
			// Appended only after the image is saved, one line of file name, tab and password per
			// image, so the key file grows across calls.
			File.AppendAllText(Path.Combine(ImageDirectory, "decrypt.txt"), ImageFile + "\t" + Password + Environment.NewLine);
			LastError = "";
			return sPath;
		}

		static Color ToColor(int nColor)
		{
			// Unpacks the low byte as red, the next as green and the third as blue; the top byte
			// is ignored and alpha is opaque. Example: 65536*30 + 256*10 + 200 gives red 200,
			// green 10, blue 30.
			return Color.FromArgb(nColor & 255, (nColor >> 8) & 255, (nColor >> 16) & 255);
		}

		/// <summary>
		/// Draws each character in a font of FontNames at a random height, the whole text
		/// shrunk to fit the width and centred.
		/// </summary>
		void DrawPassword(Bitmap clImage)
		{
			// Fonts are chosen once per character so that measuring and drawing use the same font;
			// names are trimmed, so spaces after commas are allowed.
			string[] tabFontNames = FontNames.Split(',');
			string[] tabCharFonts = new string[Password.Length];
			for (int i = 0; i < tabCharFonts.Length; i++)
				tabCharFonts[i] = tabFontNames[m_clRandom.Next(tabFontNames.Length)].Trim();
			using (Graphics clGraphics = Graphics.FromImage(clImage))
			using (SolidBrush clBrush = new SolidBrush(ToColor(FontColor)))
			using (StringFormat clFormat = StringFormat.GenericTypographic)
			{
				clGraphics.Clear(ToColor(BackgroundColor));
				clGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
				// The first pass measures the text at 60 px to learn its natural width.
				float rSize = 60, rWidth = 0;
				for (int i = 0; i < Password.Length; i++)
					using (Font clFont = new Font(tabCharFonts[i], rSize, GraphicsUnit.Pixel))
						rWidth += clGraphics.MeasureString(Password[i].ToString(), clFont, PointF.Empty, clFormat).Width;
				// Leaves a 12-pixel margin on each side. Example: a natural width of 400 gives 60
				// × 272 / 400 = 40.8 px and drawing starts at x = 12; narrower text keeps 60 px
				// and is centred as it is.
				if (rWidth > WIDTH - 24)
				{
					rSize = rSize * (WIDTH - 24) / rWidth;
					rWidth = WIDTH - 24;
				}
				float rX = (WIDTH - rWidth) / 2;
				for (int i = 0; i < Password.Length; i++)
					using (Font clFont = new Font(tabCharFonts[i], rSize, GraphicsUnit.Pixel))
					{
						// Centres the line height vertically, then shifts each character by a
						// random whole number of pixels from -8 to 8.
						float rY = (HEIGHT - clFont.GetHeight(clGraphics)) / 2 + m_clRandom.Next(-8, 9);
						clGraphics.DrawString(Password[i].ToString(), clFont, clBrush, rX, rY, clFormat);
						// Advances by the character's measured width at the final size, so the
						// characters sit side by side.
						rX += clGraphics.MeasureString(Password[i].ToString(), clFont, PointF.Empty, clFormat).Width;
					}
			}
		}

		/// <summary>
		/// Gaussian blur of standard deviation rSigma, rows then columns.
		/// </summary>
		static void BlurImage(Bitmap clImage, double rSigma)
		{
			// Covers three sigmas on each side. Example: sigma 1 gives radius 3 and seven weights,
			// from exp(-4.5) ≈ 0.011 at the ends to 1 in the middle; they are left unnormalised
			// because Convolve divides by their sum.
			int nRadius = (int)Math.Ceiling(rSigma * 3);
			double[] tabKernel = new double[2 * nRadius + 1];
			for (int i = -nRadius; i <= nRadius; i++)
				tabKernel[i + nRadius] = Math.Exp(-i * i / (2 * rSigma * rSigma));
			// Copying the locked block as one run of ints works because rows of 296 32-bit pixels
			// need no padding; each int then holds alpha, red, green and blue from the high byte
			// to the low.
			BitmapData clData = clImage.LockBits(new Rectangle(0, 0, WIDTH, HEIGHT), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			int[] tabPixels = new int[WIDTH * HEIGHT];
			Marshal.Copy(clData.Scan0, tabPixels, 0, tabPixels.Length);
			// A horizontal pass (step 1, 0) and then a vertical pass (0, 1) on its result together
			// give a 2D Gaussian.
			tabPixels = Convolve(Convolve(tabPixels, tabKernel, 1, 0), tabKernel, 0, 1);
			Marshal.Copy(tabPixels, 0, clData.Scan0, tabPixels.Length);
			clImage.UnlockBits(clData);
		}

		static int[] Convolve(int[] tabSource, double[] tabKernel, int nStepX, int nStepY)
		{
			int nRadius = tabKernel.Length / 2;
			int[] tabResult = new int[tabSource.Length];
			for (int y = 0; y < HEIGHT; y++)
				for (int x = 0; x < WIDTH; x++)
				{
					double rRed = 0, rGreen = 0, rBlue = 0, rTotal = 0;
					for (int k = -nRadius; k <= nRadius; k++)
					{
						// Neighbours past an edge are clamped to the border pixel, so edges blur
						// toward their own colour rather than toward black.
						int nX = Math.Min(Math.Max(x + k * nStepX, 0), WIDTH - 1);
						int nY = Math.Min(Math.Max(y + k * nStepY, 0), HEIGHT - 1);
						int nPixel = tabSource[nY * WIDTH + nX];
						double rWeight = tabKernel[k + nRadius];
						rRed += rWeight * ((nPixel >> 16) & 255);
						rGreen += rWeight * ((nPixel >> 8) & 255);
						rBlue += rWeight * (nPixel & 255);
						rTotal += rWeight;
					}
					// Dividing by the summed weights normalises the kernel, the +0.5 rounds to
					// nearest, and the three-argument FromArgb makes every result opaque.
					tabResult[y * WIDTH + x] = Color.FromArgb((int)(rRed / rTotal + 0.5), (int)(rGreen / rTotal + 0.5), (int)(rBlue / rTotal + 0.5)).ToArgb();
				}
			return tabResult;
		}
	}
}

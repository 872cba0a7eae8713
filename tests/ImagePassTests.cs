/*
 * Tests QUARANIA.ImagePass through its public fields and Generate, each test against its own
 * temporary folder, which is deleted afterwards. Every test starts with Arial, the password Hello!
 * and background 16777215, whose three bytes are all 255, so white. The helpers read saved images
 * back pixel by pixel: Pixels counts exact colour matches and LargestStep measures the sharpest
 * horizontal edge.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

// CClasseWDL passes parameters through static fields: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ImagePassTests : IDisposable
{
	readonly string m_sDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
	readonly QUARANIA.ImagePass m_oImagePswd = new QUARANIA.ImagePass();

	public ImagePassTests()
	{
		Directory.CreateDirectory(m_sDirectory);
		m_oImagePswd.ImageDirectory = m_sDirectory;
		m_oImagePswd.FontNames = "Arial";
		m_oImagePswd.Password = "Hello!";
		m_oImagePswd.BackgroundColor = 16777215;
	}

	public void Dispose()
	{
		Directory.Delete(m_sDirectory, true);
	}

	[Fact]
	public void GenerateWritesANewImageAndItsDecryptLine()
	{
		string sFirst = m_oImagePswd.Generate();
		string sFirstFile = m_oImagePswd.ImageFile;
		string sSecond = m_oImagePswd.Generate();

		// The returned path is the folder plus ImageFile, and a second call makes a different file
		// and appends a second line rather than rewriting decrypt.txt.
		Assert.Equal(Path.Combine(m_sDirectory, m_oImagePswd.ImageFile), sSecond);
		Assert.NotEqual(sFirst, sSecond);
		Assert.True(File.Exists(sFirst) && File.Exists(sSecond));
		Assert.Equal(new[] { sFirstFile + "\tHello!", m_oImagePswd.ImageFile + "\tHello!" }, File.ReadAllLines(Path.Combine(m_sDirectory, "decrypt.txt")));
	}

	[Fact]
	public void ColoursArePackedWithRedInTheLowByte()
	{
		// Red 200, green 10 and blue 30, packed with red in the lowest byte, as the unpacked pixel
		// below expects.
		m_oImagePswd.BackgroundColor = 65536 * 30 + 256 * 10 + 200;
		m_oImagePswd.FontColor = 65536 * 240 + 256 * 120 + 20;
		m_oImagePswd.Blur = 0;
		using (Bitmap clImage = new Bitmap(m_oImagePswd.Generate()))
		{
			Assert.Equal(Color.FromArgb(200, 10, 30).ToArgb(), clImage.GetPixel(0, 0).ToArgb());
			// Antialiased edges blend colours, so only solid glyph interiors match exactly; more
			// than 100 such pixels show that the font colour is used.
			Assert.True(Pixels(clImage, Color.FromArgb(20, 120, 240)) > 100);
		}
	}

	[Fact]
	public void BlurSoftensTheText()
	{
		m_oImagePswd.Blur = 0;
		int nSharp = LargestStep(m_oImagePswd.Generate());
		// Gives sigma 16 / 6 ≈ 2.67.
		m_oImagePswd.Blur = 16;
		int nBlurred = LargestStep(m_oImagePswd.Generate());
		// The largest possible step is 765, 255 on each channel; the sharp edge must exceed 600
		// and the blurred one fall below a third of it.
		Assert.True(nSharp > 600 && nBlurred < nSharp / 3, nSharp + " / " + nBlurred);
	}

	[Fact]
	public void RandomPasswordReplacesThePasswordOnlyWhenOn()
	{
		m_oImagePswd.PasswordLength = 8;
		m_oImagePswd.RandomPassword = true;
		m_oImagePswd.Generate();
		string sRandom = m_oImagePswd.Password;
		Assert.Matches("^[A-Za-z0-9]{8}$", sRandom);
		Assert.EndsWith("\t" + sRandom, File.ReadAllText(Path.Combine(m_sDirectory, "decrypt.txt")).TrimEnd());
		m_oImagePswd.Generate();
		// Each Generate draws a fresh password, and two equal eight-character draws are very
		// unlikely.
		Assert.NotEqual(sRandom, m_oImagePswd.Password);

		m_oImagePswd.RandomPassword = false;
		m_oImagePswd.Password = "Typed";
		m_oImagePswd.Generate();
		Assert.Equal("Typed", m_oImagePswd.Password);
	}

	[Fact]
	public void GenerateIntoAMissingFolderWritesNothingAndSaysWhy()
	{
		string sMissing = Path.Combine(m_sDirectory, "missing");
		m_oImagePswd.ImageDirectory = sMissing;
		// Failure returns an empty string, names the missing path and does not create the folder.
		Assert.Equal("", m_oImagePswd.Generate());
		Assert.Contains(sMissing, m_oImagePswd.LastError);
		Assert.False(Directory.Exists(sMissing));
		m_oImagePswd.ImageDirectory = "";
		Assert.Equal("", m_oImagePswd.Generate());
		// Nothing at all, not even decrypt.txt, appears in the parent folder after either failure.
		Assert.Empty(Directory.GetFileSystemEntries(m_sDirectory));
		m_oImagePswd.ImageDirectory = m_sDirectory;
		m_oImagePswd.Generate();
		// A later success clears the earlier error.
		Assert.Equal("", m_oImagePswd.LastError);
	}

	static int Pixels(Bitmap clImage, Color clColor)
	{
		int nCount = 0;
		// Counts exact ARGB matches, alpha included, which suits Generate's opaque images.
		for (int y = 0; y < clImage.Height; y++)
			for (int x = 0; x < clImage.Width; x++)
				if (clImage.GetPixel(x, y).ToArgb() == clColor.ToArgb()) nCount++;
		return nCount;
	}

	/// <summary>
	/// Largest difference, summed over red, green and blue, between two neighbours in a row.
	/// </summary>
	static int LargestStep(string sPath)
	{
		int nLargest = 0;
		using (Bitmap clImage = new Bitmap(sPath))
			for (int y = 0; y < clImage.Height; y++)
				for (int x = 1; x < clImage.Width; x++)
				{
					Color a = clImage.GetPixel(x - 1, y), b = clImage.GetPixel(x, y);
					nLargest = Math.Max(nLargest, Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B));
				}
		return nLargest;
	}
}

/*
 * Tests Form1 through its private controls, each test on a freshly shown form whose current
 * directory is a new temporary folder. The constructor's Show makes the form produce its first
 * image, so every test starts from an image of the defaults saved in that folder. Control reads a
 * control by its field name through reflection, and ImagePath treats the ImageName label text as
 * the image's full path. Dispose restores the previous current directory before deleting the
 * folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CSImagePass;
using Xunit;

/// <summary>
/// Form1 shown under Xvfb and used through its controls; the colour and font dialogs are
/// modal and are checked by hand.
/// </summary>
public class Form1Tests : IDisposable
{
	readonly string m_sDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
	readonly string m_sCurrentDirectory = Environment.CurrentDirectory;
	readonly Form1 m_clForm = new Form1();

	public Form1Tests()
	{
		Directory.CreateDirectory(m_sDirectory);
		// Set before Show, because the start test expects the default directory, and so the first
		// image, to be this folder.
		Environment.CurrentDirectory = m_sDirectory;
		m_clForm.Show();
	}

	public void Dispose()
	{
		m_clForm.Dispose();
		Environment.CurrentDirectory = m_sCurrentDirectory;
		Directory.Delete(m_sDirectory, true);
	}

	T Control<T>(string sName)
	{
		// Names must match Form1's private fields exactly; for a wrong name GetField returns null
		// and the call throws.
		return (T)typeof(Form1).GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_clForm);
	}

	string ImagePath()
	{
		return Control<Label>("ImageName").Text;
	}

	[Fact]
	public void StartShowsTheImageOfTheDefaults()
	{
		Assert.Equal("Image Passwords Demo - author@mail.example", m_clForm.Text);
		Assert.Equal(m_sDirectory, Control<TextBox>("textBoxDirectory").Text);
		Assert.Equal(m_sDirectory, Path.GetDirectoryName(ImagePath()));
		Assert.NotNull(Control<PictureBox>("pictureBox1").Image);
		Assert.Equal(Path.GetFileName(ImagePath()) + "\tHello!", File.ReadAllText(Path.Combine(m_sDirectory, "decrypt.txt")).TrimEnd());
		// The corner lies in the margin and shows the background, which the test expects to be red
		// 255, green 192, blue 128.
		using (Bitmap clImage = new Bitmap(ImagePath()))
			Assert.Equal(Color.FromArgb(255, 192, 128).ToArgb(), clImage.GetPixel(0, 0).ToArgb());
	}

	[Fact]
	public void GenerateCustomUsesTheCurrentSettings()
	{
		string sFirst = ImagePath();
		Image clFirstImage = Control<PictureBox>("pictureBox1").Image;
		// The test sets the button's colour directly because the colour dialog is modal, and
		// expects Generate Custom to take the background from this button.
		Control<Button>("buttonBackColor").BackColor = Color.FromArgb(10, 20, 250);
		Control<TextBox>("textBoxPassword").Text = "Custom";
		Control<Button>("buttonCustom").PerformClick();

		Assert.NotEqual(sFirst, ImagePath());
		Assert.NotSame(clFirstImage, Control<PictureBox>("pictureBox1").Image);
		// The form disposes the previous image when it shows a new one, and reading Width of a
		// disposed Image throws ArgumentException.
		Assert.Throws<ArgumentException>(() => clFirstImage.Width);
		Assert.Equal("Custom", Control<TextBox>("textBoxPassword").Text);
		using (Bitmap clImage = new Bitmap(ImagePath()))
			Assert.Equal(Color.FromArgb(10, 20, 250).ToArgb(), clImage.GetPixel(0, 0).ToArgb());
	}

	[Fact]
	public void GenerateCustomIntoAMissingDirectoryShowsTheErrorAndKeepsTheImage()
	{
		string sFirst = ImagePath();
		Image clFirstImage = Control<PictureBox>("pictureBox1").Image;
		int nDialogs = 0;
		// The error box is modal and PerformClick does not return until it closes, so this timer,
		// ticking inside the dialog's message loop, closes the first form other than m_clForm and
		// counts it.
		Timer clTimer = new Timer { Interval = 200 };
		clTimer.Tick += delegate
		{
			foreach (Form clDialog in Application.OpenForms)
				if (clDialog != m_clForm) { nDialogs++; clDialog.Close(); break; }
		};
		clTimer.Start();
		Control<TextBox>("textBoxDirectory").Text = Path.Combine(m_sDirectory, "missing");
		Control<Button>("buttonCustom").PerformClick();
		clTimer.Dispose();

		// One dialog, and an unchanged path and Image object, show that the failure left the
		// earlier image in place.
		Assert.Equal(1, nDialogs);
		Assert.Equal(sFirst, ImagePath());
		Assert.Same(clFirstImage, Control<PictureBox>("pictureBox1").Image);
	}

	[Fact]
	public void RandomPasswordAndItsLength()
	{
		TextBox clPassword = Control<TextBox>("textBoxPassword");
		Control<CheckBox>("checkBoxRdmPassword").Checked = true;
		// Ticking the box alone fills in the password, six characters long by default.
		Assert.Matches("^[A-Za-z0-9]{6}$", clPassword.Text);

		Control<NumericUpDown>("numericPswdLength").Value = 3;
		// Changing the length while the box is ticked draws a new password at once.
		Assert.Matches("^[A-Za-z0-9]{3}$", clPassword.Text);

		string sTyped = clPassword.Text;
		Control<Button>("buttonCustom").PerformClick();
		Assert.Matches("^[A-Za-z0-9]{3}$", clPassword.Text);
		// With the box ticked, Generate Custom replaces even the current password, and the new one
		// is what decrypt.txt records last.
		Assert.NotEqual(sTyped, clPassword.Text);
		Assert.EndsWith("\t" + clPassword.Text, File.ReadAllText(Path.Combine(m_sDirectory, "decrypt.txt")).TrimEnd());

		sTyped = clPassword.Text;
		Control<CheckBox>("checkBoxRdmPassword").Checked = false;
		// Unticking keeps whatever password is showing.
		Assert.Equal(sTyped, clPassword.Text);
	}
}

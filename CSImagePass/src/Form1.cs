/*
 * Collects image-password settings from the form's controls and passes them to one shared
 * QUARANIA.ImagePass object. Its Generate method returns a file path, and the image at that path
 * is loaded into the picture box. The chosen colors are kept only as the BackColor of the two
 * color buttons and are packed into integers at generation time. On load, the directory defaults
 * to the current directory and one image is generated straight away.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CSImagePass
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button GenerateButton;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.Button buttonBackColor;
		private System.Windows.Forms.Button buttonFontColor;
		private System.Windows.Forms.NumericUpDown numericBlur;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.FontDialog fontDialog1;
		private System.Windows.Forms.NumericUpDown numericPswdLength;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonCustom;
		private System.Windows.Forms.CheckBox checkBoxRdmPassword;
		private System.Windows.Forms.TextBox textBoxDirectory;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button buttonAddFont;
		private System.Windows.Forms.TextBox textBoxFontsList;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label ImageName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Every handler writes to this one instance, so values set by the checkbox and length
		/// handlers stay in place for the next Generate or GetRandomPassword call.
		/// </summary>
		QUARANIA.ImagePass oImagePswd = new QUARANIA.ImagePass();

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.GenerateButton = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.buttonBackColor = new System.Windows.Forms.Button();
			this.buttonFontColor = new System.Windows.Forms.Button();
			this.numericBlur = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.fontDialog1 = new System.Windows.Forms.FontDialog();
			this.numericPswdLength = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonCustom = new System.Windows.Forms.Button();
			this.checkBoxRdmPassword = new System.Windows.Forms.CheckBox();
			this.textBoxDirectory = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.buttonAddFont = new System.Windows.Forms.Button();
			this.textBoxFontsList = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.ImageName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericBlur)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPswdLength)).BeginInit();
			this.SuspendLayout();
			// 
			// GenerateButton
			// 
			this.GenerateButton.Location = new System.Drawing.Point(160, 276);
			this.GenerateButton.Name = "GenerateButton";
			this.GenerateButton.Size = new System.Drawing.Size(120, 23);
			this.GenerateButton.TabIndex = 15;
			this.GenerateButton.Text = "Hardcoded example";
			this.GenerateButton.Visible = false;
			this.GenerateButton.Click += new System.EventHandler(this.Generate_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(24, 320);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(296, 112);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// buttonBackColor
			// 
			this.buttonBackColor.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.buttonBackColor.Location = new System.Drawing.Point(32, 16);
			this.buttonBackColor.Name = "buttonBackColor";
			this.buttonBackColor.Size = new System.Drawing.Size(112, 23);
			this.buttonBackColor.TabIndex = 0;
			this.buttonBackColor.Text = "Background Color...";
			this.buttonBackColor.Click += new System.EventHandler(this.buttonBackColor_Click);
			// 
			// buttonFontColor
			// 
			this.buttonFontColor.BackColor = System.Drawing.Color.Teal;
			this.buttonFontColor.Location = new System.Drawing.Point(32, 48);
			this.buttonFontColor.Name = "buttonFontColor";
			this.buttonFontColor.Size = new System.Drawing.Size(112, 23);
			this.buttonFontColor.TabIndex = 3;
			this.buttonFontColor.Text = "Font Color...";
			this.buttonFontColor.Click += new System.EventHandler(this.buttonFontColor_Click);
			// 
			// numericBlur
			// 
			this.numericBlur.Location = new System.Drawing.Point(208, 18);
			this.numericBlur.Maximum = new System.Decimal(new int[] {
																		16,
																		0,
																		0,
																		0});
			this.numericBlur.Name = "numericBlur";
			this.numericBlur.Size = new System.Drawing.Size(40, 20);
			this.numericBlur.TabIndex = 2;
			this.numericBlur.Value = new System.Decimal(new int[] {
																	  16,
																	  0,
																	  0,
																	  0});
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(173, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Blur:";
			// 
			// numericPswdLength
			// 
			this.numericPswdLength.Location = new System.Drawing.Point(317, 88);
			this.numericPswdLength.Maximum = new System.Decimal(new int[] {
																			  10,
																			  0,
																			  0,
																			  0});
			this.numericPswdLength.Minimum = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  0});
			this.numericPswdLength.Name = "numericPswdLength";
			this.numericPswdLength.Size = new System.Drawing.Size(40, 20);
			this.numericPswdLength.TabIndex = 6;
			this.numericPswdLength.Value = new System.Decimal(new int[] {
																			6,
																			0,
																			0,
																			0});
			this.numericPswdLength.ValueChanged += new System.EventHandler(this.numericPswdLength_ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(173, 93);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(137, 17);
			this.label2.TabIndex = 5;
			this.label2.Text = "Random password length:";
			// 
			// buttonCustom
			// 
			this.buttonCustom.Location = new System.Drawing.Point(24, 276);
			this.buttonCustom.Name = "buttonCustom";
			this.buttonCustom.Size = new System.Drawing.Size(120, 23);
			this.buttonCustom.TabIndex = 14;
			this.buttonCustom.Text = "Generate Custom";
			this.buttonCustom.Click += new System.EventHandler(this.buttonCustom_Click);
			// 
			// checkBoxRdmPassword
			// 
			this.checkBoxRdmPassword.Location = new System.Drawing.Point(34, 88);
			this.checkBoxRdmPassword.Name = "checkBoxRdmPassword";
			this.checkBoxRdmPassword.Size = new System.Drawing.Size(125, 24);
			this.checkBoxRdmPassword.TabIndex = 4;
			this.checkBoxRdmPassword.Text = "Random password?";
			this.checkBoxRdmPassword.CheckedChanged += new System.EventHandler(this.checkBoxRdmPassword_CheckedChanged);
			// 
			// textBoxDirectory
			// 
			this.textBoxDirectory.Location = new System.Drawing.Point(144, 220);
			this.textBoxDirectory.Name = "textBoxDirectory";
			this.textBoxDirectory.Size = new System.Drawing.Size(224, 20);
			this.textBoxDirectory.TabIndex = 13;
			this.textBoxDirectory.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(32, 220);
			this.label3.Name = "label3";
			this.label3.TabIndex = 12;
			this.label3.Text = "Images Directory:";
			// 
			// buttonAddFont
			// 
			this.buttonAddFont.Location = new System.Drawing.Point(376, 188);
			this.buttonAddFont.Name = "buttonAddFont";
			this.buttonAddFont.Size = new System.Drawing.Size(72, 23);
			this.buttonAddFont.TabIndex = 11;
			this.buttonAddFont.Text = "Add Font...";
			this.buttonAddFont.Click += new System.EventHandler(this.buttonAddFont_Click);
			// 
			// textBoxFontsList
			// 
			this.textBoxFontsList.Location = new System.Drawing.Point(144, 188);
			this.textBoxFontsList.Multiline = true;
			this.textBoxFontsList.Name = "textBoxFontsList";
			this.textBoxFontsList.Size = new System.Drawing.Size(224, 24);
			this.textBoxFontsList.TabIndex = 10;
			this.textBoxFontsList.Text = "Arial";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(32, 188);
			this.label4.Name = "label4";
			this.label4.TabIndex = 9;
			this.label4.Text = "Password Fonts:";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(144, 132);
			this.textBoxPassword.MaxLength = 10;
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.Size = new System.Drawing.Size(72, 20);
			this.textBoxPassword.TabIndex = 8;
			this.textBoxPassword.Text = "Hello!";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(32, 136);
			this.label5.Name = "label5";
			this.label5.TabIndex = 7;
			this.label5.Text = "Password:";
			// 
			// ImageName
			// 
			this.ImageName.Location = new System.Drawing.Point(24, 440);
			this.ImageName.Name = "ImageName";
			this.ImageName.Size = new System.Drawing.Size(424, 23);
			this.ImageName.TabIndex = 16;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(480, 477);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ImageName,
																		  this.label5,
																		  this.textBoxPassword,
																		  this.label4,
																		  this.textBoxFontsList,
																		  this.buttonAddFont,
																		  this.label3,
																		  this.textBoxDirectory,
																		  this.checkBoxRdmPassword,
																		  this.buttonCustom,
																		  this.label2,
																		  this.numericPswdLength,
																		  this.label1,
																		  this.numericBlur,
																		  this.buttonFontColor,
																		  this.buttonBackColor,
																		  this.pictureBox1,
																		  this.GenerateButton});
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(488, 511);
			this.MinimumSize = new System.Drawing.Size(488, 511);
			this.Name = "Form1";
			this.Text = "Image Passwords Demo - author@mail.example";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericBlur)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPswdLength)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		/// <summary>
		/// Handles the hidden GenerateButton; fills every setting with fixed values instead of
		/// reading the controls.
		/// </summary>
		private void Generate_Click(object sender, System.EventArgs e)
		{
			// example
			oImagePswd.FontColor = 65536 * System.Drawing.Color.Blue.B + 256 * System.Drawing.Color.Blue.G + System.Drawing.Color.Blue.R;
			oImagePswd.BackgroundColor = 65536 * System.Drawing.Color.Honeydew.B + 256 * System.Drawing.Color.Honeydew.G + System.Drawing.Color.Honeydew.R;

			oImagePswd.Blur = 16;
			oImagePswd.FontNames = "Arial,Times New Roman";
			oImagePswd.ImageDirectory = "C:\\My Projects\\CSImagePass\\bin\\Debug\\Data";
			oImagePswd.RandomPassword = true;
			oImagePswd.PasswordLength = 6;
			// Generate the image, store the filename in the image tag
			string Filename = oImagePswd.Generate();
			// Display the image onscreen
			pictureBox1.Image = System.Drawing.Image.FromFile(Filename);
			ImageName.Text = Filename;
			textBoxPassword.Text = oImagePswd.Password;
		}

		/// <summary>
		/// Both color buttons share colorDialog1; Cancel leaves the button's current color, which
		/// buttonCustom_Click reads later.
		/// </summary>
		private void buttonBackColor_Click(object sender, System.EventArgs e)
		{
			if (colorDialog1.ShowDialog() == DialogResult.OK)	// if user selects OK
				buttonBackColor.BackColor = colorDialog1.Color;
		}

		private void buttonFontColor_Click(object sender, System.EventArgs e)
		{
			if (colorDialog1.ShowDialog() == DialogResult.OK)	// if user selects OK
				buttonFontColor.BackColor = colorDialog1.Color;
		}

		private void buttonCustom_Click(object sender, System.EventArgs e)
		{

			System.Drawing.Color FontColor = buttonFontColor.BackColor;
			System.Drawing.Color BackColor = buttonBackColor.BackColor;
			// Packs red into the low byte, green into the middle byte and blue into the high byte;
			// for the default Teal font color (R 0, G 128, B 128), 65536*128 + 256*128 + 0 =
			// 8421376.
			oImagePswd.FontColor = 65536 * FontColor.B + 256 * FontColor.G + FontColor.R;
			oImagePswd.BackgroundColor = 65536 * BackColor.B + 256 * BackColor.G + BackColor.R;

			// numericBlur limits this value to the range 0 to 16.
			oImagePswd.Blur = numericBlur.Value;
			oImagePswd.FontNames = textBoxFontsList.Text;
			oImagePswd.ImageDirectory = textBoxDirectory.Text;		// full path to the data directory which contains decrypt.txt
			// Assigned before RandomPassword; after Generate the text box is overwritten with the
			// object's Password, so it shows the password drawn in the image.
			oImagePswd.Password = textBoxPassword.Text;	// either random or select one from the decrypt.txt at random
			oImagePswd.RandomPassword = checkBoxRdmPassword.Checked;
			oImagePswd.PasswordLength = (int)numericPswdLength.Value;
			// Generate the image, store the filename in the image tag
			string Filename = oImagePswd.Generate();
			// An empty result skips the display update, so the previous image and file name stay
			// on screen.
			if (Filename == "")	// no image was made, e.g. the directory does not exist
			{
				MessageBox.Show(oImagePswd.LastError);
				return;
			}
			// Display the image onscreen and release the one it replaces
			System.Drawing.Image OldImage = pictureBox1.Image;
			pictureBox1.Image = System.Drawing.Image.FromFile(Filename);
			if (OldImage != null) OldImage.Dispose();
			ImageName.Text = Filename;	
			textBoxPassword.Text = oImagePswd.Password;
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// This must come before buttonCustom_Click, because that method reads the directory
			// from this text box.
			textBoxDirectory.Text = Environment.CurrentDirectory;
			openFileDialog1.InitialDirectory = textBoxDirectory.Text;
			buttonCustom_Click(sender,e);
		}

		private void buttonAddFont_Click(object sender, System.EventArgs e)
		{
			if (fontDialog1.ShowDialog() == DialogResult.OK)	// if user selects OK
			{
				// A comma is added only between names, so adding Verdana to "Arial" gives
				// "Arial,Verdana", and adding to an empty list gives "Verdana".
				if (textBoxFontsList.Text != "") textBoxFontsList.Text = textBoxFontsList.Text + ",";
				textBoxFontsList.Text = textBoxFontsList.Text + fontDialog1.Font.Name;
			}
		}

		/// <summary>
		/// Keeps the shared object's flag in step with the checkbox; a new password is drawn only
		/// when the box is turned on.
		/// </summary>
		private void checkBoxRdmPassword_CheckedChanged(object sender, System.EventArgs e)
		{
			oImagePswd.RandomPassword = checkBoxRdmPassword.Checked;
			if (checkBoxRdmPassword.Checked) newPassword();
		}

		private void numericPswdLength_ValueChanged(object sender, System.EventArgs e)
		{
			// The length goes to the shared object first so that GetRandomPassword uses the new
			// value.
			oImagePswd.PasswordLength = (int)numericPswdLength.Value;
			if (checkBoxRdmPassword.Checked) newPassword();
		}
		void newPassword()
		{
			// Overwrites any password the user typed in the text box.
			textBoxPassword.Text = oImagePswd.GetRandomPassword();
		}
	}
}

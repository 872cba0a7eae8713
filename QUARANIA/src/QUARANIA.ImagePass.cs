namespace QUARANIA
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Generate images with text masqued into synthetic images. Then you can use those images as kind of captcha into your forms.
	/// </summary>
	[ComVisible(false)]
	public class ImagePass
	{
		protected internal static void _InitWDL()
		{
			// The returned identifier is kept in a static field, so the library is registered only
			// the first time.
			m_nIdentifier = CClasseWDL.nInitWDL("WD90VM.DLL", "ImagePass.WDL", 0, 9);
		}
		
		/// <summary>
		/// Password text in the image
		/// </summary>
		public string Password
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("Password");
				// The runtime hands back an untyped value; Convert.ChangeType turns it into the
				// property type and throws if it cannot be converted.
				return (string)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(string));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				// The value is pushed as a parameter first and then consumed by SetMembreInstance,
				// so the two calls must stay in this order.
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("Password");
			}
		}
		
		/// <summary>
		/// Blur rate for the image
		/// </summary>
		public decimal Blur
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("Blur");
				return (decimal)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(decimal));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("Blur");
			}
		}
		
		/// <summary>
		/// Background color of image
		/// </summary>
		public int BackgroundColor
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("BackgroundColor");
				return (int)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(int));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("BackgroundColor");
			}
		}
		
		/// <summary>
		/// Font color of the generated text.
		/// </summary>
		public int FontColor
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("FontColor");
				return (int)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(int));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("FontColor");
			}
		}
		
		/// <summary>
		/// Font names used for the generated text.
		/// </summary>
		public string FontNames
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("FontNames");
				return (string)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(string));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("FontNames");
			}
		}
		
		/// <summary>
		/// When true, every time Generate() is called a new Password is generated and populate in the Password member.
		/// When false, no change to Password member of each call to Generate();
		/// </summary>
		public bool RandomPassword
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("RandomPassword");
				return (bool)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(bool));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("RandomPassword");
			}
		}
		
		/// <summary>
		/// Number of characters in the Password member when Random password is true.
		/// </summary>
		public int PasswordLength
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("PasswordLength");
				return (int)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(int));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("PasswordLength");
			}
		}
		
		/// <summary>
		/// Directory where images are dropped.
		/// </summary>
		public string ImageDirectory
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("ImageDirectory");
				return (string)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(string));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("ImageDirectory");
			}
		}
		
		/// <summary>
		/// File name of the dropped image.
		/// </summary>
		public string ImageFile
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("ImageFile");
				return (string)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(string));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("ImageFile");
			}
		}
		
		/// <summary>
		/// Last error when unable to generate
		/// </summary>
		public string LastError
		{
			get
			{
				CClasseWDL.PrepareAppel();
				m_clClasseWDL.GetMembreInstance("LastError");
				return (string)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(string));
			}
			set
			{
				CClasseWDL.PrepareAppel();
				CClasseWDL.AddParam(value);
				m_clClasseWDL.SetMembreInstance("LastError");
			}
		}
		
		/// <summary>
		/// Created with the object, before the constructor body allocates its instance.
		/// </summary>
		protected internal CClasseWDL m_clClasseWDL = new CClasseWDL();
		protected internal static int m_nIdentifier = -1;
		
		/// <summary>
		/// Generate images with text masqued into synthetic images. Then you can use those images as kind of captcha into your forms.
		/// </summary>
		public ImagePass()
		{
			// The library is loaded once per process: the first constructor call sets
			// m_nIdentifier from -1 to a handle that every later instance reuses. The check and
			// the assignment are not synchronised, so two threads constructing at once can both
			// load it.
			if (m_nIdentifier == -1)
			{
				_InitWDL();
			}
			// PrepareAppel runs before every call into the runtime, here and in each accessor, so
			// that parameters or results left over from an earlier call are not picked up by this
			// one.
			CClasseWDL.PrepareAppel();
			// Each wrapper owns one instance of the "ImagePass" class; all property and method
			// calls below go through this handle.
			m_clClasseWDL.AlloueInstance(m_nIdentifier, "ImagePass");
		}
		
		/// <summary>
		/// Generate a random string.
		/// </summary>
		public string GetRandomPassword()
		{
			CClasseWDL.PrepareAppel();
			// The member name passed here must match the method name inside the library exactly,
			// or the call fails at run time rather than at compile time.
			m_clClasseWDL.AppelMethodeInstance("GetRandomPassword", 1);
			return (string)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(string));
		}
		
		/// <summary>
		/// Generate the image.
		/// </summary>
		public string Generate()
		{
			// The result comes back through pGetReturnedValue like the properties; LastError can
			// be read after a call that could not produce an image.
			CClasseWDL.PrepareAppel();
			m_clClasseWDL.AppelMethodeInstance("Generate", 1);
			return (string)Convert.ChangeType(CClasseWDL.pGetReturnedValue(), typeof(string));
		}
	}
}

// Stand-in for the WD90VM.DLL runtime, which cannot be had here: it loads no WDL file and only
// passes the wrapper's calls on, by the names it is given, to the library's class compiled into
// this assembly in the namespace WDL.<library name> (ImagePass.WDL: WDL.ImagePass).
namespace QUARANIA
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;

	/// <summary>
	/// Bridge between a wrapper and the runtime: one instance of a library's class.
	/// </summary>
	public class CClasseWDL
	{
		static List<string> m_tabLibraries = new List<string>();
		static List<object> m_tabParams = new List<object>();
		static object m_pReturnedValue;
		object m_oInstance;

		/// <summary>
		/// Loads the library and returns its identifier.
		/// </summary>
		public static int nInitWDL(string sRuntime, string sLibrary, int nFlags, int nVersion)
		{
			m_tabLibraries.Add("WDL." + Path.GetFileNameWithoutExtension(sLibrary));
			return m_tabLibraries.Count - 1;
		}

		/// <summary>
		/// Clears the parameters and the returned value of the previous call.
		/// </summary>
		public static void PrepareAppel()
		{
			m_tabParams.Clear();
			m_pReturnedValue = null;
		}

		/// <summary>
		/// Pushes a parameter for the next call.
		/// </summary>
		public static void AddParam(object pValue)
		{
			m_tabParams.Add(pValue);
		}

		/// <summary>
		/// Value returned by the last call.
		/// </summary>
		public static object pGetReturnedValue()
		{
			return m_pReturnedValue;
		}

		/// <summary>
		/// Creates an instance of the library's class of that name.
		/// </summary>
		public void AlloueInstance(int nIdentifier, string sClass)
		{
			m_oInstance = Activator.CreateInstance(typeof(CClasseWDL).Assembly.GetType(m_tabLibraries[nIdentifier] + "." + sClass, true));
		}

		public void GetMembreInstance(string sMember)
		{
			m_pReturnedValue = Call(sMember, BindingFlags.GetField);
		}

		public void SetMembreInstance(string sMember)
		{
			Call(sMember, BindingFlags.SetField);
		}

		public void AppelMethodeInstance(string sMethod, int nFlags)
		{
			m_pReturnedValue = Call(sMethod, BindingFlags.InvokeMethod);
		}

		object Call(string sName, BindingFlags eAccess)
		{
			return m_oInstance.GetType().InvokeMember(sName, eAccess | BindingFlags.Public | BindingFlags.Instance, null, m_oInstance, m_tabParams.ToArray());
		}
	}
}

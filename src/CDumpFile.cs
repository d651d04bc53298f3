using System;
using System.IO;

namespace CoordinateTransformation.Utilities
{
	/// <summary>
	/// Writes a block of text into one file of a given directory, creating the file or
	/// overwriting what it held.
	/// </summary>
	public class CDumpFile
	{
		private string m_FileName;
		private string m_Dir;

		public CDumpFile( string FileName, string Dir )
		{
			m_FileName = FileName;
			m_Dir = Dir;
		}

		/// <summary>
		/// Writes Text into the file; returns false with the error text in Msg when it cannot.
		/// </summary>
		public bool Write( out string Msg, string Text )
		{
			Msg = "";
			bool ok = true;

			try
			{
				File.WriteAllText( Path.Combine( m_Dir, m_FileName ), Text );
			}
			catch( Exception except )
			{
				Msg = except.ToString();
				ok = false;
			}
			return( ok );
		}
	}
}

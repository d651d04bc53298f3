/*
 * Drives the form's private click handlers through reflection, as a click would, and then checks
 * the status box and the text files the run leaves in the temp folder. Click clears the four
 * output files first, runs one handler and requires both configuration reports to exist
 * afterwards. The status text is returned for content checks. ReadPoints and AssertSamePoints turn
 * output files back into points so that a round trip can be compared with its starting file within
 * a tolerance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CTWinDrv.Tests
{
	/// <summary>
	/// Drives the form's handlers as a click does. All of them write the same files in the temp
	/// folder, so they stay in this one class, whose tests xunit does not run in parallel.
	/// </summary>
	public class CTWinDrvFormTests
	{
		private static string Temp( string FileName )
		{
			return( Path.Combine( Path.GetTempPath(), FileName ) );
		}

		private static string Click( CoordinateTransformation.CTWinDrv.CTWinDrv Form, string Handler )
		{
			// Deletes the outputs first so that files left by an earlier test cannot satisfy the
			// existence checks below; File.Delete does nothing for a file that is not there.
			foreach( string Name in new string[] { "GlobalOutput.txt", "LocalOutput.txt", "ConfigurationReportForward.htm", "ConfigurationReportInverse.htm" } )
				File.Delete( Temp( Name ) );
			// A handler name that does not match makes GetMethod return null, and the Invoke call
			// then throws.
			typeof( CoordinateTransformation.CTWinDrv.CTWinDrv ).GetMethod( Handler, BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( Form, new object[] { Form, EventArgs.Empty } );
			string Status = StatusBox( Form ).Text;
			// Any status text holding the word Exception counts as a failed run.
			Assert.DoesNotContain( "Exception", Status );
			Assert.True( File.Exists( Temp( "ConfigurationReportForward.htm" ) ) );
			Assert.True( File.Exists( Temp( "ConfigurationReportInverse.htm" ) ) );
			return( Status );
		}

		private static RichTextBox StatusBox( CoordinateTransformation.CTWinDrv.CTWinDrv Form )
		{
			return( (RichTextBox)Field( Form, "richTextBoxStatus" ) );
		}

		private static object Field( CoordinateTransformation.CTWinDrv.CTWinDrv Form, string Name )
		{
			return( typeof( CoordinateTransformation.CTWinDrv.CTWinDrv ).GetField( Name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( Form ) );
		}

		private static double[][] ReadPoints( string FileName )
		{
			// Empty entries are dropped, so a trailing newline adds no point; each line must hold
			// two numbers joined by one space, as TextAdapter writes them.
			string[] Lines = File.ReadAllText( FileName ).Split( new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries );
			double[][] Points = new double[Lines.Length][];
			for( int i = 0; i < Lines.Length; i++ )
			{
				string[] Fields = Lines[i].Split( ' ' );
				Points[i] = new double[] { double.Parse( Fields[0], CultureInfo.InvariantCulture ), double.Parse( Fields[1], CultureInfo.InvariantCulture ) };
			}
			return( Points );
		}

		private static void AssertPoint( double X, double Y, double[] Point, double Tolerance )
		{
			Assert.InRange( Point[0], X - Tolerance, X + Tolerance );
			Assert.InRange( Point[1], Y - Tolerance, Y + Tolerance );
		}

		/// <summary>
		/// Both files are read from the temp folder, must hold the same number of points, and are
		/// compared in order.
		/// </summary>
		private static void AssertSamePoints( string Expected, string Actual, double Tolerance )
		{
			double[][] ExpectedPoints = ReadPoints( Temp( Expected ) );
			double[][] ActualPoints = ReadPoints( Temp( Actual ) );
			Assert.Equal( ExpectedPoints.Length, ActualPoints.Length );
			for( int i = 0; i < ExpectedPoints.Length; i++ )
				AssertPoint( ExpectedPoints[i][0], ExpectedPoints[i][1], ActualPoints[i], Tolerance );
		}

		[Fact]
		public void ProjUnprojProjReturnsTheProjectedPoints()
		{
			using( CoordinateTransformation.CTWinDrv.CTWinDrv Form = new CoordinateTransformation.CTWinDrv.CTWinDrv() )
			{
				string Status = Click( Form, "buttonInverseForward_Click" );
				Assert.Contains( "3250000", Status );
				// The first global point is checked to 1e-6, while the projected round trip only
				// has to come within 0.05.
				AssertPoint( -93.41010323, 32.42106257, ReadPoints( Temp( "GlobalOutput.txt" ) )[0], 1e-6 );
				AssertSamePoints( "Louisiana_SP.txt", "LocalOutput.txt", 0.05 );
			}
		}

		[Fact]
		public void UnprojProjUnprojReturnsTheGeographicPoints()
		{
			using( CoordinateTransformation.CTWinDrv.CTWinDrv Form = new CoordinateTransformation.CTWinDrv.CTWinDrv() )
			{
				string Status = Click( Form, "buttonForwardInverse_Click" );
				Assert.Contains( "-92.4451", Status );
				// Projected values get a tolerance of 0.05, while the geographic round trip below
				// must match to 1e-6.
				AssertPoint( 2895496.39, 738930.18, ReadPoints( Temp( "LocalOutput.txt" ) )[0], 0.05 );
				AssertSamePoints( "Louisiana_WGS84.txt", "GlobalOutput.txt", 1e-6 );
			}
		}

		[Fact]
		public void LocalGlobalLocalReturnsTheNad27Points()
		{
			using( CoordinateTransformation.CTWinDrv.CTWinDrv Form = new CoordinateTransformation.CTWinDrv.CTWinDrv() )
			{
				string Status = Click( Form, "buttonNeutralTransformation_Click" );
				Assert.Contains( "-108.5506", Status );
				AssertPoint( -104.99087296, 39.73919146, ReadPoints( Temp( "GlobalOutput.txt" ) )[0], 1e-6 );
				AssertSamePoints( "Colorado_NAD27_UNPROJ.txt", "LocalOutput.txt", 1e-6 );
			}
		}

		[Fact]
		public void InputSourceSwitchesBetweenBuiltInAndDiskFiles()
		{
			using( CoordinateTransformation.CTWinDrv.CTWinDrv Form = new CoordinateTransformation.CTWinDrv.CTWinDrv() )
			{
				// Checking the disk-files option must clear this earlier status text and set
				// m_BuiltInInputs to false.
				StatusBox( Form ).Text = "earlier output";
				( (RadioButton)Field( Form, "radioButtonDiskFiles" ) ).Checked = true;
				Assert.False( (bool)Field( Form, "m_BuiltInInputs" ) );
				Assert.Equal( "", StatusBox( Form ).Text );
				( (RadioButton)Field( Form, "radioButtonBuiltIn" ) ).Checked = true;
				Assert.True( (bool)Field( Form, "m_BuiltInInputs" ) );
			}
		}
	}
}

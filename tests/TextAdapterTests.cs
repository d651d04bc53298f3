/*
 * Checks that RunWithTextSource returns false with a telling message in three failure cases: an
 * unknown direction, a missing configuration file and an input line that is not two numbers.
 */
using System.IO;
using CoordinateTransformation;
using Xunit;

namespace CTWinDrv.Tests
{
	public class TextAdapterTests
	{
		[Fact]
		public void RunWithTextSourceReportsWhatWentWrong()
		{
			string Dir = Path.Combine( Path.GetTempPath(), "TextAdapterTests" );
			Directory.CreateDirectory( Dir );
			string Config = Path.Combine( Dir, "CT.xml" );
			using( Stream Sample = typeof( TextAdapter ).Assembly.GetManifestResourceStream( "CTWinDrv.TestData.CT_Colorado.xml" ) )
			using( FileStream Copy = File.Create( Config ) )
				Sample.CopyTo( Copy );
			string Input = Path.Combine( Dir, "Points.txt" );
			File.WriteAllText( Input, "-104.9903 39.7392\n\n-104.8214 north\n" );
			string Output = Path.Combine( Dir, "Output.txt" );
			string Msg;
			MultiPoint pts;
			int NumPoints;
			string Messages;

			Assert.False( TextAdapter.RunWithTextSource( out Msg, out pts, out NumPoints, out Messages, "sideways", Config, Input, Output ) );
			Assert.Contains( "sideways", Msg );

			Assert.False( TextAdapter.RunWithTextSource( out Msg, out pts, out NumPoints, out Messages, "forward", Path.Combine( Dir, "Missing.xml" ), Input, Output ) );
			// The exception from loading the missing file is caught, and its full text goes into
			// Msg.
			Assert.Contains( "FileNotFoundException", Msg );

			Assert.False( TextAdapter.RunWithTextSource( out Msg, out pts, out NumPoints, out Messages, "inverse", Config, Input, Output ) );
			Assert.Contains( "Line 3 of [" + Input + "]", Msg );
		}
	}
}

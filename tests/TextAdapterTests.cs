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
			File.WriteAllText( Config, "<CoordinateTransformation><GlobalCoordinateSystem>"
				+ "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]]"
				+ "</GlobalCoordinateSystem><LocalCoordinateSystem>"
				+ "GEOGCS[\"NAD27\",DATUM[\"North_American_Datum_1927\",SPHEROID[\"Clarke 1866\",6378206.4,294.978698213898],TOWGS84[-8,160,176,0,0,0,0]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]]"
				+ "</LocalCoordinateSystem></CoordinateTransformation>" );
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
			Assert.Contains( "FileNotFoundException", Msg );

			Assert.False( TextAdapter.RunWithTextSource( out Msg, out pts, out NumPoints, out Messages, "inverse", Config, Input, Output ) );
			Assert.Contains( "Line 3 of [" + Input + "]", Msg );
		}
	}
}

/*
 * Runs round-trip coordinate conversions from a small Windows form. Each button runs
 * TextAdapter.RunWithTextSource twice with the same configuration file, feeding the first pass's
 * output file into a second pass in the opposite direction. The m_BuiltInInputs flag, set by the
 * two radio buttons, decides where the input data and coordinate-system XML come from. They are
 * either embedded resources written to the temp folder through GetEmbeddedText, GetEmbeddedXml and
 * CDumpFile, or two files picked in open dialogs. Each pass's Messages text is saved as an HTML
 * report beside the outputs, and any failure is shown in full in the read-only status box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Reflection;
using CoordinateTransformation;
using CoordinateTransformation.Utilities;


namespace CoordinateTransformation.CTWinDrv
{
	public class CTWinDrv : System.Windows.Forms.Form
	{
		/// <summary>
		/// groupBox3 holds every other control; the input-source radio buttons sit in groupBox5,
		/// each action button in its own group box, and the status box at the bottom.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button buttonInverseForward;
		private System.Windows.Forms.Button buttonForwardInverse;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Button buttonNeutralTransformation;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.RadioButton radioButtonBuiltIn;
		private System.Windows.Forms.RadioButton radioButtonDiskFiles;
		private System.Windows.Forms.RichTextBox richTextBoxStatus;

		/// <summary>
		/// True selects embedded test data, false selects files chosen in dialogs; each click
		/// handler reads it once before gathering its inputs.
		/// </summary>
		private bool m_BuiltInInputs;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CTWinDrv()
		{
			InitializeComponent();
			// Starts true to agree with radioButtonBuiltIn being checked in InitializeComponent,
			// so the first click without touching the radio buttons uses embedded data.
			m_BuiltInInputs = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is never assigned in InitializeComponent, so it stays null and only the
			// base class disposes the child controls.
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonForwardInverse = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.buttonInverseForward = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.richTextBoxStatus = new System.Windows.Forms.RichTextBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.radioButtonDiskFiles = new System.Windows.Forms.RadioButton();
			this.radioButtonBuiltIn = new System.Windows.Forms.RadioButton();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.buttonNeutralTransformation = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.buttonForwardInverse);
			this.groupBox1.Location = new System.Drawing.Point(24, 216);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 80);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Forward Transformation followed by Inverse Transformation";
			// 
			// buttonForwardInverse
			// 
			this.buttonForwardInverse.Location = new System.Drawing.Point(120, 32);
			this.buttonForwardInverse.Name = "buttonForwardInverse";
			this.buttonForwardInverse.Size = new System.Drawing.Size(176, 23);
			this.buttonForwardInverse.TabIndex = 8;
			this.buttonForwardInverse.Text = "Unproj -> Proj -> Unproj";
			this.buttonForwardInverse.Click += new System.EventHandler(this.buttonForwardInverse_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.buttonInverseForward);
			this.groupBox2.Location = new System.Drawing.Point(24, 120);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(320, 72);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Inverse Transformation followed by Forward Transformation";
			// 
			// buttonInverseForward
			// 
			this.buttonInverseForward.Location = new System.Drawing.Point(120, 32);
			this.buttonInverseForward.Name = "buttonInverseForward";
			this.buttonInverseForward.Size = new System.Drawing.Size(176, 23);
			this.buttonInverseForward.TabIndex = 7;
			this.buttonInverseForward.Text = "Proj -> Unproj -> Proj";
			this.buttonInverseForward.Click += new System.EventHandler(this.buttonInverseForward_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.richTextBoxStatus);
			this.groupBox3.Controls.Add(this.groupBox5);
			this.groupBox3.Controls.Add(this.groupBox1);
			this.groupBox3.Controls.Add(this.groupBox2);
			this.groupBox3.Controls.Add(this.groupBox4);
			this.groupBox3.Location = new System.Drawing.Point(24, 24);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(376, 544);
			this.groupBox3.TabIndex = 12;
			this.groupBox3.TabStop = false;
			// 
			// richTextBoxStatus
			// 
			this.richTextBoxStatus.BackColor = System.Drawing.SystemColors.Menu;
			this.richTextBoxStatus.Location = new System.Drawing.Point(24, 424);
			this.richTextBoxStatus.Name = "richTextBoxStatus";
			this.richTextBoxStatus.ReadOnly = true;
			this.richTextBoxStatus.Size = new System.Drawing.Size(320, 96);
			this.richTextBoxStatus.TabIndex = 15;
			this.richTextBoxStatus.Text = "";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.radioButtonDiskFiles);
			this.groupBox5.Controls.Add(this.radioButtonBuiltIn);
			this.groupBox5.Location = new System.Drawing.Point(24, 24);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(320, 80);
			this.groupBox5.TabIndex = 14;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Input sources";
			// 
			// radioButtonDiskFiles
			// 
			this.radioButtonDiskFiles.Location = new System.Drawing.Point(24, 48);
			this.radioButtonDiskFiles.Name = "radioButtonDiskFiles";
			this.radioButtonDiskFiles.Size = new System.Drawing.Size(224, 24);
			this.radioButtonDiskFiles.TabIndex = 1;
			this.radioButtonDiskFiles.Text = "Disk files";
			this.radioButtonDiskFiles.CheckedChanged += new System.EventHandler(this.radioButtonDiskFiles_CheckedChanged);
			// 
			// radioButtonBuiltIn
			// 
			this.radioButtonBuiltIn.Checked = true;
			this.radioButtonBuiltIn.Location = new System.Drawing.Point(24, 24);
			this.radioButtonBuiltIn.Name = "radioButtonBuiltIn";
			this.radioButtonBuiltIn.Size = new System.Drawing.Size(216, 24);
			this.radioButtonBuiltIn.TabIndex = 0;
			this.radioButtonBuiltIn.TabStop = true;
			this.radioButtonBuiltIn.Text = "Built-in (from embedded resources)";
			this.radioButtonBuiltIn.CheckedChanged += new System.EventHandler(this.radioButtonBuiltIn_CheckedChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.buttonNeutralTransformation);
			this.groupBox4.Location = new System.Drawing.Point(24, 320);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(320, 80);
			this.groupBox4.TabIndex = 10;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Neutral Transformation";
			// 
			// buttonNeutralTransformation
			// 
			this.buttonNeutralTransformation.Location = new System.Drawing.Point(120, 32);
			this.buttonNeutralTransformation.Name = "buttonNeutralTransformation";
			this.buttonNeutralTransformation.Size = new System.Drawing.Size(176, 23);
			this.buttonNeutralTransformation.TabIndex = 8;
			this.buttonNeutralTransformation.Text = "Local -> Global -> Local";
			this.buttonNeutralTransformation.Click += new System.EventHandler(this.buttonNeutralTransformation_Click);
			// 
			// CTWinDrv
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 589);
			this.Controls.Add(this.groupBox3);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CTWinDrv";
			this.ShowInTaskbar = false;
			this.Text = "CT Coordinate Conversion Test Driver";
			this.Load += new System.EventHandler(this.OnLoad);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main() 
		{
			// STAThread on Main keeps the UI thread single-threaded apartment, which the open file
			// dialogs need.
			Application.Run(new CTWinDrv());
		}

		/// <summary>
		/// Reads an embedded resource by its manifest name, parses it as XML and returns the
		/// re-serialised text in Xml. Returns false, with the error text in StatusMsg, when the
		/// resource cannot be opened or parsed.
		/// </summary>
		private bool GetEmbeddedXml(
			out string StatusMsg,out string Xml,string Path)
		{
			StatusMsg = "";
			Xml = "";
			bool ok = true;
			Stream myStream = null;
			StreamReader myReader = null;
			XmlDocument xmldocument = null;

			try
			{
				myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream( Path );

				try
				{
					myReader = new StreamReader( myStream );
				}
				catch( Exception e )
				{
					StatusMsg = e.ToString();
					// GetManifestResourceStream returns null for an unknown resource name, and the
					// StreamReader constructor then throws ArgumentNullException; matching its
					// message swaps in a hint about the build action.
					if( StatusMsg.IndexOf( "System.ArgumentNullException: Value cannot be null.")>=0 )
						StatusMsg = "You need to set the build action in Solution Explorer for [" + Path + " ] to 'Embedded Resource'";

					// The outer catch receives this, sets ok to false and replaces StatusMsg with
					// this exception's full text, so the hint ends up inside that text.
					throw new ApplicationException( StatusMsg );
				}

				xmldocument = new XmlDocument();
				// With no resolver, loading does not fetch external DTDs or entities referenced by
				// the resource.
				xmldocument.XmlResolver = null;

				try
				{
					xmldocument.LoadXml( myReader.ReadToEnd() );
					// InnerXml re-serialises the parsed document, so what callers write to disk is
					// the parsed form rather than the resource's raw characters; a malformed
					// resource fails here, before any conversion starts.
					Xml = xmldocument.InnerXml;
				}
				catch( Exception e )
				{
					StatusMsg = e.ToString();
					// On a parse failure Xml stays empty and the caller gets false with the
					// exception text.
					ok = false;
				}
				finally
				{
					myReader.Close();
					myStream.Close();
				}
			}
			catch( Exception except )
			{
				StatusMsg = except.ToString();
				ok = false;
			}
			return( ok );
		}

		/// <summary>
		/// Reads an embedded resource as raw text with no parsing; like GetEmbeddedXml it returns
		/// false with the error text in StatusMsg when the resource cannot be opened, including the
		/// same build-action hint for an unknown name.
		/// </summary>
		private bool GetEmbeddedText(
			out string StatusMsg,out string Text,string Path)
		{
			StatusMsg = "";
			Text = "";
			bool ok = true;
			Stream myStream = null;
			StreamReader myReader = null;

			try
			{
				myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream( Path );

				try
				{
					myReader = new StreamReader( myStream );
				}
				catch( Exception e )
				{
					StatusMsg = e.ToString();
					if( StatusMsg.IndexOf( "System.ArgumentNullException: Value cannot be null.")>=0 )
						StatusMsg = "You need to set the build action in Solution Explorer for [" + Path + " ] to 'Embedded Resource'";

					throw new ApplicationException( StatusMsg );
				}

				try
				{
					Text = myReader.ReadToEnd();
				}
				catch( Exception e )
				{
					StatusMsg = e.ToString();
				}
				finally
				{
					// Closing the StreamReader also closes the resource stream it wraps.
					myReader.Close();
				}
			}
			catch( Exception except )
			{
				StatusMsg = except.ToString();
				ok = false;
			}
			return( ok );
		}

		/// <summary>
		/// Test program to call under a debugger.
		/// </summary>
		/// <param name="sender">Set</param>
		/// <param name="e">Set</param>
		private void buttonInverseForward_Click(object sender, System.EventArgs e)
		{
			int NumPoints = 0;
			string Msg = "";
			string Messages = "";
			string InputFileName = "";
			string ConfigurationFileName = "";
			string OutputFileName = "";
			string OutputDir = "";
			string EmbeddedInputText = "";
			string OutputText = "";
			string EmbeddedConfig = "";
			string EmbeddedConfigName = "";
			string EmbeddedInputName = "";
			OpenFileDialog ofd = new OpenFileDialog();
			CDumpFile df = null;

			try
			{
				this.Cursor = Cursors.WaitCursor;
				richTextBoxStatus.Clear();

				if( m_BuiltInInputs )
				{
					// input #1
					EmbeddedInputName = @"CTWinDrv.TestData.Louisiana_SP.txt";
					// Manifest names are the default namespace followed by the folder and file
					// name joined with dots.
					if( !GetEmbeddedText( out Msg,out EmbeddedInputText, EmbeddedInputName ) )
						throw new ApplicationException( Msg );

					// RunWithTextSource takes file names, so embedded inputs are first written to
					// the temp folder. The name given to CDumpFile is the same one appended to
					// OutputDir for InputFileName, so the converter reads the file just written.
					OutputDir = Path.GetTempPath();
					InputFileName = OutputDir + @"\Louisiana_SP.txt";
					OutputFileName = OutputDir + @"\GlobalOutput.txt";

					df = new CDumpFile( "Louisiana_SP.txt", OutputDir );
					if( !df.Write( out Msg, EmbeddedInputText ) )
						throw new ApplicationException( Msg );

					// input #2
					EmbeddedConfigName = @"CTWinDrv.TestData.CT_Louisiana.xml";
					// The configuration goes through GetEmbeddedXml while the point data goes
					// through GetEmbeddedText, so only the configuration is checked as well-formed
					// XML before use.
					if( !GetEmbeddedXml( out Msg,out EmbeddedConfig, EmbeddedConfigName ) )
						throw new ApplicationException( Msg );

					ConfigurationFileName = OutputDir + @"\CT_Louisiana.xml";
					df = new CDumpFile("CT_Louisiana.xml",OutputDir);
					if( ! df.Write( out Msg, EmbeddedConfig ) )
						throw new ApplicationException( Msg );
				}
				else
				{
					ofd.Title = "Select the file with PROJECTED data";
					ofd.InitialDirectory = @"C:\Jallerio\CartOff\Samples\InverseTransformations\lambert_conformal_conic\Datum.Kalianpur";
					ofd.Filter = "text files (*.txt)|*.txt";
					ofd.FilterIndex = 2 ;
					ofd.RestoreDirectory = true ;

					// input #1
					if(ofd.ShowDialog()==DialogResult.OK)
					{
						InputFileName = ofd.FileName;
						// The folder of the chosen input, with no trailing separator; all
						// outputs and reports go beside the chosen input.
						OutputDir = Path.GetDirectoryName(InputFileName);
						OutputFileName = OutputDir + @"\GlobalOutput.txt";
					}
					else
						return;

					this.Cursor = Cursors.WaitCursor;

					// input #2
					ofd= new OpenFileDialog();
					// A new dialog is built for the second file so the title and XML filter
					// replace those used for the data file.
					ofd.Title = "Select the file defining the coordinate systems";
					ofd.InitialDirectory = @"C:\Jallerio\CartOff\Samples\InverseTransformations\lambert_conformal_conic\Datum.Kalianpur";
					ofd.Filter = "Xml files (*.xml)|*.xml";
					ofd.FilterIndex = 2 ;
					ofd.RestoreDirectory = true ;

					// Cancelling either dialog returns at once; no conversion runs and the finally
					// block still restores the default cursor.
					if(ofd.ShowDialog()==DialogResult.OK)
					{
						ConfigurationFileName = ofd.FileName;
					}
					else
						return;
				}

				this.Cursor = Cursors.WaitCursor;

				// Perform the conversion operation...
				MultiPoint pts = new MultiPoint(1024);
				// First pass, direction "inverse": reads InputFileName and writes
				// GlobalOutput.txt. On success Msg carries the result text and Messages the
				// configuration report; on false Msg holds the error.
				if( !TextAdapter.RunWithTextSource(
					out Msg,
					out pts, 
					out NumPoints, 
					out Messages, 
					"inverse",
					ConfigurationFileName,
					InputFileName, 
					OutputFileName
					)
					)
					throw new ApplicationException( Msg );

				// Only the last pass's text reaches the status box, since this value is replaced
				// after the second pass.
				OutputText = Msg;
				df = new CDumpFile( "ConfigurationReportInverse.htm",OutputDir);
				if( !df.Write( out Msg, Messages ))
					throw new ApplicationException( Msg );

				// Chains the passes: the first pass's output is the second's input, and the second
				// writes LocalOutput.txt, so the original input and the round-trip result sit side
				// by side in OutputDir.
				InputFileName = OutputFileName;
				OutputFileName = OutputDir + @"\LocalOutput.txt";

				richTextBoxStatus.AppendText( @"ProjectedDataFilename [Louisiana_SP.txt]" + "\n" + @"EmbeddedConfigurationXml [CT_Louisiana.xml]" + "\n"  );

				// Second pass, direction "forward", with the same configuration file, taking the
				// data back to the form the input file had.
				if( !TextAdapter.RunWithTextSource(
						out Msg,
						out pts, 
						out NumPoints, 
						out Messages, 
						"forward",
						ConfigurationFileName,
						InputFileName,
						OutputFileName
						)					
					)
					throw new ApplicationException( Msg );

				OutputText = Msg;
				df = new CDumpFile( "ConfigurationReportForward.htm",OutputDir);
				if( !df.Write( out Msg, Messages ))
					throw new ApplicationException( Msg );

				// Reached only when both passes and both report writes succeed.
				richTextBoxStatus.AppendText( OutputText );
			}

			catch( Exception excp )
			{
				Msg = excp.ToString(); 
				richTextBoxStatus.AppendText( Msg );
			}

			finally
			{
				// Runs after success, failure or an early return from a cancelled dialog.
				this.Cursor = Cursors.Default;
			}

		}

		/// <summary>
		/// Test program to call under a debugger.
		/// </summary>
		/// <param name="sender">Set</param>
		/// <param name="e">Set</param>
		private void buttonForwardInverse_Click(object sender, System.EventArgs e)
		{
			int NumPoints = 0;
			string Msg = "";
			string Messages = "";
			string InputFileName = "";
			string ConfigurationFileName = "";
			string OutputFileName = "";
			string OutputDir = "";
			string EmbeddedInputText = "";
			string OutputText = "";
			string EmbeddedConfig = "";
			string EmbeddedConfigName = "";
			string EmbeddedInputName = "";
			OpenFileDialog ofd = new OpenFileDialog();
			CDumpFile df = null;

			try
			{
				this.Cursor = Cursors.WaitCursor;
				richTextBoxStatus.Clear();

				if( m_BuiltInInputs )
				{
					// input #1
					EmbeddedInputName = @"CTWinDrv.TestData.Louisiana_WGS84.txt";
					if( !GetEmbeddedText( out Msg,out EmbeddedInputText, EmbeddedInputName ) )
						throw new ApplicationException( Msg );

					OutputDir = Path.GetTempPath();
					InputFileName = OutputDir + @"\Louisiana_WGS84.txt";
					OutputFileName = OutputDir + @"\LocalOutput.txt";

					df = new CDumpFile( "Louisiana_WGS84.txt", OutputDir );
					if( !df.Write( out Msg, EmbeddedInputText ) )
						throw new ApplicationException( Msg );

					// input #2
					EmbeddedConfigName = @"CTWinDrv.TestData.CT_Louisiana.xml";
					if( !GetEmbeddedXml( out Msg,out EmbeddedConfig, EmbeddedConfigName ) )
						throw new ApplicationException( Msg );

					ConfigurationFileName = OutputDir + @"\CT_Louisiana.xml";
					df = new CDumpFile("CT_Louisiana.xml",OutputDir);
					if( ! df.Write( out Msg, EmbeddedConfig ) )
						throw new ApplicationException( Msg );
				}
				else
				{
					ofd.Title = "Select the file with UNPROJECTED data";
					ofd.InitialDirectory = @"C:\Jallerio\CartOff\Samples\ForwardTransformations\lambert_conformal_conic\Datum.Kalianpur";
					ofd.Filter = "text files (*.txt)|*.txt";
					ofd.FilterIndex = 2 ;
					ofd.RestoreDirectory = true ;

					// input #1
					if(ofd.ShowDialog()==DialogResult.OK)
					{
						InputFileName = ofd.FileName;
						OutputDir = Path.GetDirectoryName(InputFileName);
						OutputFileName = OutputDir + @"\LocalOutput.txt";
					}
					else
						return;

					this.Cursor = Cursors.WaitCursor;

					// input #2
					ofd= new OpenFileDialog();
					ofd.Title = "Select the file defining the coordinate systems";
					ofd.InitialDirectory = @"C:\Jallerio\CartOff\Samples\ForwardTransformations\lambert_conformal_conic\Datum.Kalianpur";
					ofd.Filter = "Xml files (*.xml)|*.xml";
					ofd.FilterIndex = 2 ;
					ofd.RestoreDirectory = true ;

					if(ofd.ShowDialog()==DialogResult.OK)
					{
						ConfigurationFileName = ofd.FileName;
					}
					else
						return;
				}

				this.Cursor = Cursors.WaitCursor;

				// Perform the conversion operation...
				MultiPoint pts = new MultiPoint(1024);
				// First pass, direction "forward"; its report is written as
				// ConfigurationReportForward.htm before the second pass reuses Msg and Messages.
				if( !TextAdapter.RunWithTextSource(
					out Msg,
					out pts, 
					out NumPoints, 
					out Messages, 
					"forward",
					ConfigurationFileName,
					InputFileName, 
					OutputFileName
					)
					)
					throw new ApplicationException( Msg );

				OutputText = Msg;
				df = new CDumpFile( "ConfigurationReportForward.htm",OutputDir);
				if( !df.Write( out Msg, Messages ))
					throw new ApplicationException( Msg );

				// The forward output becomes the inverse input, and GlobalOutput.txt receives the
				// round-trip result.
				InputFileName = OutputFileName;
				OutputFileName = OutputDir + @"\GlobalOutput.txt";

				if( !TextAdapter.RunWithTextSource(
					out Msg,
					out pts, 
					out NumPoints, 
					out Messages, 
					"inverse",
					ConfigurationFileName,
					InputFileName,
					OutputFileName
					)					
					)
					throw new ApplicationException( Msg );

				OutputText = Msg;
				df = new CDumpFile( "ConfigurationReportInverse.htm",OutputDir);
				if( !df.Write( out Msg, Messages ))
					throw new ApplicationException( Msg );

				richTextBoxStatus.AppendText( OutputText );
			}

			catch( Exception excp )
			{
				Msg = excp.ToString(); 
				richTextBoxStatus.AppendText( Msg );
			}

			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Test program to call under a debugger.
		/// </summary>
		/// <param name="sender">Set</param>
		/// <param name="e">Set</param>
		private void buttonNeutralTransformation_Click(object sender, System.EventArgs e)
		{
			int NumPoints = 0;
			string Msg = "";
			string Messages = "";
			string InputFileName = "";
			string ConfigurationFileName = "";
			string OutputFileName = "";
			string OutputDir = "";
			string EmbeddedInputText = "";
			string OutputText = "";
			string EmbeddedConfig = "";
			string EmbeddedConfigName = "";
			string EmbeddedInputName = "";
			OpenFileDialog ofd = new OpenFileDialog();
			CDumpFile df = null;

			try
			{
				this.Cursor = Cursors.WaitCursor;
				richTextBoxStatus.Clear();

				if( m_BuiltInInputs )
				{
					// input #1
					EmbeddedInputName = @"CTWinDrv.TestData.Colorado_NAD27_UNPROJ.txt";
					if( !GetEmbeddedText( out Msg,out EmbeddedInputText, EmbeddedInputName ) )
						throw new ApplicationException( Msg );

					OutputDir = Path.GetTempPath();
					InputFileName = OutputDir + @"\Colorado_NAD27_UNPROJ.txt";
					OutputFileName = OutputDir + @"\GlobalOutput.txt";

					df = new CDumpFile( "Colorado_NAD27_UNPROJ.txt", OutputDir );
					if( !df.Write( out Msg, EmbeddedInputText ) )
						throw new ApplicationException( Msg );

					// input #2
					EmbeddedConfigName = @"CTWinDrv.TestData.CT_Colorado.xml";
					if( !GetEmbeddedXml( out Msg,out EmbeddedConfig, EmbeddedConfigName ) )
						throw new ApplicationException( Msg );

					ConfigurationFileName = OutputDir + @"\CT_Colorado.xml";
					df = new CDumpFile("CT_Colorado.xml",OutputDir);
					if( ! df.Write( out Msg, EmbeddedConfig ) )
						throw new ApplicationException( Msg );

				}
				else
				{
					ofd.Title = "Select the file with LOCAL data";
					ofd.InitialDirectory = @"C:\Jallerio\CartOff\Samples\NeutralTransformations\Local-To-Global\Datum.NAD27";
					ofd.Filter = "text files (*.txt)|*.txt";
					ofd.FilterIndex = 2 ;
					ofd.RestoreDirectory = true ;

					// input #1
					if(ofd.ShowDialog()==DialogResult.OK)
					{
						InputFileName = ofd.FileName;
						OutputDir = Path.GetDirectoryName(InputFileName);
						OutputFileName = OutputDir + @"\GlobalOutput.txt";
					}
					else
						return;

					this.Cursor = Cursors.WaitCursor;

					// input #2
					ofd= new OpenFileDialog();
					ofd.Title = "Select the file defining the coordinate systems";
					ofd.InitialDirectory = @"C:\Jallerio\CartOff\Samples\NeutralTransformations\Local-To-Global\Datum.NAD27";
					ofd.Filter = "Xml files (*.xml)|*.xml";
					ofd.FilterIndex = 2 ;
					ofd.RestoreDirectory = true ;

					if(ofd.ShowDialog()==DialogResult.OK)
					{
						ConfigurationFileName = ofd.FileName;
					}
					else
						return;

					this.Cursor = Cursors.WaitCursor;

				}
				// Perform the conversion operation...
				MultiPoint pts = new MultiPoint(1024);
				// Inverse pass from the local input to GlobalOutput.txt; the forward pass below
				// then turns that file back into LocalOutput.txt.
				if( !TextAdapter.RunWithTextSource(
					out Msg,
					out pts, 
					out NumPoints, 
					out Messages, 
					"inverse",
					ConfigurationFileName,
					InputFileName, 
					OutputFileName
					)
					)
					throw new ApplicationException( Msg );

				OutputText = Msg;
				df = new CDumpFile( "ConfigurationReportInverse.htm",OutputDir);
				if( !df.Write( out Msg, Messages ))
					throw new ApplicationException( Msg );

				InputFileName = OutputFileName;
				OutputFileName = OutputDir + @"\LocalOutput.txt";

				if( !TextAdapter.RunWithTextSource(
					out Msg,
					out pts, 
					out NumPoints, 
					out Messages, 
					"forward",
					ConfigurationFileName,
					InputFileName,
					OutputFileName
					)					
					)
					throw new ApplicationException( Msg );

				OutputText = Msg;
				df = new CDumpFile( "ConfigurationReportForward.htm",OutputDir);
				if( !df.Write( out Msg, Messages ))
					throw new ApplicationException( Msg );

				richTextBoxStatus.AppendText( OutputText );
			}

			catch( Exception excp )
			{
				Msg = excp.ToString(); 
				richTextBoxStatus.AppendText( Msg );
			}

			finally
			{
				this.Cursor = Cursors.Default;
			}

		}

		/// <summary>
		/// Attached to the form's Load event in InitializeComponent; with an empty body, all setup
		/// happens in the constructor.
		/// </summary>
		private void OnLoad(object sender, System.EventArgs e)
		{
		}

		private void radioButtonBuiltIn_CheckedChanged(object sender, System.EventArgs e)
		{
			// Sets the flag read by the three button handlers and clears any earlier results from
			// the status box.
			m_BuiltInInputs = true;
			richTextBoxStatus.Clear();
		}

		private void radioButtonDiskFiles_CheckedChanged(object sender, System.EventArgs e)
		{
			// Switches the next click to the dialog path and clears the status box.
			m_BuiltInInputs = false;
			richTextBoxStatus.Clear();
		}

	}
}

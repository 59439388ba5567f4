using System;
using CyvoLix;
using EPScanner;
using ScanLibCtl;
using TalveNex;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The image and scanner performers as far as they run without their ActiveX controls, which
	/// Mono cannot host: the rules of their selection-list properties and of CompInfo.
	/// </summary>
	[Collection("clsAppGlobals")]
	public class ImagingTests
	{
		const int S_CompType = 8, S_FileType = 10, S_PageOption = 15, S_ScanTo = 16;
		const int I_SaveFileType = 41, I_SavePageType = 42, I_SaveCompType = 43, I_CompInfo = 54;

		[Fact]
		public void ScannerTakesTheScanControlsValuesUnderTheirDisplayNames()
		{
			Scanner s = new Scanner();
			s.setProperty(S_CompType, null, CompressionTypeConstants.LZW);
			s.setProperty(S_FileType, null, FileTypeConstants.BMP_Bitmap);
			s.setProperty(S_PageOption, null, PageOptionConstants.OverwriteAllPages);
			s.setProperty(S_ScanTo, null, ScanToConstants.FileOnly);
			Assert.Equal("LZW", s.GetDescObject(S_CompType).ToDispString());
			Assert.Equal("BMP Bitmap", s.GetDescObject(S_FileType).ToDispString());
			Assert.Equal("OverwriteAllPages", s.GetDescObject(S_PageOption).ToDispString());
			Assert.Equal("FileOnly", s.GetDescObject(S_ScanTo).ToDispString());
			// a file type the scan control has no name for is refused
			s.setProperty(S_FileType, null, (FileTypeConstants)4);
			Assert.Equal(FileTypeConstants.BMP_Bitmap, s.getProperty(S_FileType, null));
		}

		[Fact]
		public void ImageBoxSaveSettingsKeepListedValuesOnly()
		{
			ImageBox b = new ImageBox();
			b.setProperty(I_SaveFileType, null, ImgeditLibCtl.FileTypeConstants.TIFF);
			b.setProperty(I_SavePageType, null, ImgeditLibCtl.PageTypeConstants.Gray8);
			b.setProperty(I_SaveCompType, null, enumCompType.LZW);
			b.setProperty(I_SaveCompType, null, "LZW");
			b.setProperty(I_SavePageType, null, (short)3);
			Assert.Equal(enumCompType.LZW, b.getProperty(I_SaveCompType, null));
			Assert.Equal(ImgeditLibCtl.PageTypeConstants.Gray8, b.getProperty(I_SavePageType, null));
			// the compression options take a CompInfo, not a plain number
			b.setProperty(I_CompInfo, null, 0x41);
			Assert.Equal("Default", b.GetDescObject(I_CompInfo).ToDispString());
		}

		[Fact]
		public void CompInfoNamesEachOptionBitEndingInASemicolon()
		{
			CompInfo c = PropCompInfo.ToCompInfo(0x6001);
			Assert.Equal("EOL;Low Compression/Medium Quality (JPEG compression only);Low Compression/Low Quality (JPEG compression only);", c.ToString());
			Assert.Equal("Default", PropCompInfo.ToCompInfo("x").ToString());
			Assert.Equal("", PropCompInfo.ToCompInfo(0x8000).ToString());
		}
	}
}

/*
 * Describes what a scanner supports: colors, maximum height and width, and ranges with step data
 * for resolution, brightness and contrast. PropScannerAttributesDesc gets one from the owning
 * Scanner and passes it to dlgScannerAttributes.LoadData along with the current attributes.
 */
namespace EPScanner
{
	/// <summary>
	/// Summary description for ScannerCapability.
	/// </summary>
	public class ScannerCapability
	{
		public int Colors = 24;
		
		public float MaximumHeight=100f;
		public float MaximumHeightADF=100f;
		public float MaximumWidth=100f;
		
		/// <summary>
		/// Minimum and maximum start equal, so the default range holds only the value 300.
		/// </summary>
		public long MinimumResolution=300;
		public long MaximumResolution=300;
		public ResolutionStep ResStep=new ResolutionStep();

		public long MinimumBrightness=300;
		public long MaximumBrightness=300;
		public ResolutionStep BrightStep=new ResolutionStep();
		public bool AutoBrightness=true;

		public long MinimumContrast=300;
		public long MaximumContrast=300;
		public ResolutionStep ContrastStep=new ResolutionStep();
		public bool AutoContrast=true;

		public bool ADFAvailable=false;

		public ScannerCapability()
		{
		}
	}
}

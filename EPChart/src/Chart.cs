/*
 * Wraps an embedded chart control (axMSChart1) in a UserControl and exposes it to the CyvoLix host
 * as a performer with numbered properties, events and methods. Every property value lives in
 * propDescs, indexed by the ID_ constants: setProperty stores a value and OnPropertyChange pushes
 * it into the chart, while the indexer refreshes some entries from the live chart before returning
 * them. Chart events become host events held in EPevents, and six axis groups each hold four
 * sub-events addressed by flat IDs that GetEventIndexByID decodes. The static constructor fills
 * the shared name, description, method and text tables before any instance exists. A new control
 * then runs setDefault and a loaded one runs OnDeserialize; either sets bLoaded so data can flow
 * into the chart.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.Serialization;
using CyvoLix;

namespace EPChart{
	/// <summary>
	/// Serialization goes through ISerializable, so GetObjectData and the protected constructor
	/// hand the work to clsPerformerSerializer instead of using the runtime's field-by-field
	/// serialization.
	/// </summary>
	[Serializable]
	public class Chart : UserControl, IPerformer, Iepid, IProperties, ISerializable, IUIResource, IControlAttributes
	{
		/// <summary>
		/// Reported unchanged through the Version property.
		/// </summary>
		const short VERSION = 1;

		#region event ID
		#region IDE_EventName
		/// <summary>
		/// Flat event IDs. Together with the shared EVENT_ID mouse and key IDs, they are turned
		/// into EPevents slots by GetEventIndexByID. 102 to 130 rely on a linear formula there, so
		/// these numbers must stay consecutive and in the same order as the slots filled in
		/// initEvents and the names in initMethodEventNames.
		/// </summary>
		private const int IDE_Click = 100;
		private const int IDE_DblClick = 101;
		/// <summary>
		/// The six axis IDs 102 to 107 name the group events. They also serve as the mainID values
		/// that GetEventIndexByID returns for sub-events, which is why getEventByID,
		/// getEventNameByID and getEventDescByID all switch on them.
		/// </summary>
		private const int IDE_AxisActivated = 102;
		private const int IDE_AxisSelected = 103;
		private const int IDE_AxisLabelActivated = 104;
		private const int IDE_AxisLabelSelected = 105;
		private const int IDE_AxisTitleActivated = 106;
		private const int IDE_AxisTitleSelected = 107;
		private const int IDE_ChartActivated = 108;
		private const int IDE_ChartSelected = 109;
		/// <summary>
		/// DonePainting is the one chart event whose handler receives no mouse flags, so it does
		/// not update ShiftKeyDown or ControlKeyDown.
		/// </summary>
		private const int IDE_DonePainting = 110;
		private const int IDE_FootnoteActivated = 111;
		private const int IDE_FootnoteSelected = 112;
		private const int IDE_LegendActivated = 113;
		private const int IDE_LegendSelected = 114;
		#endregion
		#region add event ID
		/// <summary>
		/// The drag IDs continue the sequence at 115. The linear mapping puts them in EPevents
		/// slots 20 to 24; for example 115 - 108 + 13 gives 20.
		/// </summary>
		private const int IDE_DragEnter = 115;
		private const int IDE_DragOver = 116;
		private const int IDE_DragLeave = 117;
		private const int IDE_DragDrop = 118;
		private const int IDE_DropMe = 119;
		#endregion
		#region EPVB:add event ID++
		/// <summary>
		/// 120 maps to slot 25 (120 - 108 + 13), which is where PlotActivated sits in EventNames
		/// and in initEvents.
		/// </summary>
		private const int IDE_PlotActivated = 120;
		private const int IDE_PlotSelected = 121;
		private const int IDE_PointLabelActivated = 122;
		private const int IDE_PointLabelSelected = 123;
		private const int IDE_SeriesActivated = 124;
		private const int IDE_SeriesSelected = 125;
		private const int IDE_TitleActivated = 126;
		private const int IDE_TitleSelected = 127;
		/// <summary>
		/// Point events come after the title events here, so in EPevents PointActivated and
		/// PointSelected take slots 33 and 34, after the point label, series and title events.
		/// </summary>
		private const int IDE_PointActivated = 128;
		private const int IDE_PointSelected = 129;
		/// <summary>
		/// KeyPress must stay the highest flat ID. 130 maps to slot 35, the last of the 36 slots,
		/// and any higher ID below the axis bases is rejected by the range check in
		/// GetEventIndexByID.
		/// </summary>
		private const int IDE_KeyPress = 130;
		#endregion
		#region Event group ID
		/// <summary>
		/// Each axis group owns the 100 IDs from its base upward, though only the first ECount_ of
		/// them are used.
		/// </summary>
		private const int EBase_AxisActivated = 20900;
		/// <summary>
		/// The bases are 100 apart, but each group accepts only its base through base + 3. For
		/// example, 21004 matches no group and is reported as unknown.
		/// </summary>
		private const int EBase_AxisSelected = 21000;
		private const int EBase_AxisLabelActivated = 21100;
		private const int EBase_AxisLabelSelected = 21200;
		private const int EBase_AxisTitleActivated = 21300;
		private const int EBase_AxisTitleSelected = 21400;
		#endregion

		#endregion
		#region IDM_MethodName
		/// <summary>
		/// The method IDs double as indexes into objMethods and into the method text tables. DO
		/// switches on them through clsAction.nMethodID, so an ID, its objMethods slot and its DO
		/// case must agree.
		/// </summary>
		private const int IDM_SetProp						= 0;
		private const int IDM_AssignActs					= 1;
		private const int IDM_Stacking					= 2;
		private const int IDM_BringUp						= 3;
		/// <summary>
		/// The count must equal the objMethods length and the value returned by getMethodCount.
		/// </summary>
		private const int MethodCount						= 4;
		#endregion


		#region ID_Name
		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the property text tables alike. A
		/// number must mean the same property in every one of them, and in the switch statements of
		/// the indexer and OnPropertyChange. OnDeserialize replays every index except 0.
		/// </summary>
		private const short ID_Name							= 0;
		private const short ID_Left							= 1;
		private const short ID_Top							= 2;
		private const short ID_Width							= 3;
		private const short ID_Height							= 4;
		private const short ID_Enabled						= 5;
		private const short ID_Visible						= 6;
		/// <summary>
		/// Read-only. The indexer overwrites the stored value with the chart's ActiveSeriesCount on
		/// every read.
		/// </summary>
		private const short ID_ActiveSeriesCount				= 7;
		private const short ID_AllowDithering					= 8;
		private const short ID_AllowDynamicRotation			= 9;
		private const short ID_AllowSelections				= 10;
		private const short ID_AllowSeriesSelection			= 11;
		private const short ID_Chart3d						= 12;
		private const short ID_ChartType						= 13;
		/// <summary>
		/// Holds a ChartDS. A change runs applyData, and OnDeserialize links the source to
		/// onSourceReady so later refreshes reach the chart.
		/// </summary>
		private const short ID_DataSource						= 14;
		private const short ID_CurrentValue					= 15;
		private const short ID_DrawMode						= 16;
		private const short ID_FootNoteFont					= 17;
		private const short ID_FootNoteText					= 18;
		private const short ID_MousePointer					= 19;
		/// <summary>
		/// Holds a Plot value whose fields applyPlot copies into axMSChart1.Plot and setDefault
		/// fills from it.
		/// </summary>
		private const short ID_Plot							= 20;
		private const short ID_ColumnCount					= 21;
		private const short ID_ColumnLabel					= 22;
		private const short ID_ColumnLabelLevel				= 23;
		private const short ID_ColumnLabelCount				= 24;
		private const short ID_Column							= 25;
		private const short ID_SeriesType						= 26;
		private const short ID_Row							= 27;
		private const short ID_RowCount						= 28;
		private const short ID_RowLabel						= 29;
		private const short ID_RowLabelLevelCount				= 30;
		private const short ID_RowLabelLevel					= 31;
		private const short ID_ShowLegend						= 32;
		private const short ID_TabStop						= 33;
		private const short ID_TabIndex						= 34;
		private const short ID_TextLengthType					= 35;
		private const short ID_TitleFont						= 36;
		private const short ID_TitleText						= 37;
		#region add properties
		private const short ID_Menu							= 38;
		private const short ID_AllowDrop						= 39;
		private const short ID_DropTypes						= 40;
		private const short ID_DropData						= 41;

		private const short ID_AllowDrag						= 42;
		private const short ID_DragCursor						= 43;
		private const short ID_NoDropCurs						= 44;
		#endregion
		#region EPVB:add properties++
		/// <summary>
		/// Properties 45 to 48 are read-only for the user. The chart event handlers write them just
		/// before firing, so they describe only the most recent chart event.
		/// </summary>
		private const short ID_ShiftKeyDown					= 45;
		private const short ID_ControlKeyDown					= 46;
		private const short ID_EventRow						= 47;
		private const short ID_EventSeries					= 48;
		/// <summary>
		/// Stored on the control through the ZOrder property. Once bLoaded is set, a change asks
		/// the host form to reorder its controls.
		/// </summary>
		private const short ID_ZOrder							= 49;
		#endregion

		

		/// <summary>
		/// This count must equal the number of ID_ constants and the size of the property arrays,
		/// which are all 50.
		/// </summary>
		private const short PropertyCount						= 50;
		/// <summary>
		/// Category number passed to every text table built in InitUIRes, alongside TYPENAME and a
		/// base number chosen per table.
		/// </summary>
		private const ushort CatID							= 50;

		#endregion

		#region ID_Name2
		/// <summary>
		/// Created in InitializeComponent and kept at 0,0, filling the client area. Every chart
		/// property, data load and chart event passes through this one object.
		/// </summary>
		private AxMSChart20Lib.AxMSChart axMSChart1;
		#endregion

		#region design time/run time data members
		/// <summary>
		/// False until setDefault or OnDeserialize completes. While it is false, applyData returns
		/// at once and a ZOrder change does not ask the form to reorder, so the property replay
		/// during loading stays cheap and side-effect free.
		/// </summary>
		private bool bLoaded = false;
		// type name
		private static string TYPENAME;
		// type description
		private static string sDesc;
		// toolbox icon
		private static System.Drawing.Image DefImg;
		// The container of this control.
		private IEPUIDesigner grpOwner=null;
		#endregion


		#region run time data members
		private System.ComponentModel.Container components = null;
		#endregion

		//*****************************************
		// other common data members
		//*****************************************
		//  START - Common for performer
		//*****************************************
		private int nParentID=0;
		/// <summary>
		/// Per-instance icon. ImageIcon falls back to the shared DefImg while this is null.
		/// </summary>
		private System.Drawing.Image instImg=null;
		private int nID=0;
		/// <summary>
		/// Set to 36 by the static constructor. Static initialization finishes before any instance
		/// field initializer runs, so EPevents below is always created with that length rather than
		/// with zero.
		/// </summary>
		private static short eventCount;
		/// <summary>
		/// One slot per event, in the same order as EventNames. Slots 7 to 12 hold clsMultiEvent
		/// groups and slot 35 holds emKeyPress. All are filled in initEvents.
		/// </summary>
		private CyvoLix.IEvent[] EPevents = new CyvoLix.IEvent[eventCount];
		// End of events
		private static string[] EventNames;
		private static string[] EventDescs;
		#region EPVB:events++
		/// <summary>
		/// These five events fill EPevents slots 0 to 4. At design time the chart handlers call
		/// their handler methods directly, instead of firing through EPevents.
		/// </summary>
		private clsEPMouseEvent eMouseDown = new clsEPMouseEvent((int)EVENT_ID.IDE_MOUSEDOWN);
		private clsEPMouseEvent eMouseMove = new clsEPMouseEvent((int)EVENT_ID.IDE_MOUSEMOVE);
		private clsEPMouseEvent eMouseUp = new clsEPMouseEvent((int)EVENT_ID.IDE_MOUSEUP);
		private clsEPKeyEvent eKeyDown = new clsEPKeyEvent((int)EVENT_ID.IDE_KEYDOWN);
		private clsEPKeyEvent eKeyUp = new clsEPKeyEvent((int)EVENT_ID.IDE_KEYUP);

		/// <summary>
		/// Slots 5 and 6. initEvents wires the chart's click and double-click straight to these
		/// objects' epHandler, so replacing slot 5 or 6 later does not change what a click fires.
		/// </summary>
		private clsEPEvent eClick = new clsEPEvent(IDE_Click);
		private clsEPEvent eDblClick = new clsEPEvent(IDE_DblClick);
		#region Chart event
		/// <summary>
		/// The sub-event count per axis group. The static constructor sets each to 4, one for each
		/// axis number 0 to 3 that fireAxisEvent accepts. The sizes of the name arrays and
		/// sub-event arrays follow these counts.
		/// </summary>
		private static short ECount_AxisActivated;
		private static string[] EventNamesAxisActivated;
		private static string[] EventDescsAxisActivated;

		
		private static short ECount_AxisSelected;
		private static string[] EventNamesAxisSelected;
		private static string[] EventDescsAxisSelected;

		
		
		private static short ECount_AxisLabelActivated;
		private static string[] EventNamesAxisLabelActivated;
		private static string[] EventDescsAxisLabelActivated;

		private static short ECount_AxisLabelSelected;
		private static string[] EventNamesAxisLabelSelected;
		private static string[] EventDescsAxisLabelSelected;

		
		private static short ECount_AxisTitleActivated;
		private static string[] EventNamesAxisTitleActivated;
		private static string[] EventDescsAxisTitleActivated;

		private static short ECount_AxisTitleSelected;
		private static string[] EventNamesAxisTitleSelected;
		private static string[] EventDescsAxisTitleSelected;
		#endregion

		#region add events
		private clsEPEvent eDragEnter = new clsEPEvent(IDE_DragEnter);
		private clsEPEvent eDragOver = new clsEPEvent(IDE_DragOver);
		private clsEPEvent eDragLeave = new clsEPEvent(IDE_DragLeave);
		private clsEPEvent eDragDrop = new clsEPEvent(IDE_DragDrop);
		private clsEPEvent eDropMe = new clsEPEvent(IDE_DropMe);
		#endregion

		#region EPVB:push events++
		/// <summary>
		/// Groups the per-key events. initEvents sets its BaseEventID, and each key's event ID is
		/// that base plus the key code.
		/// </summary>
		KeyEvents emKeyPress = new KeyEvents(IDE_KeyPress);
		#endregion
		#region Chart Event
		/// <summary>
		/// Sub-event arrays of length 4. initEvents fills them with IDs base + 0 to base + 3 and
		/// attaches each array to its clsMultiEvent; getEventByID returns entries from them for IDs
		/// in each group's range.
		/// </summary>
		private clsEPEvent[] EPeventsAxisActivated = new clsEPEvent[ECount_AxisActivated];
		private clsEPEvent[] EPeventsAxisSelected = new clsEPEvent[ECount_AxisSelected];
		private clsEPEvent[] EPeventsAxisLabelActivated = new clsEPEvent[ECount_AxisLabelActivated];
		private clsEPEvent[] EPeventsAxisLabelSelected = new clsEPEvent[ECount_AxisLabelSelected];
		private clsEPEvent[] EPeventsAxisTitleActivated = new clsEPEvent[ECount_AxisTitleActivated];
		private clsEPEvent[] EPeventsAxisTitleSelected = new clsEPEvent[ECount_AxisTitleSelected];
		#endregion
		/// <summary>
		/// Save-needed flag, read through Changed. It is set only in design mode, by
		/// OnPropertyChange or by writing Changed.
		/// </summary>
		private bool bDirty=false;
		/// <summary>
		/// These sizes are MethodCount and
		/// PropertyCount.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[MethodCount];
		/// <summary>
		/// English defaults filled by initPropertyNames. InitUIRes copies them into the text
		/// tables, and GetPropertyName and GetPropertyDesc read those tables, not these arrays.
		/// </summary>
		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];
		/// <summary>
		/// Per-instance property store, one descriptor per ID_ constant, built in
		/// initPropertyTypes. Each descriptor's objProperty holds the current value that
		/// OnPropertyChange reads.
		/// </summary>
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		#region UI text objects
		/// <summary>
		/// Localizable text tables created once in InitUIRes. Name and description lookups pass one
		/// of these tables and an index to clsAppGlobals.objUIText.GetText.
		/// </summary>
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;
		private static clsUIMessages objUIEventAxisActivated;
		private static clsUIMessages objUIEventAxisSelected;
		private static clsUIMessages objUIEventAxisLabelActivated;
		private static clsUIMessages objUIEventAxisLabelSelected;
		private static clsUIMessages objUIEventAxisTitleActivated;
		private static clsUIMessages objUIEventAxisTitleSelected;
		private static clsUIMessages objEventDCAxisActivated;
		private static clsUIMessages objEventDCAxisSelected;
		private static clsUIMessages objEventDCAxisLabelActivated;
		private static clsUIMessages objEventDCAxisLabelSelected;
		private static clsUIMessages objEventDCAxisTitleActivated;
		private static clsUIMessages objEventDCAxisTitleSelected;
		#endregion

		#region add prop
		/// <summary>
		/// Set by OnMouseDown and cleared by OnMouseUp. Rectangle.Empty means no left-button press
		/// is pending, so OnMouseMove will not start a drag.
		/// </summary>
		private System.Drawing.Rectangle dragBoxFromMouseDown = Rectangle.Empty;
		private System.Drawing.Point screenOffset;
		/// <summary>
		/// Reads the stored Plot through PropPlot.ToPlot and assigns its fields one by one.
		/// setDefault copies the same fields in the other direction, so a Plot field added to one
		/// list belongs in the other as well.
		/// </summary>
		protected void applyPlot()
		{
			// Pushes every stored plot setting into the ActiveX chart in one pass. This runs
			// whenever the PlotSettings property changes.
			Plot plt = PropPlot.ToPlot( propDescs[ID_Plot].objProperty.getCoreValue());
			axMSChart1.Plot.AngleUnit = plt.angleUnit;
			axMSChart1.Plot.AutoLayout = plt.autoLayout;
			axMSChart1.Plot.BarGap = plt.bargap;
			axMSChart1.Plot.Clockwise = plt.clockwise;
			axMSChart1.Plot.DataSeriesInRow = plt.DataSeriesInRow;
			axMSChart1.Plot.DepthToHeightRatio = plt.DepthToHeightRatio;
			axMSChart1.Plot.Projection = plt.prjType;
			axMSChart1.Plot.Sort = plt.sort;
			axMSChart1.Plot.StartingAngle = plt.startingAngle;
			axMSChart1.Plot.SubPlotLabelPosition = plt.subLabelLocType;
			axMSChart1.Plot.UniformAxis = plt.UniformAxis;
			axMSChart1.Plot.WidthToHeightRatio = plt.WidthToHeightRatio;
			axMSChart1.Plot.xGap = plt.xGap;
			axMSChart1.Plot.zGap = plt.zGap;
		}
		/// <summary>
		/// Callback handed to the data source in OnDeserialize. Running applyData again pulls the
		/// source's current matrix and labels into the chart.
		/// </summary>
		private void onSourceReady(object sender, EventArgs e)
		{
			this.applyData();
		}
		/// <summary>
		/// Loaded from the DragCursor and NoDropCursor files when a drag starts in OnMouseMove,
		/// used by OnGiveFeedback during the drag, and disposed when it ends.
		/// </summary>
		private System.Windows.Forms.Cursor MyNoDropCursor=null;
		private System.Windows.Forms.Cursor MyNormalCursor=null;
		/// <summary>
		/// Starts true. OnMouseMove sets it false when either cursor file cannot be loaded, and
		/// OnGiveFeedback then leaves the system cursors in place.
		/// </summary>
		private bool UsecustomerCursor=true;
		/// <summary>
		/// Copies the data source into the chart: the value matrix, the row and column label
		/// counts, and the column label texts. The counts are then mirrored into the property
		/// store.
		/// </summary>
		protected void applyData()
		{
			// Does nothing until setDefault or OnDeserialize has run. This keeps the property
			// replay during loading from pushing data into a half-configured chart.
			if(!bLoaded) return;
			try
			{
				// Any exception from here to the end, whether from the conversion, the source or
				// the chart, is caught below and reported through NotifyException rather than
				// thrown to the caller.
				ChartDS ds = PropChartDataSource.ToChartDS( propDescs[ID_DataSource].objProperty.getCoreValue());
				// A null matrix skips the whole update, so the chart keeps its previous data and
				// the label count properties are not touched.
				object  [,] matrix = ds.GetData();
				if(matrix!=null)
				{
					object  [,] cls = ds.GetColumnLabels();
					short clCount = ds.GetColumnLabelLevelCount();
					// The first rlCount columns of each row hold the row labels, which is why the
					// inner loop below walks j from 0 to rlCount - 1. rCount comes from the
					// source, not from the matrix bounds.
					short rlCount = ds.RowLabelLevelCount;
					short rCount = ds.RowCount ;
					// Example: with rCount 3 and rlCount 1, only matrix[0,0], matrix[1,0] and
					// matrix[2,0] are tested and possibly prefixed. Value cells are left as they
					// are.
					for(short i=0;i<rCount;i++)
					{ 
						for(short j=0;j<rlCount;j++)
						{
							// Row-label cells that parse as decimals get a leading space, so "15"
							// becomes " 15" and is passed to the chart as non-numeric text. Cells
							// that do not parse throw inside Decimal.Parse and are left unchanged.
							string ss = matrix[i,j].ToString();
							try
							{
								Decimal.Parse( ss );
								ss = " " + ss;
								matrix[i,j] = ss;
							}
							catch{}
						}
					}
					// RowLabelCount is set both before and after ChartData is assigned, so the
					// label count from the data source is the one in effect once the matrix is
					// loaded.
					axMSChart1.RowLabelCount = rlCount;
					axMSChart1.ChartData = matrix;
					axMSChart1.RowLabelCount = rlCount;
					axMSChart1.ColumnLabelCount = clCount;
					// The counts are written straight into the stored values, bypassing
					// Chart.setProperty and OnPropertyChange, so the properties match the loaded
					// data without being applied to the chart a second time.
					propDescs[ID_ColumnLabelCount].objProperty.setProperty( clCount );
					propDescs[ID_RowLabelLevelCount].objProperty.setProperty( rlCount );
					// When the source supplies no column labels, the chart keeps whatever column
					// labels it already had.
					if(cls!=null)
					{
						// Example: with clCount 2 and clm 3 the chart receives six labels. Level
						// 1, columns 1 to 3, come from cls[0,0] to cls[0,2], and level 2 from
						// cls[1,0] to cls[1,2].
						short clm = ds.ColumnCount ();
						// The chart numbers column labels from 1 for both level and column, while
						// the label array from the data source is zero-based; hence the -1 on both
						// indexes.
						for(short clabLev=1;clabLev<=clCount;clabLev++)
						{
							for(short clm_1=1;clm_1<=clm;clm_1++)
							{
								// Convert.ToString turns a null label cell into an empty string,
								// so a gap in the label array blanks that label.
								string ss = Convert.ToString(cls[clabLev-1,clm_1-1]);
								axMSChart1.DataGrid.set_ColumnLabel(clm_1,clabLev,ss);
							}
						}
					}
				}
			}
			catch( Exception e1 )
			{
				// Reporting here keeps a bad or missing source from breaking the property change
				// or load that called applyData.
				clsAppGlobals.NotifyException( this, e1 );
			}
		}
		/// <summary>
		/// The EP_ members give drag-and-drop callers outside this class direct access to the
		/// stored drag and drop settings, without going through the indexer or OnPropertyChange.
		/// </summary>
		public bool EP_AllowDrag()
		{
			return clsProperty.ToBool( propDescs[ID_AllowDrag].objProperty.getCoreValue());
		}
		public bool EP_AllowDrop()
		{
			return clsProperty.ToBool( propDescs[ID_AllowDrop].objProperty.getCoreValue());
		}
		/// <summary>
		/// Stores the dropped data as is. No change handler runs, and the DropData property stays
		/// read-only for users.
		/// </summary>
		public void EP_SetDropData(DropData dt)
		{
			propDescs[ID_DropData].objProperty.setProperty( dt ); 
		}
		public DropTypes EP_GetDropTypes()
		{
			return PropDropTypes.ToDropTypes( propDescs[ID_DropTypes].objProperty.getCoreValue());
		}
		/// <summary>
		/// Returns the cursor file path as stored. Loading the file happens only when a drag
		/// starts.
		/// </summary>
		public string EP_GetDragCursor()
		{
			return clsProperty.ToString( propDescs[ID_DragCursor].objProperty.getCoreValue());
		}
		public string EP_NoDropCurs()
		{
			return clsProperty.ToString( propDescs[ID_NoDropCurs].objProperty.getCoreValue());
		}
		#endregion
		#endregion
		/// <summary>
		/// Runs once, before the first Chart is created. It sizes every static array before the
		/// init methods write into them. A change to eventCount or to an axis count needs matching
		/// changes in the name lists, initEvents and GetEventIndexByID.
		/// </summary>
		static Chart()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Chart));
			// The toolbox icon comes from this class's resources. ImageIcon returns it whenever no
			// instance image is set.
			DefImg = (System.Drawing.Image)(resources.GetObject("picChart.Image"));
			TYPENAME = "Chart";
			sDesc = "Draws a chart of the data from a text file or a data table.";
			// 36 is the number of EventNames entries (0 to 35) and the length of each instance's
			// EPevents. GetEventIndexByID and getEventByIndex both bound their indexes by it.
			eventCount = 36;
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			// Four sub-events per axis group, indexed 0 to 3 for the x-axis, y-axis, second y-axis
			// and z-axis.
			ECount_AxisActivated = ECount_AxisSelected = ECount_AxisLabelActivated = 4;
			ECount_AxisLabelSelected = ECount_AxisTitleActivated = ECount_AxisTitleSelected = 4;
			EventNamesAxisActivated = new string[4]; EventDescsAxisActivated = new string[4];
			EventNamesAxisSelected = new string[4]; EventDescsAxisSelected = new string[4];
			EventNamesAxisLabelActivated = new string[4]; EventDescsAxisLabelActivated = new string[4];
			EventNamesAxisLabelSelected = new string[4]; EventDescsAxisLabelSelected = new string[4];
			EventNamesAxisTitleActivated = new string[4]; EventDescsAxisTitleActivated = new string[4];
			EventNamesAxisTitleSelected = new string[4]; EventDescsAxisTitleSelected = new string[4];
			// initMethodEventNames and InitUIRes run after this; the existing notes in InitUIRes
			// explain why the name tables must be complete first.
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Constructor for a new control. After it, setDefault fills the properties from the chart;
		/// a loaded control instead uses the serialization constructor.
		/// </summary>
		public Chart()
		{
			Init();
		}

		/// <summary>
		/// Shared by both constructors. InitializeComponent must come first so axMSChart1 exists
		/// when initEvents subscribes to its events and when its size is set below.
		/// </summary>
		private void Init()
		{
			InitializeComponent();
			initPropertyTypes();
			initEvents();
			// The inner chart always fills the client area; OnResize keeps it that way.
			this.axMSChart1.Left = 0;
			this.axMSChart1.Top = 0;
			this.axMSChart1.Width = this.ClientSize.Width;
			this.axMSChart1.Height = this.ClientSize.Height;
			// With AutoIncrement set, data entered point by point moves on to the next point by
			// itself.
			this.axMSChart1.AutoIncrement = true;
		}
		#region layout and UI
		/// <summary>
		/// Only the inner chart's size is updated here. Its position stays at 0,0, as set in Init,
		/// so it always covers the whole client area.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			this.axMSChart1.Width = this.ClientSize.Width;
			this.axMSChart1.Height = this.ClientSize.Height;
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.Resources.ResourceManager resources  = new System.Resources.ResourceManager(typeof(Chart));
            axMSChart1 = new AxMSChart20Lib.AxMSChart();
            ((System.ComponentModel.ISupportInitialize)(axMSChart1)).BeginInit();
            SuspendLayout();
            // 
            // axMSChart1
            // 
            axMSChart1.DataSource = null;
            axMSChart1.Location = new System.Drawing.Point(12, 22);
            axMSChart1.Name = "axMSChart1";
            axMSChart1.Size = new System.Drawing.Size(114, 96);
            axMSChart1.TabIndex = 0;
						
            // 
            // Chart
            // 
            Controls.Add(axMSChart1);
            Name = "Chart";
            ((System.ComponentModel.ISupportInitialize)(axMSChart1)).EndInit();
            ResumeLayout(false);
		}
		#endregion

		
		#region design&run time static methods

		/// <summary>
		/// Fills the static event name tables and builds the shared method objects. Index i of
		/// EventNames and EventDescs must describe EPevents slot i as filled in initEvents. Each
		/// axis array index is the axis number passed to fireAxisEvent.
		/// </summary>
		private static void initMethodEventNames()
		{
			// events
			EventNames[0]="MouseDown";
			EventDescs[0]="Mouse key pressed";
            EventNames[1]="MouseMove";
			EventDescs[1]="Mouse moving";
			EventNames[2]="MouseUp";
			EventDescs[2]="Mouse key released";
			EventNames[3]="KeyDown";
			EventDescs[3]="Key pressed";
			EventNames[4]="KeyUp";
			EventDescs[4]="Key released";
			EventNames[5]="Click";
			EventDescs[5]="Mouse click";
			EventNames[6]="DoubleClick";
			EventDescs[6]="Mouse double-click";
            // Entries 7 to 12 name the axis group events as wholes. Each group also has four
            // per-axis names in its own arrays, further down.
            EventNames[7]="AxisActivated";
			EventDescs[7]="Occurs when the user double clicks on a chart axis";
			EventNames[8]="AxisSelected";
			EventDescs[8]="Occurs when the user clicks on a chart axis.";
			EventNames[9]="AxisLabelActivated";
			EventDescs[9]="Occurs when the user double clicks on an axis label.";
			EventNames[10]="AxisLabelSelected";
			EventDescs[10]="Occurs when the user clicks an axis label.";
			EventNames[11]="AxisTitleActivated";
			EventDescs[11]="Occurs when the user double clicks on an axis title.";
			EventNames[12]="AxisTitleSelected";
			EventDescs[12]="Occurs when the user clicks on an axis title.";
			EventNames[13]="ChartActivated";
			EventDescs[13]="Occurs when the user double clicks the Microsoft Chart control, but not on a specific element in the chart.";
			EventNames[14]="ChartSelected";
			EventDescs[14]="Occurs when the user clicks the Microsoft Chart control, but not on a specific element in the chart.";
			EventNames[15]="DonePainting";
			EventDescs[15]="Occurs immediately after the chart repaints or redraws.";
			EventNames[16]="FootnoteActivated";
			EventDescs[16]="Occurs when the user double clicks the chart footnote.";
			EventNames[17]="FootnoteSelected";
			EventDescs[17]="Occurs when the user clicks the chart footnote.";
			EventNames[18]="LegendActivated";
			EventDescs[18]="Occurs when the user double clicks on the chart legend.";
			EventNames[19]="LegendSelected";
			EventDescs[19]="Occurs when the user clicks on the chart legend.";
			// Entries 20 to 24 match the drag events created in initEvents and the IDs 115 to 119.
			EventNames[20]="DragEnter";
			EventDescs[20]="Occurs when an object is dragged into the performer's bounds.";
			EventNames[21]="DragOver";
			EventDescs[21]="Occurs when an object is dragged over the performer's bounds.";
			EventNames[22]="DragLeave";
			EventDescs[22]="Occurs when an object is dragged out of the performer's bounds.";
			EventNames[23]="DragDrop";
			EventDescs[23]="Occurs when a drag-and-drop operation is completed and data is dropped to the performer.";
			EventNames[24]="DropMe";
			EventDescs[24]="Occurs when a drag-and-drop operation is completed and this performer is dropped to somewhere.";
			EventNames[25]="PlotActivated";
			EventDescs[25]="Occurs when the user double clicks the chart plot.";
			EventNames[26]="PlotSelected";
			EventDescs[26]="Occurs when the user clicks the chart plot.";
			EventNames[27]="PointLabelActivated";
			EventDescs[27]="Occurs when the user double clicks a data point label.";
			EventNames[28]="PointLabelSelected";
			EventDescs[28]="Occurs when the user clicks a data point label.";
			EventNames[29]="SeriesActivated";
			EventDescs[29]="Occurs when the user double clicks a chart series. ";
			EventNames[30]="SeriesSelected";
			EventDescs[30]="Occurs when the user clicks a chart series.";
			EventNames[31]="TitleActivated";
			EventDescs[31]="Occurs when the user double clicks the chart title.";
			EventNames[32]="TitleSelected";
			EventDescs[32]="Occurs when the user clicks the chart title.";
			EventNames[33]="PointActivated";
			EventDescs[33]="Occurs when the user double clicks a data point.";
			EventNames[34]="PointSelected";
			EventDescs[34]="Occurs when the user clicks a data point.";
			EventNames[35]="KeyPress";
			EventDescs[35]="Occurs when a keyboard key is pressed. Each key is one event. You may assign actions to each key.";
			// In each axis array, indexes 0 to 3 are the x-axis, y-axis, second y-axis and z-axis,
			// in the same order as the axisID values that fireAxisEvent accepts.
			EventNamesAxisActivated[0]="X-AxisActivated";
			EventDescsAxisActivated[0]="Occurs when the user double clicks on chart x-axis";
			EventNamesAxisActivated[1]="Y-AxisActivated";
			EventDescsAxisActivated[1]="Occurs when the user double clicks on chart y-axis";
			EventNamesAxisActivated[2]="Y2-AxisActivated";
			EventDescsAxisActivated[2]="Occurs when the user double clicks on second chart y-axis";
			EventNamesAxisActivated[3]="Z-AxisActivated";
			EventDescsAxisActivated[3]="Occurs when the user double clicks on chart z-axis";
			EventNamesAxisSelected[0]="X-AxisSelected";
			EventDescsAxisSelected[0]="Occurs when the user clicks on chart x-axis";
			EventNamesAxisSelected[1]="Y-AxisSelected";
			EventDescsAxisSelected[1]="Occurs when the user clicks on chart y-axis";
			EventNamesAxisSelected[2]="Y2-AxisSelected";
			EventDescsAxisSelected[2]="Occurs when the user clicks on second chart y-axis";
			EventNamesAxisSelected[3]="Z-AxisSelected";
			EventDescsAxisSelected[3]="Occurs when the user clicks on chart z-axis";
			EventNamesAxisLabelActivated[0]="X-AxisLabelActivated";
			EventDescsAxisLabelActivated[0]="Occurs when the user double clicks on x-axis label.";
			EventNamesAxisLabelActivated[1]="Y-AxisLabelActivated";
			EventDescsAxisLabelActivated[1]="Occurs when the user double clicks on y-axis label.";
			EventNamesAxisLabelActivated[2]="Y2-AxisLabelActivated";
			EventDescsAxisLabelActivated[2]="Occurs when the user double clicks on the second y-axis label.";
			EventNamesAxisLabelActivated[3]="Z-AxisLabelActivated";
			EventDescsAxisLabelActivated[3]="Occurs when the user double clicks on z-axis label.";
			EventNamesAxisLabelSelected[0]="X-AxisLabelSelected";
			EventDescsAxisLabelSelected[0]="Occurs when the user clicks on x-axis label.";
			EventNamesAxisLabelSelected[1]="Y-AxisLabelSelected";
			EventDescsAxisLabelSelected[1]="Occurs when the user clicks on y-axis label.";
			EventNamesAxisLabelSelected[2]="Y2-AxisLabelSelected";
			EventDescsAxisLabelSelected[2]="Occurs when the user clicks on the second y-axis label.";
			EventNamesAxisLabelSelected[3]="Z-AxisLabelSelected";
			EventDescsAxisLabelSelected[3]="Occurs when the user clicks on z-axis label.";
			EventNamesAxisTitleActivated[0]="X-AxisTitleActivated";
			EventDescsAxisTitleActivated[0]="Occurs when the user double clicks on x-axis title.";
			EventNamesAxisTitleActivated[1]="Y-AxisTitleActivated";
			EventDescsAxisTitleActivated[1]="Occurs when the user double clicks on y-axis title.";
			EventNamesAxisTitleActivated[2]="Y2-AxisTitleActivated";
			EventDescsAxisTitleActivated[2]="Occurs when the user double clicks on the second y-axis title.";
			EventNamesAxisTitleActivated[3]="Z-AxisTitleActivated";
			EventDescsAxisTitleActivated[3]="Occurs when the user double clicks on z-axis title.";
			EventNamesAxisTitleSelected[0]="X-AxisTitleSelected";
			EventDescsAxisTitleSelected[0]="Occurs when the user clicks on x-axis title.";
			EventNamesAxisTitleSelected[1]="Y-AxisTitleSelected";
			EventDescsAxisTitleSelected[1]="Occurs when the user clicks on y-axis title.";
			EventNamesAxisTitleSelected[2]="Y2-AxisTitleSelected";
			EventDescsAxisTitleSelected[2]="Occurs when the user clicks on the second y-axis title.";
			EventNamesAxisTitleSelected[3]="Z-AxisTitleSelected";
			EventDescsAxisTitleSelected[3]="Occurs when the user clicks on z-axis title.";

			// The method at each index must carry the matching IDM_ constant, because DO
			// dispatches on nMethodID.
			objMethods[0] = new clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp, 2);
			// Parameter 0 picks the property and parameter 1 holds the new value. DO reads them
			// back as methodParams[0] and methodParams[1] in that order.
			objMethods[0].setParamDesc(0,"Property", "The property to change");
			clsPropPerformerPropDesc a0 = new clsPropPerformerPropDesc();
			// The property picker is limited to this control's own properties.
			a0.bRestrictToOwner = true;
			a0.nAttributes = 2;
			a0.bAllowInPlaceEdit = false;
			objMethods[0].setParameterType(0,a0);
			objMethods[0].setParamDesc(1,"Value", "The value to set the property to");
			// The value parameter uses a plain descriptor. DO reads it with the chosen property's
			// AdditionalID as key, so multi-valued properties get the value for that key.
			objMethods[0].setParameterType(1,new clsPropertyDesc());
			// AssignAction
			objMethods[1] = new clsMethod("AssignActions","Assign actions to an event.",IDM_AssignActs, 2);
			objMethods[1].setParamDesc(0,"Event", "The event to assign the actions to.");
			clsEventID eventID = new clsEventID();
			clsPerformer ep = new clsPerformer();
			ep.ControlID = 0;
			ep.PageID = 0;
			eventID.EventID=IDE_Click;
			eventID.EventOwner = ep;
			clsPropEventDesc pid=new clsPropEventDesc(0,false, eventID);
			// events are not writable
			pid.bWritableEvent = false;
			objMethods[1].setParameterType(0,pid);
			objMethods[1].setParamDesc(1,"Actions", "The action(s) to be assigned to the event.");
			// DO reads this parameter as a clsPerformerActions and passes its bIsTask flag,
			// negated, and its ActionID to the host's task loader.
			objMethods[1].setParameterType(1,new clsPropActionsDesc(1,false, null));
			#region Stacking method
			// One boolean parameter. DO converts it with clsProperty.ToBool and writes it to the
			// chart's Stacking setting.
			objMethods[2] = new clsMethod("Stacking","Sets a value that determines whether all the series in the chart are stacked.",IDM_Stacking, 1);
			objMethods[2].setParamDesc(0,"Stacking", "A Boolean expression that controls whether all chart series are stacked, as described in Settings. True: All chart series are stacked. False: Chart series are not stacked. ");
			objMethods[2].setParameterType(0,new clsPropBoolDesc(0,false,false));
			#endregion

			// Takes no parameters. DO only calls BringToFront, without touching the ZOrder
			// property.
			objMethods[3] = new clsMethod("BringToFront","Bring this control to the front of all other controls.",IDM_BringUp, 0);
		}

		/// <summary>
		/// Maps a flat event ID to a group and an index inside it. mainID 0 means the index points
		/// into EPevents; any other mainID names an axis group whose sub-array holds the event.
		/// Returns false when the ID falls in no known range.
		/// </summary>
		protected static bool GetEventIndexByID(int eventID, ref int mainID, ref int index)
		{
			// ret stays true unless an ID falls in no range. Callers read mainID and index only
			// when the result is true.
			bool ret = true;
			// IDs from 20900 up belong to the per-axis groups. Each group starts at its EBase
			// value, and its index is the offset from that base. For example, 21002 is
			// AxisSelected with index 2, the second y-axis.
			if(eventID>=EBase_AxisActivated)
			{
				// The first group needs only an upper bound, since the outer test already supplies
				// the lower one: 20900 to 20903 are AxisActivated.
				if(eventID<EBase_AxisActivated+ECount_AxisActivated)
				{
					mainID = IDE_AxisActivated;
					index = eventID-EBase_AxisActivated;
				}
				else if(eventID>=EBase_AxisSelected && eventID<EBase_AxisSelected+ECount_AxisSelected)
				{
					mainID = IDE_AxisSelected;
					index = eventID-EBase_AxisSelected;
				}
				else if(eventID>=EBase_AxisLabelActivated && eventID<EBase_AxisLabelActivated+ECount_AxisLabelActivated)
				{
					mainID = IDE_AxisLabelActivated;
					index = eventID-EBase_AxisLabelActivated;
				}
				else if(eventID>=EBase_AxisLabelSelected && eventID<EBase_AxisLabelSelected+ECount_AxisLabelSelected)
				{
					mainID = IDE_AxisLabelSelected;
					index = eventID-EBase_AxisLabelSelected;
				}
				else if(eventID>=EBase_AxisTitleActivated && eventID<EBase_AxisTitleActivated+ECount_AxisTitleActivated)
				{
					mainID = IDE_AxisTitleActivated;
					index = eventID-EBase_AxisTitleActivated;
				}
				else if(eventID>=EBase_AxisTitleSelected && eventID<EBase_AxisTitleSelected+ECount_AxisTitleSelected)
				{
					mainID = IDE_AxisTitleSelected;
					index = eventID-EBase_AxisTitleSelected;
				}
				else
				{
					// IDs at or above 20900 that fall into the unused tail of a group, such as
					// 21050, or that lie above 21403, end here as unknown.
					ret = false;
				}
			}
			else
			{
				// mainID is set to 0 before the switch, so it stays 0 even when the default case
				// then rejects the ID.
				mainID = 0;
				switch(eventID)
				{
					// The shared mouse and key IDs are matched first, before the linear formula in
					// the default case can see them.
					case (int)EVENT_ID.IDE_MOUSEDOWN:
						index = 0;
						break;
					case (int)EVENT_ID.IDE_MOUSEMOVE:
						index = 1;
						break;
					case (int)EVENT_ID.IDE_MOUSEUP:
						index = 2;
						break;
					case (int)EVENT_ID.IDE_KEYDOWN:
						index = 3;
						break;
					case (int)EVENT_ID.IDE_KEYUP:
						index = 4;
						break;
					// Click and DblClick (100 and 101) would also get 5 and 6 from the formula
					// (100 - 108 + 13 = 5); the explicit cases give the same slots.
					case IDE_Click:
						index = 5;
						break;
					case IDE_DblClick:
						index = 6;
						break;
					default:
						// IDs from IDE_ChartActivated (108) upward map linearly onto EPevents. 108
						// becomes 13, 119 (DropMe) becomes 24 and 130 (KeyPress) becomes 35. The
						// axis group IDs 102 to 107 also land on 7 to 12 through this formula.
						index = eventID-IDE_ChartActivated+13;
						// An ID below the range gives a negative index and one past the table
						// gives an index of at least eventCount; both are reported as unknown.
						if(index<0 || index>=eventCount)
							ret = false;
						break;
				}
			}
			
			// Example: 130 gives mainID 0 and index 35. 131 gives index 36, which is not below
			// eventCount, so the result is false.
			return ret;
		}
		#endregion

		
		#region run time static methods

		/// <summary>
		/// Runs once per instance, from Init. Calling it again would add every chart subscription a
		/// second time, so each chart event would then fire twice.
		/// </summary>
		private void initEvents()
		{
			// Each EPevents slot must line up with EventNames: slot i is the event whose name and
			// description sit at index i. The fixed indexes passed to fireChartEvent depend on the
			// same layout.
			EPevents[0]=eMouseDown;
			EPevents[1]=eMouseMove;
			EPevents[2]=eMouseUp;

			EPevents[3]=eKeyDown;
			EPevents[4]=eKeyUp;
			EPevents[5]=eClick;
			EPevents[6]=eDblClick;

			#region chart event init
			// Each axis group event holds four sub-events whose IDs are the group base plus the
			// axis number.
			clsMultiEvent me=new clsMultiEvent(IDE_AxisActivated);
			EPevents[7]=me;
			int i=0;
			// With base 20900 and i from 0 to 3, the sub-events get IDs 20900 to 20903. These are
			// the same IDs that GetEventIndexByID decodes back to indexes 0 to 3.
			for(;i<ECount_AxisActivated;i++)
				EPeventsAxisActivated[i]=new clsEPEvent(EBase_AxisActivated+i);
			// Attaches the four sub-events to their group. The handlers fire the group through
			// slot 7 and the single axis through EPeventsAxisActivated.
			me.Events=EPeventsAxisActivated;
			
			
			
			// The same local me is reused for each group. Each new clsMultiEvent is stored in its
			// slot before me is overwritten.
			me=new clsMultiEvent(IDE_AxisSelected);
			EPevents[8]=me;
			i=0;
			for(;i<ECount_AxisSelected;i++)
				EPeventsAxisSelected[i]=new clsEPEvent(EBase_AxisSelected+i);
			me.Events=EPeventsAxisSelected;
			
			me=new clsMultiEvent(IDE_AxisLabelActivated);
			EPevents[9]=me;
			i=0;
			for(;i<ECount_AxisLabelActivated;i++)
				EPeventsAxisLabelActivated[i]=new clsEPEvent(EBase_AxisLabelActivated+i);
			me.Events=EPeventsAxisLabelActivated;
			
			me=new clsMultiEvent(IDE_AxisLabelSelected);
			EPevents[10]=me;
			i=0;
			for(;i<ECount_AxisLabelSelected;i++)
				EPeventsAxisLabelSelected[i]=new clsEPEvent(EBase_AxisLabelSelected+i);
			me.Events=EPeventsAxisLabelSelected;
			
			me=new clsMultiEvent(IDE_AxisTitleActivated);
			EPevents[11]=me;
			i=0;
			for(;i<ECount_AxisTitleActivated;i++)
				EPeventsAxisTitleActivated[i]=new clsEPEvent(EBase_AxisTitleActivated+i);
			me.Events=EPeventsAxisTitleActivated;
			
			me=new clsMultiEvent(IDE_AxisTitleSelected);
			EPevents[12]=me;
			i=0;
			for(;i<ECount_AxisTitleSelected;i++)
				EPeventsAxisTitleSelected[i]=new clsEPEvent(EBase_AxisTitleSelected+i);
			me.Events=EPeventsAxisTitleSelected;

			

			
			// Slots 13 to 19 are created here and held only in EPevents. The chart handlers fire
			// them by slot number through fireChartEvent.
			EPevents[13]=new clsEPEvent(IDE_ChartActivated);
			EPevents[14]=new clsEPEvent(IDE_ChartSelected);
			EPevents[15]=new clsEPEvent(IDE_DonePainting);
			EPevents[16]=new clsEPEvent(IDE_FootnoteActivated);
			EPevents[17]=new clsEPEvent(IDE_FootnoteSelected);
			EPevents[18]=new clsEPEvent(IDE_LegendActivated);
			EPevents[19]=new clsEPEvent(IDE_LegendSelected);

			#endregion
			#region add Event
			EPevents[20]=new clsEPEvent(IDE_DragEnter);
			// The drag fields are pointed at the objects stored in EPevents. Handlers fired
			// through these fields then reach the same events that actions are assigned to.
			eDragEnter = (clsEPEvent)EPevents[20];
			EPevents[21]=new clsEPEvent(IDE_DragOver);
			eDragOver = (clsEPEvent)EPevents[21];
			EPevents[22]=new clsEPEvent(IDE_DragLeave);
			eDragLeave = (clsEPEvent)EPevents[22];
			EPevents[23]=new clsEPEvent(IDE_DragDrop);
			eDragDrop = (clsEPEvent)EPevents[23];
			EPevents[24]=new clsEPEvent(IDE_DropMe);
			eDropMe = (clsEPEvent)EPevents[24];
			#endregion
			#region EPVB:add events++
			// Slots 25 to 34 follow the order of EventNames 25 to 34. The chart handlers pass
			// these same numbers to fireChartEvent.
			EPevents[25]=new clsEPEvent(IDE_PlotActivated);
			EPevents[26]=new clsEPEvent(IDE_PlotSelected);
			EPevents[27]=new clsEPEvent(IDE_PointLabelActivated);
			EPevents[28]=new clsEPEvent(IDE_PointLabelSelected);
			EPevents[29]=new clsEPEvent(IDE_SeriesActivated);
			EPevents[30]=new clsEPEvent(IDE_SeriesSelected);
			EPevents[31]=new clsEPEvent(IDE_TitleActivated);
			EPevents[32]=new clsEPEvent(IDE_TitleSelected);
			EPevents[33]=new clsEPEvent(IDE_PointActivated);
			EPevents[34]=new clsEPEvent(IDE_PointSelected);
			// emKeyPress takes the last slot, 35, so getEventByIndex(35) returns the key group
			// itself rather than a single key's event.
			EPevents[35] = emKeyPress;
			// Per-key event IDs are BaseEventID plus the key code. This value must stay clear of
			// the IDs 100 to 130 and of the axis ranges from 20900.
			emKeyPress.BaseEventID = 1000;
			#endregion
            // Click and double-click go straight to the event objects' handlers without passing
            // through a method of this class, unlike the mouse and key events below.
            axMSChart1.ClickEvent += new System.EventHandler(this.eClick.epHandler);
			axMSChart1.DblClick += new System.EventHandler(this.eDblClick.epHandler);

			#region mouse even t
			// Mouse and key events get wrapper handlers. These convert the chart's integer button
			// and shift masks, and choose between the run-time and design-time paths.
			axMSChart1.MouseDownEvent += new AxMSChart20Lib._DMSChartEvents_MouseDownEventHandler(axMSChart1_MouseDownEvent);
			axMSChart1.MouseMoveEvent += new AxMSChart20Lib._DMSChartEvents_MouseMoveEventHandler(axMSChart1_MouseMoveEvent);
			axMSChart1.MouseUpEvent += new AxMSChart20Lib._DMSChartEvents_MouseUpEventHandler(axMSChart1_MouseUpEvent);
			axMSChart1.KeyDownEvent += new AxMSChart20Lib._DMSChartEvents_KeyDownEventHandler(axMSChart1_KeyDownEvent);
			axMSChart1.KeyUpEvent += new AxMSChart20Lib._DMSChartEvents_KeyUpEventHandler(axMSChart1_KeyUpEvent);

			#endregion

			#region chart event
            // Element events from the chart go to handlers that record modifier keys, plus series
            // and point where given, before firing the matching slot.
            axMSChart1.AxisActivated += new AxMSChart20Lib._DMSChartEvents_AxisActivatedEventHandler(axMSChart1_AxisActivated);
			axMSChart1.AxisSelected += new AxMSChart20Lib._DMSChartEvents_AxisSelectedEventHandler(axMSChart1_AxisSelected);
			axMSChart1.AxisLabelActivated += new AxMSChart20Lib._DMSChartEvents_AxisLabelActivatedEventHandler(axMSChart1_AxisLabelActivated);
			axMSChart1.AxisLabelSelected += new AxMSChart20Lib._DMSChartEvents_AxisLabelSelectedEventHandler(axMSChart1_AxisLabelSelected);
			axMSChart1.AxisTitleActivated += new AxMSChart20Lib._DMSChartEvents_AxisTitleActivatedEventHandler(axMSChart1_AxisTitleActivated);
			axMSChart1.AxisTitleSelected += new AxMSChart20Lib._DMSChartEvents_AxisTitleSelectedEventHandler(axMSChart1_AxisTitleSelected);
			axMSChart1.ChartActivated += new AxMSChart20Lib._DMSChartEvents_ChartActivatedEventHandler(axMSChart1_ChartActivated);
			axMSChart1.ChartSelected += new AxMSChart20Lib._DMSChartEvents_ChartSelectedEventHandler(axMSChart1_ChartSelected);
			axMSChart1.DonePainting +=new EventHandler(axMSChart1_DonePainting);
			axMSChart1.FootnoteActivated += new AxMSChart20Lib._DMSChartEvents_FootnoteActivatedEventHandler(axMSChart1_FootnoteActivated);
			axMSChart1.FootnoteSelected += new AxMSChart20Lib._DMSChartEvents_FootnoteSelectedEventHandler(axMSChart1_FootnoteSelected);
			axMSChart1.LegendActivated += new AxMSChart20Lib._DMSChartEvents_LegendActivatedEventHandler(axMSChart1_LegendActivated);
			axMSChart1.LegendSelected += new AxMSChart20Lib._DMSChartEvents_LegendSelectedEventHandler(axMSChart1_LegendSelected);
			axMSChart1.PlotActivated += new AxMSChart20Lib._DMSChartEvents_PlotActivatedEventHandler(axMSChart1_PlotActivated);
			axMSChart1.PlotSelected += new AxMSChart20Lib._DMSChartEvents_PlotSelectedEventHandler(axMSChart1_PlotSelected);
			axMSChart1.PointActivated += new AxMSChart20Lib._DMSChartEvents_PointActivatedEventHandler(axMSChart1_PointActivated);
			axMSChart1.PointSelected += new AxMSChart20Lib._DMSChartEvents_PointSelectedEventHandler(axMSChart1_PointSelected);
			axMSChart1.PointLabelActivated += new AxMSChart20Lib._DMSChartEvents_PointLabelActivatedEventHandler(axMSChart1_PointLabelActivated);
			axMSChart1.PointLabelSelected += new AxMSChart20Lib._DMSChartEvents_PointLabelSelectedEventHandler(axMSChart1_PointLabelSelected);
			axMSChart1.SeriesActivated += new AxMSChart20Lib._DMSChartEvents_SeriesActivatedEventHandler(axMSChart1_SeriesActivated);
			axMSChart1.SeriesSelected += new AxMSChart20Lib._DMSChartEvents_SeriesSelectedEventHandler(axMSChart1_SeriesSelected);
			axMSChart1.TitleActivated += new AxMSChart20Lib._DMSChartEvents_TitleActivatedEventHandler(axMSChart1_TitleActivated);
			axMSChart1.TitleSelected += new AxMSChart20Lib._DMSChartEvents_TitleSelectedEventHandler(axMSChart1_TitleSelected);
			#endregion
		}
		#endregion

		#region chart event handlers
		/// <summary>
		/// The chart reports buttons as a bit mask: 1 is left, 2 is right and 4 is middle. When
		/// several bits are set only one is reported, with priority left, then right, then middle.
		/// </summary>
		private static MouseButtons ToMouseButtons(int button)
		{
			// Example: button 3 (left and right) returns Left, 6 returns Right, 4 returns Middle
			// and 0 returns None.
			if((button & 1) != 0)
				return MouseButtons.Left;
			if((button & 2) != 0)
				return MouseButtons.Right;
			if((button & 4) != 0)
				return MouseButtons.Middle;
			return MouseButtons.None;
		}
		private static EPMouseEventArgs ToMouseEventArgs(MouseButtons btn, int x, int y)
		{
			// The parameters are stored in the order button, x, y. Coordinates are in the inner
			// chart's space, which equals this control's client space because the chart sits at
			// 0,0.
			EPMouseEventArgs args = new EPMouseEventArgs();
			args.setParameter(0, btn);
			args.setParameter(1, x);
			args.setParameter(2, y);
			return args;
		}
		/// <summary>
		/// The chart's shift mask uses 1 for Shift, 2 for Ctrl and 4 for Alt. The parameters are
		/// stored in the order Alt, Ctrl, Shift.
		/// </summary>
		private static EPKeyEventArgs ToKeyEventArgs(short keyCode, short shift)
		{
			// Example: shift 3 stores Alt false, Ctrl true and Shift true, since 3 & 4 is 0, 3 & 2
			// is 2 and 3 & 1 is 1.
			EPKeyEventArgs args = new EPKeyEventArgs();
			args.setParameter(0, keyCode);
			args.setParameter(1, (shift & 4) != 0);
			args.setParameter(2, (shift & 2) != 0);
			args.setParameter(3, (shift & 1) != 0);
			return args;
		}
		/// <summary>
		/// For chart element events, bit 4 of mouseFlags marks Shift and bit 8 marks Ctrl. The
		/// results are stored in read-only properties so actions can read them while the event
		/// runs.
		/// </summary>
		private void setMouseKeyStates(int mouseFlags)
		{
			// Example: mouseFlags 12 sets both ShiftKeyDown and ControlKeyDown to true; 4 sets
			// only ShiftKeyDown. Both values are written straight to the store, bypassing
			// OnPropertyChange.
			propDescs[ID_ShiftKeyDown].objProperty.setProperty( (mouseFlags & 4) != 0 );
			propDescs[ID_ControlKeyDown].objProperty.setProperty( (mouseFlags & 8) != 0 );
		}
		/// <summary>
		/// The group event fires only when something is assigned to it, so unassigned chart events
		/// cost nothing.
		/// </summary>
		private void fireChartEvent(int index, object sender)
		{
			// For slots 7 to 12 this fires the group as a whole. The axis handlers then call
			// fireAxisEvent for the single axis.
			if(EPevents[index].hasHandler())
				EPevents[index].getBaseEvent().FireEvent(sender, new EPSTDEventArgs());
		}
		/// <summary>
		/// axisID 0 to 3 selects the x-axis, y-axis, second y-axis or z-axis event. Any other ID
		/// fires only the group event that the caller has already raised.
		/// </summary>
		private static void fireAxisEvent(clsEPEvent[] events, short axisID, object sender)
		{
			// x-axis, y-axis, second y-axis and z-axis
			if(axisID >= 0 && axisID < 4)
				events[axisID].epHandler(sender, new EventArgs());
		}

		private void axMSChart1_MouseDownEvent(object sender, AxMSChart20Lib._DMSChartEvents_MouseDownEvent e)
		{
			// The button is converted once and used for both the host arguments and the WinForms
			// arguments. The click count is fixed at 1 and the wheel delta at 0.
			MouseButtons btn = ToMouseButtons(e.button);
			EPMouseEventArgs args = ToMouseEventArgs(btn, e.x, e.y);
			MouseEventArgs mArgs = new MouseEventArgs(btn, 1, e.x, e.y, 0);
			// In run mode the event goes to the user's assigned actions, and on a right click a
			// context menu from the Menu property is built and shown at the click point. The
			// design-time path instead feeds the designer's mouse handling.
			if(clsAppGlobals.RunMode)
			{
				// Slot 0 is MouseDown. The host event fires before the context menu is shown, so
				// its actions run first.
				EPevents[0].getBaseEvent().FireEvent(sender, args);
				clsPerformer menuPerformer = propDescs[ID_Menu].objProperty.getCoreValue() as clsPerformer;
				if(menuPerformer != null && btn == MouseButtons.Right)
				{
					IMenu menu = menuPerformer.Owner as IMenu;
					if(menu != null)
					{
						// A new context menu is built from the menu performer on every right click
						// and shown at the click point.
						ContextMenu cm = (ContextMenu)menu.CreateMenus(MenuType.ContextMenu);
						cm.Show(this, new Point(e.x, e.y));
					}
				}
				// The control's own OnMouseDown is also raised, so base mouse handling and drag
				// detection see the event.
				this.OnMouseDown(mArgs);
				// Returning here keeps the design-time handling below from also running in run
				// mode.
				return;
			}
			// At design time eMouseDown receives this control as sender, not the inner chart,
			// together with the WinForms arguments.
			eMouseDown.epMouseHandler(this, mArgs);
			// At design time a right click is forwarded as a screen-space click, so the designer
			// can react to it on this control.
			if(btn == MouseButtons.Right)
			{
				// Because the inner chart sits at 0,0, its coordinates can be used as this
				// control's client coordinates for the conversion to screen space.
				Point pt = this.PointToScreen(new Point(e.x, e.y));
				dibapi.DLLClickMouse(pt.X, pt.Y);
			}
		}
		/// <summary>
		/// Same split as MouseDown. Run mode fires slot 1 and raises OnMouseMove, which is where a
		/// drag may start; design mode goes to eMouseMove.
		/// </summary>
		private void axMSChart1_MouseMoveEvent(object sender, AxMSChart20Lib._DMSChartEvents_MouseMoveEvent e)
		{
			MouseButtons btn = ToMouseButtons(e.button);
			EPMouseEventArgs args = ToMouseEventArgs(btn, e.x, e.y);
			MouseEventArgs mArgs = new MouseEventArgs(btn, 1, e.x, e.y, 0);
			if(clsAppGlobals.RunMode)
			{
				EPevents[1].getBaseEvent().FireEvent(sender, args);
				this.OnMouseMove(mArgs);
				return;
			}
			eMouseMove.epMouseHandler(this, mArgs);
		}
		/// <summary>
		/// In run mode OnMouseUp clears the drag box, so a later move without a new press cannot
		/// start a drag.
		/// </summary>
		private void axMSChart1_MouseUpEvent(object sender, AxMSChart20Lib._DMSChartEvents_MouseUpEvent e)
		{
			MouseButtons btn = ToMouseButtons(e.button);
			EPMouseEventArgs args = ToMouseEventArgs(btn, e.x, e.y);
			MouseEventArgs mArgs = new MouseEventArgs(btn, 1, e.x, e.y, 0);
			if(clsAppGlobals.RunMode)
			{
				EPevents[2].getBaseEvent().FireEvent(sender, args);
				this.OnMouseUp(mArgs);
				return;
			}
			eMouseUp.epMouseHandler(this, mArgs);
		}
		private void axMSChart1_KeyDownEvent(object sender, AxMSChart20Lib._DMSChartEvents_KeyDownEvent e)
		{
			EPKeyEventArgs args = ToKeyEventArgs(e.keyCode, e.shift);
			// The chart's key code is cast straight to Keys, so the same number names the key for
			// WinForms and for the per-key events.
			Keys key = (Keys)e.keyCode;
			KeyEventArgs kArgs = new KeyEventArgs(key);
			// A key-down is also fed to the KeyPress group, and the per-key event for that key
			// fires if one exists.
			emKeyPress.epHandler(this, kArgs);
			// This KeyPress handling comes before the RunMode check, so it runs in design mode
			// too. A null result skips firing any per-key event.
			IEvent keyEvent = emKeyPress.GetKeyEventForFiring(key);
			if(keyEvent != null)
				keyEvent.getBaseEvent().FireEvent(this, args);
			if(clsAppGlobals.RunMode)
			{
				EPevents[3].getBaseEvent().FireEvent(sender, args);
				return;
			}
			eKeyDown.epKeyHandler(this, kArgs);
		}
		/// <summary>
		/// Unlike KeyDown, KeyUp does not feed the KeyPress group. The WinForms arguments are built
		/// only on the design-time path.
		/// </summary>
		private void axMSChart1_KeyUpEvent(object sender, AxMSChart20Lib._DMSChartEvents_KeyUpEvent e)
		{
			EPKeyEventArgs args = ToKeyEventArgs(e.keyCode, e.shift);
			if(clsAppGlobals.RunMode)
			{
				EPevents[4].getBaseEvent().FireEvent(sender, args);
				return;
			}
			KeyEventArgs kArgs = new KeyEventArgs((Keys)e.keyCode);
			eKeyUp.epKeyHandler(this, kArgs);
		}
		/// <summary>
		/// Order: modifier states first, then the group event in slot 7, then the per-axis
		/// sub-event, so actions on either can read ShiftKeyDown and ControlKeyDown.
		/// </summary>
		private void axMSChart1_AxisActivated(object sender, AxMSChart20Lib._DMSChartEvents_AxisActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(7, sender);
			fireAxisEvent(EPeventsAxisActivated, e.axisID, sender);
		}
		/// <summary>
		/// The same three steps as AxisActivated, using slot 8 and the AxisSelected sub-events.
		/// </summary>
		private void axMSChart1_AxisSelected(object sender, AxMSChart20Lib._DMSChartEvents_AxisSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(8, sender);
			fireAxisEvent(EPeventsAxisSelected, e.axisID, sender);
		}
		/// <summary>
		/// Slots 9 to 12 follow the same pattern for the axis label and axis title groups.
		/// </summary>
		private void axMSChart1_AxisLabelActivated(object sender, AxMSChart20Lib._DMSChartEvents_AxisLabelActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(9, sender);
			fireAxisEvent(EPeventsAxisLabelActivated, e.axisID, sender);
		}
		private void axMSChart1_AxisLabelSelected(object sender, AxMSChart20Lib._DMSChartEvents_AxisLabelSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(10, sender);
			fireAxisEvent(EPeventsAxisLabelSelected, e.axisID, sender);
		}
		private void axMSChart1_AxisTitleActivated(object sender, AxMSChart20Lib._DMSChartEvents_AxisTitleActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(11, sender);
			fireAxisEvent(EPeventsAxisTitleActivated, e.axisID, sender);
		}
		private void axMSChart1_AxisTitleSelected(object sender, AxMSChart20Lib._DMSChartEvents_AxisTitleSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(12, sender);
			fireAxisEvent(EPeventsAxisTitleSelected, e.axisID, sender);
		}
		/// <summary>
		/// Slot numbers follow the EventNames order: 13 is ChartActivated and 14 is ChartSelected.
		/// </summary>
		private void axMSChart1_ChartActivated(object sender, AxMSChart20Lib._DMSChartEvents_ChartActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(13, sender);
		}
		private void axMSChart1_ChartSelected(object sender, AxMSChart20Lib._DMSChartEvents_ChartSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(14, sender);
		}
		/// <summary>
		/// DonePainting carries no mouse flags, so ShiftKeyDown and ControlKeyDown keep the values
		/// left by the last element event.
		/// </summary>
		private void axMSChart1_DonePainting(object sender, EventArgs e)
		{
			fireChartEvent(15, sender);
		}
		/// <summary>
		/// Footnote and legend events use slots 16 to 19 and set only the modifier states.
		/// </summary>
		private void axMSChart1_FootnoteActivated(object sender, AxMSChart20Lib._DMSChartEvents_FootnoteActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(16, sender);
		}
		private void axMSChart1_FootnoteSelected(object sender, AxMSChart20Lib._DMSChartEvents_FootnoteSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(17, sender);
		}
		private void axMSChart1_LegendActivated(object sender, AxMSChart20Lib._DMSChartEvents_LegendActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(18, sender);
		}
		private void axMSChart1_LegendSelected(object sender, AxMSChart20Lib._DMSChartEvents_LegendSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(19, sender);
		}
		/// <summary>
		/// The plot events use slots 25 and 26 and set only the modifier states.
		/// </summary>
		private void axMSChart1_PlotActivated(object sender, AxMSChart20Lib._DMSChartEvents_PlotActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(25, sender);
		}
		private void axMSChart1_PlotSelected(object sender, AxMSChart20Lib._DMSChartEvents_PlotSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(26, sender);
		}
		private void axMSChart1_PointActivated(object sender, AxMSChart20Lib._DMSChartEvents_PointActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			// The clicked series and data point are stored before the event fires, so actions can
			// read EventSeries and EventRow during it.
			propDescs[ID_EventSeries].objProperty.setProperty( e.series );
			propDescs[ID_EventRow].objProperty.setProperty( e.dataPoint );
			fireChartEvent(33, sender);
		}
		/// <summary>
		/// Stores series and point like PointActivated, then fires slot 34.
		/// </summary>
		private void axMSChart1_PointSelected(object sender, AxMSChart20Lib._DMSChartEvents_PointSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			propDescs[ID_EventSeries].objProperty.setProperty( e.series );
			propDescs[ID_EventRow].objProperty.setProperty( e.dataPoint );
			fireChartEvent(34, sender);
		}
		/// <summary>
		/// The point label events also store series and point, then fire slots 27 and 28.
		/// </summary>
		private void axMSChart1_PointLabelActivated(object sender, AxMSChart20Lib._DMSChartEvents_PointLabelActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			propDescs[ID_EventSeries].objProperty.setProperty( e.series );
			propDescs[ID_EventRow].objProperty.setProperty( e.dataPoint );
			fireChartEvent(27, sender);
		}
		private void axMSChart1_PointLabelSelected(object sender, AxMSChart20Lib._DMSChartEvents_PointLabelSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			propDescs[ID_EventSeries].objProperty.setProperty( e.series );
			propDescs[ID_EventRow].objProperty.setProperty( e.dataPoint );
			fireChartEvent(28, sender);
		}
		/// <summary>
		/// The series events update only EventSeries, so EventRow keeps the point from the last
		/// point event.
		/// </summary>
		private void axMSChart1_SeriesActivated(object sender, AxMSChart20Lib._DMSChartEvents_SeriesActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			propDescs[ID_EventSeries].objProperty.setProperty( e.series );
			fireChartEvent(29, sender);
		}
		private void axMSChart1_SeriesSelected(object sender, AxMSChart20Lib._DMSChartEvents_SeriesSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			propDescs[ID_EventSeries].objProperty.setProperty( e.series );
			fireChartEvent(30, sender);
		}
		/// <summary>
		/// The title events use slots 31 and 32.
		/// </summary>
		private void axMSChart1_TitleActivated(object sender, AxMSChart20Lib._DMSChartEvents_TitleActivatedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(31, sender);
		}
		private void axMSChart1_TitleSelected(object sender, AxMSChart20Lib._DMSChartEvents_TitleSelectedEvent e)
		{
			setMouseKeyStates(e.mouseFlags);
			fireChartEvent(32, sender);
		}
		#endregion

		#region one object event slots
		/// <summary>
		/// For subclass only.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="ev"></param>
		public void SetEventObject(int index, CyvoLix.IEvent ev)
		{
			// There is no bounds check: an index outside 0 to 35 throws IndexOutOfRangeException.
			// Subscriptions made in initEvents still point at the old objects, so replacing slot 5
			// or 6, for example, does not change what a click fires.
			EPevents[index] = ev;
		}


		#endregion

		/// <summary>
		/// Indexes 7 to 12 return the group events. Their per-axis sub-events are reached only
		/// through getEventByID.
		/// </summary>
		public CyvoLix.IEvent getEventByIndex(int Index)
		{
			if(Index<0 || Index >= eventCount)
				return null;
			return EPevents[Index];
		}

		public CyvoLix.clsMethod getMethod(int index)
		{
			if(index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				// Every parameter type is given this instance as owner, so a picker shown for the
				// method works against the control that asked for it.
				for(int i = 0;i<objMethods[index].ParamCount;i++)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				// objMethods is static and shared by every Chart. Each call therefore rebinds the
				// method and its parameter types to this instance and refreshes the localized
				// texts before returning the method.
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText( objUIMethod,index),clsAppGlobals.objUIText.GetText( objUIMethodDesc,index));
				return objMethods[index];
			}
			// An index outside 0 to 3 returns null.
			return null;
		}
		#region EP_OnData

		public void OnModeChange(bool bRun)
		{
		}

		/// <summary>
		/// However, an EPVB Performer should be instanatiated at run-time with its data
		/// functions supported..
		/// </summary>
		public void setRunData(string dataName, object data)
		{
		}
		#endregion
		public int ParentID
		{
			get{return nParentID;}
			set{nParentID = value;}
		}
		

		/// <summary>
		/// Brings the chart into line with the stored property values after loading, then turns on
		/// data flow and links the data source.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool b=false;
				// Replays every stored property except Name (index 0) into the ActiveX chart.
				// bLoaded is still false here, so the DataSource step inside the replay is skipped
				// and the data is applied once, after the link to the source below.
				for(int i = 1; i<PropertyCount;i++)
					this.OnPropertyChange(i,null, ref b);
				// Only from here on do applyData and the post-load ZOrder reordering take effect.
				bLoaded = true;
				// The as cast gives null for a value that is not a ChartDS. The call on it then
				// throws, and the empty catch ends the method quietly, with bLoaded already true
				// and the source not linked.
				ChartDS ds = propDescs[ID_DataSource].objProperty.getCoreValue() as ChartDS;
				// onSourceReady reapplies the data whenever the source signals it is ready, so
				// later refreshes of the source reach the chart.
				ds.LinkToSource( new EventHandler( onSourceReady ) );  
				applyData();
			}
			catch{}
		}

		public IEPUIDesigner GroupOwner
		{
			get
			{
				return grpOwner;
			}
			set
			{
				grpOwner = value;
			}
		}

		/// <summary>
		/// Resolves an event ID to its localized name. Three kinds of ID are handled: per-key IDs,
		/// flat IDs and axis sub-event IDs.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			// Per-key events of KeyPress take the 200 IDs from BaseEventID upward. The key code is
			// the offset, so 1065 names key code 65.
			if(eventID>=emKeyPress.BaseEventID && eventID<emKeyPress.BaseEventID+200)
				return KeyEvents.GetKeyNameByKeyCode(eventID-emKeyPress.BaseEventID);
			int mainID = -1;
			int index = -1;
			if(GetEventIndexByID( eventID, ref mainID, ref index))
			{
				// mainID 0 reads the main event table, using the EPevents slot as row. An axis
				// group reads its own table, using the axis number. Example: 21102 gives entry 2
				// of the AxisLabelActivated table.
				switch(mainID)
				{
					case 0:
						return clsAppGlobals.objUIText.GetText( objUIEvent,index);
					case IDE_AxisActivated:
						return clsAppGlobals.objUIText.GetText( objUIEventAxisActivated,index);
					case IDE_AxisSelected:
						return clsAppGlobals.objUIText.GetText( objUIEventAxisSelected,index);
					case IDE_AxisLabelActivated:
						return clsAppGlobals.objUIText.GetText( objUIEventAxisLabelActivated,index);
					case IDE_AxisLabelSelected:
						return clsAppGlobals.objUIText.GetText( objUIEventAxisLabelSelected,index);
					case IDE_AxisTitleActivated:
						return clsAppGlobals.objUIText.GetText( objUIEventAxisTitleActivated,index);
					case IDE_AxisTitleSelected:
						return clsAppGlobals.objUIText.GetText( objUIEventAxisTitleSelected,index);
				}
			}
			// Unknown IDs give an empty string instead of null.
			return "";
		}

		public void OnClosing()
		{
		}

		public void OnLanguageChange()
		{
		}

		/// <summary>
		/// The same lookup as getEventNameByID, read from the description tables; the per-key range
		/// uses the key description instead.
		/// </summary>
		public string getEventDescByID(int eventID)
		{
			if(eventID>=emKeyPress.BaseEventID && eventID<emKeyPress.BaseEventID+200)
				return KeyEvents.GetKeyDescriptionByKeyCode(eventID-emKeyPress.BaseEventID);
			int mainID = -1;
			int index = -1;
			if(GetEventIndexByID( eventID, ref mainID, ref index))
			{
				switch(mainID)
				{
					case 0:
						return clsAppGlobals.objUIText.GetText( objUIEventDesc,index);
					case IDE_AxisActivated:
						return clsAppGlobals.objUIText.GetText( objEventDCAxisActivated,index);
					case IDE_AxisSelected:
						return clsAppGlobals.objUIText.GetText( objEventDCAxisSelected,index);
					case IDE_AxisLabelActivated:
						return clsAppGlobals.objUIText.GetText( objEventDCAxisLabelActivated,index);
					case IDE_AxisLabelSelected:
						return clsAppGlobals.objUIText.GetText( objEventDCAxisLabelSelected,index);
					case IDE_AxisTitleActivated:
						return clsAppGlobals.objUIText.GetText( objEventDCAxisTitleActivated,index);
					case IDE_AxisTitleSelected:
						return clsAppGlobals.objUIText.GetText( objEventDCAxisTitleSelected,index);
				}
			}
			return "";
		}

		public void OnSetMethodParameter(clsMethod Method)
		{
		}

		/// <summary>
		/// No run data is kept by this performer, so every name returns null.
		/// </summary>
		public object getRunData(string dataName)
		{
			return null;
		}

		#region design&run time initialization

		/// <summary>
		/// Restored to default state, only invoked when it is created new and
		/// will not be invoked when deserialized from file
		/// </summary>
		public void setDefault()
		{
			// Partial work: set default values of the properties.
			string st = this.InstanceName;
			// InstanceName reads this same stored value, so this writes back what the store holds,
			// except that a null becomes an empty string.
			propDescs[ID_Name].objProperty.setProperty( st );
			// Default chart
			propDescs[ID_AllowDithering].objProperty.setProperty( axMSChart1.AllowDithering );
            // The stored defaults are read from the freshly created chart, so the properties start
            // equal to the chart rather than to the initial values given in initPropertyTypes.
            propDescs[ID_AllowDynamicRotation].objProperty.setProperty( axMSChart1.AllowDynamicRotation );
			propDescs[ID_AllowSelections].objProperty.setProperty( axMSChart1.AllowSelections );
			propDescs[ID_AllowSeriesSelection].objProperty.setProperty( axMSChart1.AllowSeriesSelection );
			propDescs[ID_Chart3d].objProperty.setProperty( axMSChart1.Chart3d );
			propDescs[ID_ChartType].objProperty.setProperty( axMSChart1.chartType );
			propDescs[ID_DrawMode].objProperty.setProperty( axMSChart1.DrawMode );
			propDescs[ID_FootNoteText].objProperty.setProperty( axMSChart1.FootnoteText );
			propDescs[ID_MousePointer].objProperty.setProperty( axMSChart1.MousePointer );
			// Default Plot
			Plot plt = PropPlot.ToPlot( propDescs[ID_Plot].objProperty.getCoreValue());
			plt.angleUnit = axMSChart1.Plot.AngleUnit;
			plt.autoLayout = axMSChart1.Plot.AutoLayout;
			plt.bargap = axMSChart1.Plot.BarGap;
			plt.clockwise = axMSChart1.Plot.Clockwise;
			plt.DataSeriesInRow = axMSChart1.Plot.DataSeriesInRow;
			plt.DepthToHeightRatio = axMSChart1.Plot.DepthToHeightRatio;
			plt.prjType = axMSChart1.Plot.Projection;
			plt.sort = axMSChart1.Plot.Sort;
			plt.startingAngle = axMSChart1.Plot.StartingAngle;
			plt.subLabelLocType = axMSChart1.Plot.SubPlotLabelPosition;
			plt.UniformAxis = axMSChart1.Plot.UniformAxis;
			plt.WidthToHeightRatio = axMSChart1.Plot.WidthToHeightRatio;
			plt.xGap = axMSChart1.Plot.xGap;
			plt.zGap = axMSChart1.Plot.zGap;
			// Data
			propDescs[ID_ColumnCount].objProperty.setProperty( axMSChart1.ColumnCount );
			propDescs[ID_ColumnLabelCount].objProperty.setProperty( axMSChart1.ColumnLabelCount );
			propDescs[ID_ColumnLabelLevel].objProperty.setProperty( axMSChart1.ColumnLabelIndex );
			propDescs[ID_Column].objProperty.setProperty( axMSChart1.Column );
			propDescs[ID_ColumnLabel].objProperty.setProperty( axMSChart1.ColumnLabel );
			// Series
			propDescs[ID_SeriesType].objProperty.setProperty( axMSChart1.SeriesType );
			// Rows
			propDescs[ID_RowCount].objProperty.setProperty( axMSChart1.RowCount );
			propDescs[ID_Row].objProperty.setProperty( axMSChart1.Row );
			propDescs[ID_RowLabelLevelCount].objProperty.setProperty( axMSChart1.RowLabelCount );
			propDescs[ID_RowLabelLevel].objProperty.setProperty( axMSChart1.RowLabelIndex );
			propDescs[ID_RowLabel].objProperty.setProperty( axMSChart1.RowLabel );
			// default chart settings outside MS ActiveX chart
			propDescs[ID_ShowLegend].objProperty.setProperty( true );
			// ShowLegend is the one setting forced to true on both the store and the chart,
			// instead of being read from the chart.
			axMSChart1.ShowLegend = true;
			propDescs[ID_TextLengthType].objProperty.setProperty( axMSChart1.TextLengthType );
			// default chart title
			propDescs[ID_TitleText].objProperty.setProperty( axMSChart1.TitleText );

			// A new control is ready for data from here. DataSource is still null, so nothing is
			// loaded until a source is assigned.
			bLoaded = true;
		}
		#endregion
		#region method exec
		/// <summary>
		/// Returns DialogResult.Retry for every method, without showing any dialog.
		/// </summary>
		public System.Windows.Forms.DialogResult SetActionParameters(CyvoLix.clsMethod Method, CyvoLix.clsAction objAct)
		{
			return DialogResult.Retry;
		}
		#endregion

		public void OnRebindData()
		{
		}

		public short Version
		{
			get{return VERSION;}
		}

		public int getEventCount()
		{
			return eventCount;
		}

		/// <summary>
		/// Resolves an event ID to the event object. Three kinds of ID are handled: per-key IDs,
		/// flat IDs and axis sub-event IDs.
		/// </summary>
		public CyvoLix.IEvent getEventByID(int eventID)
		{
			// The literals 1000 and 1200 must match emKeyPress.BaseEventID and the 200-key span
			// used in getEventNameByID and getEventDescByID.
			if(eventID>= 1000 && eventID < 1200)
				return emKeyPress.GetKeyEvent((Keys)(eventID-1000));
			int mainID = -1;
			int index = -1;
			if(GetEventIndexByID( eventID, ref mainID, ref index))
			{
				switch(mainID)
				{
					case 0:
						// mainID 0 includes the group events in slots 7 to 12, for IDs 102 to 107.
						return EPevents[index];						
					case IDE_AxisActivated:
						return EPeventsAxisActivated[index];
					case IDE_AxisSelected:
						return EPeventsAxisSelected[index];
					case IDE_AxisLabelActivated:
						return EPeventsAxisLabelActivated[index];
					case IDE_AxisLabelSelected:
						return EPeventsAxisLabelSelected[index];
					case IDE_AxisTitleActivated:
						return EPeventsAxisTitleActivated[index];
					case IDE_AxisTitleSelected:
						return EPeventsAxisTitleSelected[index];
					default:
						break;
				}
			}
			// IDs that match no range return null, which DO's AssignActions case treats as nothing
			// to assign.
			return null;
		}

		public int getMethodCount()
		{
			return MethodCount;
		}

		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				// The method IDs match the indexes in objMethods set up in initMethodEventNames.
				// Any exception from an action is reported rather than thrown into the event that
				// ran it.
				switch(objAction.nMethodID)
				{
					case IDM_SetProp: // Set property of object
						#region
					{
						// p is used only to confirm that parameter 0 is a performer-property
						// parameter. The chosen property's ID and key come from theProp.
						clsPropPerformerProp p=objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp theProp = objAction.methodParams[0].getValue() as clsPerformerProp;
						// The property is set through setProperty, so the same change handling
						// applies as for an edit in the designer.
						if(theProp!=null && p!=null)
							this.setProperty( theProp.PropertyID,theProp.AdditionalID, objAction.methodParams[1].getCoreValue(theProp.AdditionalID));
					}
						#endregion
						break;
					case IDM_AssignActs: // AssignActions
						#region
					{
						// Parameter 0 names the event by ID. Parameter 1 names an action or task
						// that the host's loader turns into a clsTask.
						clsEventID a = objAction.methodParams[0].getCoreValue() as clsEventID;
						if(a != null)
						{
							clsPerformerActions b = objAction.methodParams[1].getCoreValue() as clsPerformerActions; // index
							if(b != null)
							{
								IEvent eobj = this.getEventByID( a.EventID );
								// Assignment happens only when both the event exists and a task
								// loader is registered; otherwise the action does nothing.
								if(eobj != null && CyvoLix.clsAppGlobals.OnLoadEventHandler != null)
								{
									// The loader receives the negated bIsTask flag and the
									// ActionID, and returns the task that is then set on the
									// event's base event.
									clsTask tsk = CyvoLix.clsAppGlobals.OnLoadEventHandler(!b.bIsTask,b.ActionID);
									eobj.getBaseEvent().setTask(tsk);
								}
							}
						}
					}
						#endregion
						break;
					#region Stacking method
					case IDM_Stacking:// stacking
						// Stacking goes to the chart only and is kept in no property, so it is
						// neither saved with the control nor replayed when it loads.
						axMSChart1.Stacking = clsProperty.ToBool( objAction.methodParams[0].getCoreValue() );
						break;
					#endregion

					case IDM_BringUp:
						// The ZOrder property is not updated by this call.
						this.BringToFront();
						break;
				}
			}
			catch( Exception ex )
			{
				clsAppGlobals.NotifyException( this, ex );
			}
		}

		public string StaticParentCategory
		{
			// An empty string: this performer reports no parent category.
			get {return "";}
		}

		public int ID
		{
			get { return nID; }
			set { nID = value; }
		}

		/// <summary>
		/// category is a kind of Chart
		/// </summary>
		public string StaticCategory
		{
			get{return clsAppGlobals.objUIText.GetText( ep.objCtrlTypes, 5);}
		}
		/// <summary>
		/// Type name for a Chart
		/// </summary>
		public string StaticTypeName
		{
			get{return clsAppGlobals.objUIText.GetText( objUIType,0);}
			// The setter only feeds the default name used when the text tables are built; the
			// getter always reads the localized text.
			set{TYPENAME = value;}
		}

		public Image ImageIcon
		{
			get
			{
				// The instance image wins over the shared toolbox image whenever one has been set.
				if(instImg!=null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		public string StaticDescription
		{
			// Entry 1 of objUIType. Like StaticTypeName, the setter changes only sDesc, which is
			// read again only by InitUIRes.
			get{return clsAppGlobals.objUIText.GetText( objUIType, 1);}
			set{sDesc = value;}
		}

		public string InstanceName
		{
			get
			{
				object a = propDescs[ID_Name].objProperty.getCoreValue();
				// A null stored name is returned as an empty string.
				if(a==null)
					return "";
				return a.ToString();
			}
			// Renaming marks the control as changed but does not run OnPropertyChange.
			set{propDescs[ID_Name].objProperty.setProperty( value ); Changed = true;}
		}

		/// <summary>
		/// Entries are addressed by ID_ constant, so their order here does not matter. All 50 must
		/// be set, though, because InitUIRes copies every index into the text tables.
		/// </summary>
		private static void initPropertyNames()
		{
            PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";
			PROPNames[ID_Left] = "Left";
			PROPDescs[ID_Left] = "Left side position";
			PROPNames[ID_Top] = "Top";
			PROPDescs[ID_Top] = "Top side position";
			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "Width";
			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "Height";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
			PROPNames[ID_ActiveSeriesCount] = "ActiveSeriesCount";
			PROPDescs[ID_ActiveSeriesCount] = "Returns the number of series that appear on a chart based on the number of columns in the DataGrid object and the type of chart being drawn.";
			PROPNames[ID_AllowDithering] = "AllowDithering ";
			PROPDescs[ID_AllowDithering] = "Returns or sets a value that determines whether to disable color dithering for charts on 8-bit color monitors in order to enable use of MSChart control's own color palette and enhance the chart display. True: Color dithering is allowed. False: (Default) MSChart control's color palette is used for enhanced color matching and display. ";	
			PROPNames[ID_AllowDynamicRotation] = "AllowDynamicRotation ";
			PROPDescs[ID_AllowDynamicRotation] = "Returns or sets a value that indicates whether users can interactively rotate three-dimensional charts by holding down the control key to display the rotation cursor. True: (Default) The user can interactively rotate the chart with the cursor. False: The user cannot interactively rotate the chart with the cursor. ";
			PROPNames[ID_AllowSelections] = "AllowSelections ";
			PROPDescs[ID_AllowSelections] = "Returns or sets a value that indicates whether or not users can select chart objects. True: (Default) The user can interactively select chart objects. False: The user cannot select chart objects. ";
			PROPNames[ID_AllowSeriesSelection] = "AllowSeriesSelection ";
			PROPDescs[ID_AllowSeriesSelection] = "Returns or sets a value that indicates whether a series is selected when a user clicks on an individual chart data point. True: (Default) Users can select a series by clicking a data point. False: Clicking a data point selects only that data point, not the entire series. ";
			PROPNames[ID_Chart3d] = "Chart3d ";
			PROPDescs[ID_Chart3d] = "Returns a value that specifies whether or not a chart is three dimensional.";	
			PROPNames[ID_ChartType] = "ChartType ";
			PROPDescs[ID_ChartType] = "Returns or sets the chart type being used to display a chart.";
			PROPNames[ID_DataSource] = "DataSource";
			PROPDescs[ID_DataSource] = "Specifies the data to be used in the chart. The data can be from a database query, a data grid, or a text file.";
			PROPNames[ID_CurrentValue] = "CurrentValue";
			PROPDescs[ID_CurrentValue] = "Returns or sets a value that is inserted into the current data point in the data grid of a chart.";
			PROPNames[ID_DrawMode] = "DrawMode";
			PROPDescs[ID_DrawMode] = "Returns or sets a value that determines when and how a chart is repainted. It can be in Draw mode or Blit mode. For Draw mode, it draws directly to the display device. For Blit mode, it blits an offscreen drawing to the display device.";
			PROPNames[ID_FootNoteFont] = "FootNoteFont";
			PROPDescs[ID_FootNoteFont] = "Determines the font of the foot note.";
			PROPNames[ID_FootNoteText] = "FootNoteText";
			PROPDescs[ID_FootNoteText] = "Returns or sets the text used as the footnote";
			PROPNames[ID_MousePointer] = "MousePointer";
			PROPDescs[ID_MousePointer] = "Returns or sets a value indicating the type of mouse pointer displayed when the mouse is over a particular part of an object at run time.";
			PROPNames[ID_Plot] = "PlotSettings";
			PROPDescs[ID_Plot] = "Determines how the chart will plot";
			PROPNames[ID_ColumnCount] = "ColumnCount";
			PROPDescs[ID_ColumnCount] = "Returns or sets the number of columns in the current data grid associated with a chart.";
			PROPNames[ID_ColumnLabel] = "ColumnLabel";
			PROPDescs[ID_ColumnLabel] = "Returns or sets the label text associated with a column in the data grid of a chart.";
			PROPNames[ID_ColumnLabelLevel] = "ColumnLabelLevel";
			PROPDescs[ID_ColumnLabelLevel] = "Returns or sets a specific level of column labels associated with a chart.";
			PROPNames[ID_ColumnLabelCount] = "ColumnLabelCount";
			PROPDescs[ID_ColumnLabelCount] = "Returns or sets the number of levels of labels on the columns in the data grid associated with a chart. Column label levels are numbered from bottom to top, beginning at 1. Levels are added or subtracted from the top.";
			PROPNames[ID_Column] = "Column";
			PROPDescs[ID_Column] = "Returns or sets the current data column in the data grid.";
			PROPNames[ID_SeriesType] = "SeriesType";
			PROPDescs[ID_SeriesType] = "Returns or sets the type used to display the current series.";	
			PROPNames[ID_Row] = "Row";
			PROPDescs[ID_Row] = "Returns or sets a specific row in the current column of a data grid associated with a chart.";
			PROPNames[ID_RowCount] = "RowCount";
			PROPDescs[ID_RowCount] = "Returns or sets how many rows there are in each column of a data grid associated with a chart.";	
			PROPNames[ID_RowLabel] = "RowLabel";
			PROPDescs[ID_RowLabel] = "Returns or sets a data label that can be used to identify the current data point in a chart. The label you specify sets the label for the data points identified by the Row property. This label appears along the category axis for most chart types and is used as the label for each individual pie in a pie chart. Label text may not be displayed if it is too long to fit on a chart.";	
			PROPNames[ID_RowLabelLevelCount] = "RowLabelLevelCount";
			PROPDescs[ID_RowLabelLevelCount] = "Returns or sets the number of levels of labels on the rows in a data grid associated with a chart. The number of label levels. Set this property to add or delete levels of labels from data grid rows. Row label levels are numbered from right to left, beginning at 1. Levels are added or subtracted from the left.";
			PROPNames[ID_RowLabelLevel] = "RowLabelLevel";
			PROPDescs[ID_RowLabelLevel] = "Returns or sets a value that specifies a level of row labels. To set a label on a row with more than one level of labels, or to return the current value for a label, you must first identify which level you want to affect. Row label levels are numbered from right to left, beginning at 1.";	
			PROPNames[ID_ShowLegend] = "ShowLegend";
			PROPDescs[ID_ShowLegend] = "Returns or sets a value that indicates whether a legend is visible for a chart.";	
			PROPNames[ID_TabStop] = "TabStop";
			PROPDescs[ID_TabStop] = "Returns or sets a value indicating whether a user can use the TAB key to give the focus to an object.";	
            PROPNames[ID_TabIndex] = "TabOrder";
			PROPDescs[ID_TabIndex] ="Determines the order it gets focus when the user press TAB key.";
			PROPNames[ID_TextLengthType] = "TextLengthType";
			PROPDescs[ID_TextLengthType] = "Returns or sets a value that specifies how text is drawn to optimize the appearance either on the screen or printed page.";
			PROPNames[ID_TitleFont] = "TitleFont";
			PROPDescs[ID_TitleFont] = "Determines the font of the title.";
			PROPNames[ID_TitleText] = "TitleText";
			PROPDescs[ID_TitleText] = "Returns or sets the text displayed as the chart title.";
			PROPNames[ID_Menu] = "Menu";
			PROPDescs[ID_Menu] = "The context menu associated with it.";
			PROPNames[ID_AllowDrop] = "AllowDrop";
			PROPDescs[ID_AllowDrop] = "Determines if the performer will receive drag-drop notifications and generate related events";
			PROPNames[ID_DropTypes] = "DropTypes";
			PROPDescs[ID_DropTypes] = "It includes the data types this performer will accept when the data is dropped to it. A Drop event will be fired when an accepted data is dropped.";
			PROPNames[ID_DropData] = "DropData";
			PROPDescs[ID_DropData] = "This is the data dragged over or dropped to this performer. You may only use this property in drag/drop events.";
			PROPNames[ID_AllowDrag] = "AllowDrag";
			PROPDescs[ID_AllowDrag] = "Determines if the performer can be dragged. If it is true, hold down left mouse button and move the mouse will start dragging this performer.";
			PROPNames[ID_DragCursor] = "DragCursor";
			PROPDescs[ID_DragCursor] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			PROPNames[ID_NoDropCurs] = "NoDropCursor";
			PROPDescs[ID_NoDropCurs] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			PROPNames[ID_ShiftKeyDown] = "ShiftKeyDown";
			PROPDescs[ID_ShiftKeyDown] = "Indicates wether the shift key is pressed down for the events caused by mouse key press.";
			PROPNames[ID_ControlKeyDown] = "ControlKeyDown";
			PROPDescs[ID_ControlKeyDown] = "Indicates wether the Ctrl key is pressed down for the events caused by mouse key press.";
			PROPNames[ID_EventRow] = "EventRow";
			PROPDescs[ID_EventRow] = "Indicates the row number for the following events: PointActivated, PointSelected, PointLabelActivated, PointLabelSelected";
			PROPNames[ID_EventSeries] = "EventSeries";
			PROPDescs[ID_EventSeries] = "Indicates the column number for the following events: PointActivated, PointSelected, PointLabelActivated, PointLabelSelected, SeriesActivated, SeriesSelected";
			PROPNames[ID_ZOrder] = "Z-Order";
			PROPDescs[ID_ZOrder] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
		}
		/// <summary>
		/// Creates one descriptor per property, with its initial value. The second constructor
		/// argument is true only for Left, Top, Width, Height, Enabled and Visible.
		/// </summary>
		private void initPropertyTypes()
		{
			this.propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false,"");
			this.propDescs[ID_Name].bRuntimeReadOnly = true;
			// Per the note, attributes must be set before any value is assigned to Name.
			this.propDescs[ID_Name].nAttributes = 1; // Must set before assigning value.
			this.propDescs[ID_Left] = new clsPropertyDesc(ID_Left, true, 0);
			this.propDescs[ID_Top] = new clsPropertyDesc(ID_Top, true, 0);
			this.propDescs[ID_Width] = new clsPropertyDesc(ID_Width, true, 100);
			this.propDescs[ID_Height] = new clsPropertyDesc(ID_Height, true, 100);
			this.propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, true, true);
			this.propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true, true);

			this.propDescs[ID_ActiveSeriesCount] = new clsPropertyDesc(ID_ActiveSeriesCount, false,0);
			// The value users see comes from the chart, through the indexer, on every read.
			this.propDescs[ID_ActiveSeriesCount].bReadOnly=true;
			this.propDescs[ID_ActiveSeriesCount].bRuntimeReadOnly=true;
			this.propDescs[ID_AllowDithering] = new clsPropBoolDesc(ID_AllowDithering, false,false);
			this.propDescs[ID_AllowDynamicRotation] = new clsPropBoolDesc(ID_AllowDynamicRotation, false,true);
			this.propDescs[ID_AllowSelections] = new clsPropBoolDesc(ID_AllowSelections, false,true);
			this.propDescs[ID_AllowSeriesSelection] = new clsPropBoolDesc(ID_AllowSeriesSelection, false,true);
			this.propDescs[ID_Chart3d] = new clsPropBoolDesc(ID_Chart3d, false,true);
			this.propDescs[ID_Chart3d].bReadOnly = true;
			this.propDescs[ID_Chart3d].bRuntimeReadOnly=true;
			// The 3-D bar type is only the initial value in the store. setDefault replaces it with
			// the chart's current type.
			this.propDescs[ID_ChartType] = new PropChartTypeDesc(ID_ChartType,false,MSChart20Lib.VtChChartType.VtChChartType3dBar);
			// Starts null, so OnPropertyChange skips DataSource, and never calls applyData, until
			// a source is assigned.
			this.propDescs[ID_DataSource] = new PropChartDataSourceDesc(ID_DataSource,false,null);
			this.propDescs[ID_CurrentValue] = new clsPropertyDesc(ID_CurrentValue, false,"");
			this.propDescs[ID_CurrentValue].bReadOnly=true;
			this.propDescs[ID_CurrentValue].bRuntimeReadOnly=true;
			
			this.propDescs[ID_DrawMode] = new PropChartDrawModeDesc(ID_DrawMode,false,0);
			this.propDescs[ID_FootNoteFont] = new PropChartFontDesc(ID_FootNoteFont,false,null);
			this.propDescs[ID_FootNoteText] = new clsPropertyDesc(ID_FootNoteText,false,"");
			this.propDescs[ID_MousePointer] = new PropChartCursorDesc(ID_MousePointer,false,0);
			// While the Plot value is null, OnPropertyChange skips applyPlot for it.
			this.propDescs[ID_Plot] = new PropPlotDesc(ID_Plot,false,null);
			this.propDescs[ID_ColumnCount] = new clsPropertyDesc(ID_ColumnCount,false,1);
			this.propDescs[ID_ColumnLabel] = new clsPropertyDesc(ID_ColumnLabel,false,"");
			this.propDescs[ID_ColumnLabelLevel] = new clsPropertyDesc(ID_ColumnLabelLevel,false,1);
			this.propDescs[ID_ColumnLabelCount] = new clsPropertyDesc(ID_ColumnLabelCount,false,1);
			this.propDescs[ID_Column] = new clsPropertyDesc(ID_Column,false,1);
			this.propDescs[ID_SeriesType] = new PropChartSeriesTypeDesc(ID_SeriesType,false,MSChart20Lib.VtChSeriesType.VtChSeriesType3dBar);
			this.propDescs[ID_Row]= new clsPropertyDesc(ID_Row,false,1);
			this.propDescs[ID_RowCount]= new clsPropertyDesc(ID_RowCount,false,3);
			this.propDescs[ID_RowLabel]= new clsPropertyDesc(ID_RowLabel,false,"");
			this.propDescs[ID_RowLabelLevelCount]= new clsPropertyDesc(ID_RowLabelLevelCount,false,1);
			this.propDescs[ID_RowLabelLevel]= new clsPropertyDesc(ID_RowLabelLevel,false,1);
			this.propDescs[ID_ShowLegend]= new clsPropBoolDesc(ID_ShowLegend,false,true);
			this.propDescs[ID_TabStop]= new clsPropBoolDesc(ID_TabStop,false,true);
			this.propDescs[ID_TabIndex]= new clsPropertyDesc(ID_TabIndex,false,1);
			this.propDescs[ID_TextLengthType]= new PropTextLengthTypeDesc(ID_TextLengthType,false,0);
			this.propDescs[ID_TitleFont]= new PropChartFontDesc(ID_TitleFont,false,null);
			this.propDescs[ID_TitleText]= new clsPropertyDesc(ID_TitleText,false,"");
			this.propDescs[ID_Menu]= new clsPropMenuPerformerDesc(ID_Menu,false,null);
			propDescs[ID_AllowDrop]=new clsPropBoolDesc(ID_AllowDrop,false,false);
			propDescs[ID_DropTypes]= new PropDropTypesDesc(ID_DropTypes,false,null);
			propDescs[ID_DropData]= new PropDropDataDesc(ID_DropData,false,null);
			// Written only through EP_SetDropData and GotDragData, never by users.
			propDescs[ID_DropData].bRuntimeReadOnly=true;
			propDescs[ID_DropData].bReadOnly = true;

			propDescs[ID_AllowDrag]=new clsPropBoolDesc(ID_AllowDrag,false,false);
			#region add file property descs
			propDescs[ID_DragCursor]= new clsPropFileDesc(ID_DragCursor,false,"");
			((clsPropFileDesc)propDescs[ID_DragCursor]).sTitle = "Select drag cursor";
			((clsPropFileDesc)propDescs[ID_DragCursor]).sFilter="Cursor|*.cur";
			propDescs[ID_NoDropCurs]= new clsPropFileDesc(ID_NoDropCurs,false,"");
			((clsPropFileDesc)propDescs[ID_NoDropCurs]).sTitle = "Select no-drop cursor";
			((clsPropFileDesc)propDescs[ID_NoDropCurs]).sFilter="Cursor|*.cur";
			#endregion

			#region EPVB:init props++
			propDescs[ID_ShiftKeyDown] = new clsPropBoolDesc(ID_ShiftKeyDown,false,false);
			// The four event-state properties are read-only for users. The chart event handlers
			// write them directly into the store.
			propDescs[ID_ShiftKeyDown].bReadOnly = true;
			propDescs[ID_ControlKeyDown] = new clsPropBoolDesc(ID_ControlKeyDown,false,false);
			propDescs[ID_ControlKeyDown].bReadOnly = true;
			propDescs[ID_EventRow] =new clsPropertyDesc(ID_EventRow,false,1);
			propDescs[ID_EventRow].bReadOnly = true;
			propDescs[ID_EventSeries] =new clsPropertyDesc(ID_EventSeries,false,1);
			propDescs[ID_EventSeries].bReadOnly = true;
			propDescs[ID_ZOrder] =new clsPropertyDesc(ID_ZOrder,false,0);
			#endregion
			// Runs after every descriptor exists, so all 50 entries are in place when it is
			// called.
			clsProperty.AssignOwner( this );
		}

		#region Property Access
		/// <summary>
		/// Reading a property first refreshes it from the live control or chart for the indices
		/// listed below. Callers therefore see the current position, size and data-grid state
		/// rather than the last stored value.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc pd = null;
				// An out-of-range index returns null without touching any value.
				if(index>=0 && index < propDescs.Length)
				{
					pd = propDescs[index];
					switch(index)
					{
						case ID_Left:
							// Position and size are read back from the control, so changes made by
							// layout or by dragging in the designer show up on the next read.
							pd.objProperty.setProperty(this.Location.X);
							break;
						case ID_Top:
							pd.objProperty.setProperty(this.Location.Y);
							break;
						case ID_Width:
							pd.objProperty.setProperty(this.Size.Width);
							break;
						case ID_Height:
							pd.objProperty.setProperty(this.Size.Height);
							break;
						case ID_Enabled:
							// At design time Enabled and Visible are forced back to true on the
							// control, whatever the stored value is.
							if(clsAppGlobals.RunMode)
								pd.objProperty.setProperty(base.Enabled);
							else
								base.Enabled = true;
							break;
						case ID_Visible:
							if(clsAppGlobals.RunMode)
								pd.objProperty.setProperty(base.Visible);
							else
								base.Visible = true;
							break;
						case ID_ActiveSeriesCount:
							// For these cases the live chart value overwrites the stored one. A
							// value the chart did not take therefore shows the chart's own value
							// on the next read.
							propDescs[ID_ActiveSeriesCount].objProperty.setProperty( axMSChart1.ActiveSeriesCount );
							break;
						case ID_CurrentValue:
							propDescs[ID_CurrentValue].objProperty.setProperty( axMSChart1.Data );
							break;
						case ID_ColumnCount:
							propDescs[ID_ColumnCount].objProperty.setProperty( axMSChart1.ColumnCount );
							break;
						case ID_ColumnLabel:
							propDescs[ID_ColumnLabel].objProperty.setProperty( axMSChart1.ColumnLabel );
							break;
						case ID_ColumnLabelLevel:
							propDescs[ID_ColumnLabelLevel].objProperty.setProperty( axMSChart1.ColumnLabelIndex );
							break;
						case ID_ColumnLabelCount:
							propDescs[ID_ColumnLabelCount].objProperty.setProperty( axMSChart1.ColumnLabelCount );
							break;
						case ID_Column:
							propDescs[ID_Column].objProperty.setProperty( axMSChart1.Column );
							break;
						case ID_Row:
							propDescs[ID_Row].objProperty.setProperty( axMSChart1.Row );
							break;
						case ID_RowCount:
							propDescs[ID_RowCount].objProperty.setProperty( axMSChart1.RowCount );
							break;
						case ID_RowLabel:
							propDescs[ID_RowLabel].objProperty.setProperty( axMSChart1.RowLabel );
							break;
						case ID_RowLabelLevelCount:
							propDescs[ID_RowLabelLevelCount].objProperty.setProperty( axMSChart1.RowLabelCount );
							break;
						case ID_RowLabelLevel:
							propDescs[ID_RowLabelLevel].objProperty.setProperty( axMSChart1.RowLabelIndex );
							break;
						case ID_TabIndex:
							// TabIndex is read back from the control, while TabStop is returned as
							// stored.
							pd.objProperty.setProperty( this.TabIndex );
							break;
					}

				}
				return pd;
			}
		}

		/// <summary>
		/// Unlike the indexer, returns the stored descriptor without refreshing it from the control
		/// or the chart.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs!=null && index>=0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}

		/// <summary>
		/// Multi-valued properties are set per key. OnPropertyChange runs only when the store
		/// reports that the value was accepted.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			// An out-of-range index is ignored without error.
			if(index>=0 && index<propDescs.Length)
			{
				bool ret;
				// A false result from the store skips the change handler, so a rejected value
				// never reaches the chart.
				if(propDescs[index].objProperty.IsMultipleValued())
					ret = propDescs[index].objProperty.setProperty(key, oValue);
				else
					ret = propDescs[index].objProperty.setProperty(oValue);
				if(ret)
				{
					bool bReload=false;
					this.OnPropertyChange(index, oValue,ref bReload);
				}
			}
		}

		public int Count
		{
			get{return PropertyCount;}
		}

		public object getProperty(int index, object key)
		{
			// Goes through the indexer, so live values are refreshed before being returned.
			// Multi-valued properties are read with the given key.
			clsPropertyDesc pd = this[index];
			if(pd != null)
			{
				if(pd.objProperty.IsMultipleValued())
					return pd.objProperty.getCoreValue(key);
				else
					return pd.objProperty.getCoreValue();
			}
			return null;
		}
		/// <summary>
		/// perform action if a property has changed
		/// </summary>
		/// <param name="index"></param>
		public void OnPropertyChange(int index,object rawData, ref bool bReload)
		{
			// rawData is not read: the value always comes from the store, so a caller must store
			// the new value first. OnDeserialize calls this for every index but 0 to replay a
			// loaded control.
			if(index>=0 && index < PropertyCount)
			{
				try
				{
					#region Properties
					ChartFont fo;// temporary object
					// A null stored value skips the whole switch and leaves bDirty unchanged.
					object o = propDescs[index].objProperty.getCoreValue();
					
					
					if(o != null)
					{
						MSChart20Lib.VtChChartType cct; MSChart20Lib.VtChSeriesType ccst;
						switch(index)
						{
							case ID_Left:
								// Position and size go to this control; when the size changes,
								// OnResize then resizes the inner chart.
								this.Left = clsProperty.ToInt(o);
								break;
							case ID_Top:
								this.Top = clsProperty.ToInt(o);
								break;
							case ID_Width:
								this.Width = clsProperty.ToInt(o);
								break;
							case ID_Height:
								this.Height = clsProperty.ToInt(o);
								break;
							case ID_Enabled:
								// Enabled and Visible are applied only in run mode, so a disabled
								// or hidden control stays editable in the designer.
								if(clsAppGlobals.RunMode)
									this.Enabled = clsProperty.ToBool(o);
								break;
							case ID_Visible:
								if(clsAppGlobals.RunMode)
									this.Visible = clsProperty.ToBool(o);
								break;
							case ID_AllowDithering:
								axMSChart1.AllowDithering = clsProperty.ToBool(o);
								break;
							case ID_AllowDynamicRotation:
								axMSChart1.AllowDynamicRotation = clsProperty.ToBool(o);
								break;
							case ID_AllowSelections:
								axMSChart1.AllowSelections = clsProperty.ToBool(o);
								break;
							case ID_AllowSeriesSelection:
								axMSChart1.AllowSeriesSelection = clsProperty.ToBool(o);
								break;
							case ID_ChartType:
								cct = axMSChart1.chartType;
								try
								{
									axMSChart1.chartType = PropChartType.ToChartType(o);
								}
								catch
								{
									// If the chart rejects the new type, the stored value is reset
									// to the type the chart still shows, keeping the property and
									// the chart in step.
									propDescs[index].objProperty.setProperty(cct);
								}
								break;
							case ID_DataSource:
								applyData();
								break;
							case ID_DrawMode:
								axMSChart1.DrawMode = PropChartDrawMode.ToChartDrawMode(o);
								break;
							case ID_FootNoteFont:
								fo = PropChartFont.ToChartFont(o);
								// The font from the stored ChartFont is cast to the font interface
								// that the chart's footnote expects. Title fonts follow the same
								// path.
								this.axMSChart1.Footnote.Font=(stdole.IFontDisp)fo.GetFont();
								break;
							case ID_FootNoteText:
								axMSChart1.FootnoteText = clsProperty.ToString(o);
								break;
							case ID_MousePointer:
								// Applied only in run mode. At design time the stored value is
								// kept but not passed to the chart.
								if(clsAppGlobals.RunMode)
									axMSChart1.MousePointer = PropChartCursor.ToChartCursor(o);
								break;
							case ID_Plot:
								applyPlot();
								break;
							case ID_ColumnCount:
								// The chart's row and column settings are converted to Int16
								// before assignment, both here and for the other count and index
								// cases below.
								axMSChart1.ColumnCount = clsProperty.ToInt16( o );
								break;
							case ID_ColumnLabel:
								axMSChart1.ColumnLabel = clsProperty.ToString( o );
								break;
							case ID_ColumnLabelLevel:
								axMSChart1.ColumnLabelIndex = clsProperty.ToInt16( o );
								break;
							case ID_ColumnLabelCount:
								axMSChart1.ColumnLabelCount = clsProperty.ToInt16( o );
								break;
							case ID_Column:
								axMSChart1.Column = clsProperty.ToInt16(o);
								break;
							case ID_SeriesType:
								ccst = axMSChart1.SeriesType;
								try
								{
									axMSChart1.SeriesType = PropChartSeriesType.ToChSeriesType(o);
								}
								catch
								{
									// Same rollback as ChartType: a rejected series type leaves
									// the property equal to the chart's current series type.
									propDescs[index].objProperty.setProperty(ccst);
								}
								break;
							
							case ID_Row:
								axMSChart1.Row = clsProperty.ToInt16(o);
								break;
							case ID_RowCount:
								axMSChart1.RowCount = clsProperty.ToInt16(o);
								break;
							case ID_RowLabel:
								axMSChart1.RowLabel = clsProperty.ToString( o );
								break;
							case ID_RowLabelLevelCount:
								axMSChart1.RowLabelCount = clsProperty.ToInt16( o );
								break;
							case ID_RowLabelLevel:
								axMSChart1.RowLabelIndex = clsProperty.ToInt16( o );
								break;
							case ID_ShowLegend:
								axMSChart1.ShowLegend = clsProperty.ToBool( o );
								break;
							case ID_TabStop:
							{
								// Set on both this control and the inner chart, so tab navigation
								// sees the same setting on each. TabIndex below works the same
								// way.
								this.TabStop = clsProperty.ToBool(o);
								this.axMSChart1.TabStop = clsProperty.ToBool(o);
								break;
							}
						
							case ID_TabIndex: // zero-based and the control with TabIndex 0 received focus first.
							{
								this.TabIndex = clsProperty.ToInt(o);
								this.axMSChart1.TabIndex = clsProperty.ToInt(o);
								break;
							}
							case ID_TextLengthType:
								axMSChart1.TextLengthType = PropTextLengthType.ToChartTextLengthType(o);
								break;
							case ID_TitleFont:
								fo = PropChartFont.ToChartFont( o );
								this.axMSChart1.Title.Font =(stdole.IFontDisp)fo.GetFont();
								break;
							case ID_TitleText:
								axMSChart1.TitleText = clsProperty.ToString(o);
								break;
							#region add properties
							case ID_Menu: 
								// The menu comes from the property's Performer rather than from o.
								// When it is not an IMenu, the context menu is cleared.
								IMenu menu = null;
								clsPropPerformer theMenuDesc=propDescs[ID_Menu].objProperty as clsPropPerformer;
								if(theMenuDesc != null)
									menu = theMenuDesc.Performer as IMenu;
								if(menu != null)
									this.ContextMenu = (ContextMenu)menu.CreateMenus(MenuType.ContextMenu);
								else
									this.ContextMenu = null;
								// Refresh redraws the control after its context menu changes.
								this.Refresh();
								break;
							case ID_AllowDrop:
								// At design time drops are always accepted so the designer can
								// receive them. The property takes effect only at run time.
								if(clsAppGlobals.RunMode)
									this.AllowDrop = clsProperty.ToBool(propDescs[ID_AllowDrop].objProperty.getValue());
								else
									this.AllowDrop = true;
								break;
							// The accepted types are copied onto the DropData descriptor whenever
							// DropTypes changes.
							case ID_DropTypes:
								(propDescs[ID_DropData] as PropDropDataDesc).dataTypes = PropDropTypes.ToDropTypes(propDescs[index].objProperty.getCoreValue());
							
								break;

							#endregion
							#region EPVB:design time++
							case ID_ZOrder:
								// The stored number is kept on this control, but the form reorders
								// its controls only after loading has finished. This avoids
								// reordering on each property replayed during load.
								ZOrder = clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue());
								if(bLoaded)
								{
									// Only a host EPForm can reorder its controls; any other form,
									// or none at all, skips the step.
									CyvoLix.EPForm frm = this.FindForm() as CyvoLix.EPForm;
									if(frm!=null && !frm.IsDisposed)
										frm.SetZOrders();
								}
								break;
							#endregion
                        }
                        // Only design-time changes mark the control as needing to be saved.
                        // Run-time property changes never set the dirty flag.
                        if (!clsAppGlobals.RunMode)
						    bDirty = true;
					}
					#endregion
				}
				catch( Exception e1 )
				{
					clsAppGlobals.NotifyException( this, e1 );
				}
			}
		}

		public string GetPropertyName(int index)
		{
			// The bound check uses PROPNames, but the text comes from objUIProperty, which has the
			// same 50 entries.
			if(index>=0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText( objUIProperty, index );
			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if(index>=0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText( objUIPropertyDesc, index );
			return "";
		}

		public bool Changed
		{
			// Writes are ignored in run mode, so run-time code cannot mark the form as modified.
			set{if(!clsAppGlobals.RunMode) bDirty = value;}
			get{return bDirty;}
		}
		#endregion
		#region ISerializable Members

		/// <summary>
		/// Saving and loading both go through clsPerformerSerializer with this control, so which
		/// values are written and read is decided there.
		/// </summary>
		public void GetObjectData(
			SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer ser = new clsPerformerSerializer( this );
			ser.Save(info,context);
		}

		protected Chart(
			SerializationInfo info, StreamingContext context)
		{
			// Deserialization builds the inner chart and the property table through Init before
			// the serializer fills in the stored values.
			Init();
			clsPerformerSerializer ser = new clsPerformerSerializer( this );
			// Load runs after Init has built the property table that it fills.
			ser.Load(info,context);
		}
		#endregion
		#region UI Text
		private static void InitUIRes()
		{
			// Every text table shares CatID and TYPENAME and takes its own base number: 0, 100,
			// 300, 600, 800, 1000, 1200, then 1400 to 1950 in steps of 50 for the axis tables. New
			// tables need a base that does not collide with these.
			objUIType = new clsUIMessages((ushort)2, CatID, TYPENAME, (ushort)0, TYPENAME );
			// Entry 0 is the type name and entry 1 the description. StaticTypeName and
			// StaticDescription read them back.
			objUIType.SetDefault( 0,TYPENAME);
			objUIType.SetDefault( 1,sDesc);

			// Each table's base plus its size stays below the next base. For example, 100 + 50
			// property names end at 149, and 600 + 36 event names end at 635, before 800.
			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, (ushort)100, "Properties" );
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, (ushort)300, "Property descriptions" );
			// Defaults come from the English names in initPropertyNames, so those arrays must be
			// filled before this runs.
			for(ushort i=0;i<PropertyCount;i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			// Sized by eventCount, so index i here matches EPevents slot i and the index
			// GetEventIndexByID returns with mainID 0.
			objUIEvent = new clsUIMessages((ushort)(eventCount), CatID, TYPENAME, (ushort)600, "Events" );
			objUIEventDesc = new clsUIMessages((ushort)(eventCount), CatID, TYPENAME, (ushort)800, "Event descriptions" );
			for(ushort i=0;i<eventCount;i++)
			{
				objUIEvent.SetDefault( i, EventNames[i] );
				objUIEventDesc.SetDefault( i, EventDescs[i] );
			}

			// Four entries each, one per IDM_ constant. getMethod reads them by method index.
			objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, (ushort)1000, "Method" );
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, (ushort)1200, "Method descriptions" );
			for(ushort i=0;i<MethodCount;i++)
			{
				// Method names come from objMethods, so initMethodEventNames must run before this.
				objUIMethod.SetDefault( i, objMethods[i].MethodName );
				objUIMethodDesc.SetDefault( i, objMethods[i].MethodDesc );
			}

			// The names and descriptions of one axis group sit 50 apart, at 1400 and 1450. The gap
			// holds only while a group has at most 50 sub-events.
			objUIEventAxisActivated = new clsUIMessages( (ushort)ECount_AxisActivated, CatID, TYPENAME, (ushort)1400, "AxisActivated");
			objEventDCAxisActivated = new clsUIMessages( (ushort)ECount_AxisActivated, CatID, TYPENAME, (ushort)1450, "AxisActivated Desc");
			for(ushort i=0;i<ECount_AxisActivated;i++)
			{
				objUIEventAxisActivated.SetDefault( i, EventNamesAxisActivated[i] );
				objEventDCAxisActivated.SetDefault( i, EventDescsAxisActivated[i] );
			}
			

			
			objUIEventAxisSelected = new clsUIMessages( (ushort)ECount_AxisSelected, CatID, TYPENAME, (ushort)1500, "AxisSelected");
			objEventDCAxisSelected = new clsUIMessages( (ushort)ECount_AxisSelected, CatID, TYPENAME, (ushort)1550, "AxisSelected Desc");
			for(ushort i=0;i<ECount_AxisSelected;i++)
			{
				objUIEventAxisSelected.SetDefault( i, EventNamesAxisSelected[i] );
				objEventDCAxisSelected.SetDefault( i, EventDescsAxisSelected[i] );
			}
			

			objUIEventAxisLabelActivated = new clsUIMessages( (ushort)ECount_AxisLabelActivated, CatID, TYPENAME, (ushort)1600, "AxisLabelActivated");
			objEventDCAxisLabelActivated = new clsUIMessages( (ushort)ECount_AxisLabelActivated, CatID, TYPENAME, (ushort)1650, "AxisLabelActivated Desc");
			for(ushort i=0;i<ECount_AxisLabelActivated;i++)
			{
				objUIEventAxisLabelActivated.SetDefault( i, EventNamesAxisLabelActivated[i] );
				objEventDCAxisLabelActivated.SetDefault( i, EventDescsAxisLabelActivated[i] );
			}
			

			objUIEventAxisLabelSelected = new clsUIMessages( (ushort)ECount_AxisLabelSelected, CatID, TYPENAME, (ushort)1700, "AxisLabelSelected");
			objEventDCAxisLabelSelected = new clsUIMessages( (ushort)ECount_AxisLabelSelected, CatID, TYPENAME, (ushort)1750, "AxisLabelSelected Desc");
            for(ushort i=0;i<ECount_AxisLabelSelected;i++)
			{
				objUIEventAxisLabelSelected.SetDefault( i, EventNamesAxisLabelSelected[i] );
				objEventDCAxisLabelSelected.SetDefault( i, EventDescsAxisLabelSelected[i] );
			}
			
			
			objUIEventAxisTitleActivated = new clsUIMessages( (ushort)ECount_AxisTitleActivated, CatID, TYPENAME, (ushort)1800, "AxisTitleActivated");
			objEventDCAxisTitleActivated = new clsUIMessages( (ushort)ECount_AxisTitleActivated, CatID, TYPENAME, (ushort)1850, "AxisTitleActivated Desc");
			for(ushort i=0;i<ECount_AxisTitleActivated;i++)
			{
				objUIEventAxisTitleActivated.SetDefault( i, EventNamesAxisTitleActivated[i] );
				objEventDCAxisTitleActivated.SetDefault( i, EventDescsAxisTitleActivated[i] );
			}
			
			objUIEventAxisTitleSelected = new clsUIMessages( (ushort)ECount_AxisTitleSelected, CatID, TYPENAME, (ushort)1900, "AxisTitleSelected");
			objEventDCAxisTitleSelected = new clsUIMessages( (ushort)ECount_AxisTitleSelected, CatID, TYPENAME, (ushort)1950, "AxisTitleSelected Desc");
			for(ushort i=0;i<ECount_AxisTitleSelected;i++)
			{
				objUIEventAxisTitleSelected.SetDefault( i, EventNamesAxisTitleSelected[i] );
				objEventDCAxisTitleSelected.SetDefault( i, EventDescsAxisTitleSelected[i] );
			}
			
		}

		/// <summary>
		/// Returns all 19 tables built in InitUIRes: the seven main tables, then the six axis name
		/// tables, then the six axis description tables.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			// The order of this array is the order of the text tables handed to the localization
			// layer. Keep new tables at the end so earlier positions do not move.
			IUIText[] text=new IUIText[]{
											 objUIType,
											 objUIProperty,
											 objUIPropertyDesc,
											 objUIEvent,
											 objUIEventDesc,
											 objUIMethod,
											 objUIMethodDesc,
											 objUIEventAxisActivated,
						 objUIEventAxisSelected,
						 objUIEventAxisLabelActivated,
						 objUIEventAxisLabelSelected,
						 objUIEventAxisTitleActivated,
						 objUIEventAxisTitleSelected,
						 objEventDCAxisActivated,
						 objEventDCAxisSelected,
						 objEventDCAxisLabelActivated,
						 objEventDCAxisLabelSelected,
						 objEventDCAxisTitleActivated,
						 objEventDCAxisTitleSelected,
						 };
			return text;
		}

		#endregion
		#region IEP add
		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			// While dragging, custom cursors replace the defaults: the drag cursor is shown when a
			// move is allowed and the no-drop cursor otherwise.
			if(UsecustomerCursor)
			{
				// With default cursors off, the drag shows whatever Cursor.Current is set to
				// below.
				e.UseDefaultCursors = false;
				// Example: an effect of Copy alone gives the no-drop cursor; only an effect that
				// includes Move shows the drag cursor.
				if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
					Cursor.Current=this.MyNormalCursor;
				else
					Cursor.Current=this.MyNoDropCursor;

			}
		}
		/// <summary>
		/// Starts this control's own drag. The run-mode chart handler calls it after every mouse
		/// move, and the box set in OnMouseDown decides when the drag begins.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Left-button moves start a drag once the pointer leaves dragBoxFromMouseDown, and
			// only in run mode with AllowDrag on. The box is cleared on mouse up.
			base.OnMouseMove(e);
			// Ignore right and middle button when deciding starting dragging.
			if (clsAppGlobals.RunMode && clsProperty.ToBool(propDescs[ID_AllowDrag].objProperty.getCoreValue()) && (e.Button & MouseButtons.Left)==MouseButtons.Left)
			{
				// If the mouse moves outside the rectangle, start the drag.
				if (dragBoxFromMouseDown != Rectangle.Empty &&
					!dragBoxFromMouseDown.Contains(e.X, e.Y))
				{
					try
					{
						try
						{
							// If either cursor file cannot be loaded, the drag falls back to the
							// system cursors instead of failing.
							MyNormalCursor = new Cursor(clsProperty.ToString(propDescs[ID_DragCursor].objProperty.getCoreValue() ));
							MyNoDropCursor = new Cursor(clsProperty.ToString(propDescs[ID_NoDropCurs].objProperty.getCoreValue() ));
							UsecustomerCursor=true;
						}
						catch
						{
							UsecustomerCursor=false;
						}
					}
					finally
					{
						screenOffset = SystemInformation.WorkingArea.Location;
						// A new data object per drag, holding only the performer format.
						DataObject dragData = new DataObject();
						// The drag carries this control under the "performer" format, which
						// GotDragData on a target control recognizes.
						dragData.SetData("performer", this);
						// DoDragDrop blocks until the drag ends and returns the effect the drop
						// target chose, or None if nothing accepted the drop.
						DragDropEffects dropEffect =DoDragDrop(dragData,DragDropEffects.Move |DragDropEffects.Copy |DragDropEffects.Scroll);
						// Any accepted effect means this control was dropped somewhere, which
						// raises DropMe.
						if(dropEffect != DragDropEffects.None)
						{
							#region When drop action was fired, this performer will be dragged and dropped to somewhere.
							eDropMe.epHandler(this, new EventArgs());
							#endregion
						}
						// The custom cursors are disposed after each drag, since they are
						// recreated at the start of the next one.
						if( MyNormalCursor != null )
							MyNormalCursor.Dispose();
						if( MyNoDropCursor != null )
							MyNoDropCursor.Dispose();
					}
				}
			}
		}
		/// <summary>
		/// The chart's run-mode MouseDown handler calls this, so a press on the chart arms the drag
		/// box just as a press on this control does.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A drag starts once the mouse leaves this box around the point where it went down.
			Size dragSize = SystemInformation.DragSize;
			// Example: with a 4 by 4 drag size and a press at (50, 30), the box covers x 48 to 51
			// and y 28 to 31. Moving to x 52 starts the drag.
			dragBoxFromMouseDown = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Clearing the box means a move without a new press never starts a drag.
			dragBoxFromMouseDown = Rectangle.Empty;
		}

		/// <summary>
		/// Tests whether the dragged data matches one of the DropTypes. With drop set to true, it
		/// also records the drop kind and fires DragDrop. DropData is stored even when the data is
		/// then rejected, so DragEnter and DragOver actions can inspect it.
		/// </summary>
		protected bool GotDragData(DragEventArgs e, bool drop)
		{
			bool ret=false;
			// With no drop types configured, every drag is rejected at once.
			DropTypes types = PropDropTypes.ToDropTypes(propDescs[ID_DropTypes].objProperty.getCoreValue());
			// Got acceptable data
			if(types.Count > 0)
			{
				// Test if data valid
				String[] formats = e.Data.GetFormats();
				// Formats are checked in the order the data object lists them; the first one that
				// decides returns.
				if(formats!=null)
				{
					object data;
					string s;
					for (int i=0;i<formats.Length;i++)
					{
						s = formats[i];
						// Only the first format that is a file list ends the check. Each name is
						// tested against the file system to tell files from folders.
						if(s == "FileDrop")
						{
							// A list of file or folder names.
							bool bFile=false;bool bFolder=false;
							data = e.Data.GetData(formats[i]);
                            DropData dd = new DropData();
							dd.dropType = new DropType();
							dd.data = data;
							// The data is stored with an empty DropType before any test. Its drop
							// kind is filled in only on an accepted drop.
							propDescs[ID_DropData].objProperty.setProperty(dd);
							if(data!=null)
							{
								string[] ss = data as string[];
								if(ss!=null && ss.Length>0)
								{
									for(int j=0;j<ss.Length;j++)
									{
										// Example: dropping one file and one folder sets both
										// flags, so whichever of FILE, FOLDER, FILES or FOLDERS
										// appears first in DropTypes decides the kind.
										if(bFile==false && System.IO.File.Exists(ss[j])) bFile=true;
										if(bFolder==false && System.IO.Directory.Exists(ss[j])) bFolder=true;
									}
								}
							}
							for(int j=0;j<types.Count;j++)
							{
								if(types[j] == enumDroptype.FILE)
								{
									if(bFile)
									{
										if(drop==true)
										{
											dd.dropType.droptype = enumDroptype.FILE;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
								if(types[j] == enumDroptype.FOLDER)
								{
									if(bFolder)
									{
										if(drop==true)
										{
											dd.dropType.droptype = enumDroptype.FOLDER;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
								// FILES is accepted on the same condition as FILE: at least one
								// name is an existing file. The number of names is not checked.
								if(types[j] == enumDroptype.FILES)
								{
									if(bFile)
									{
										if(drop==true)
										{
											dd.dropType.droptype = enumDroptype.FILES;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
								// FOLDERS uses the same test as FOLDER: at least one name is an
								// existing folder.
								if(types[j] == enumDroptype.FOLDERS)
								{
									if(bFolder)
									{
										if(drop==true)
										{
											dd.dropType.droptype = enumDroptype.FOLDERS;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
							}
							// A file list that matches no configured type rejects the drag without
							// looking at the other formats.
							return false;
						}
						else if(s == "performer")
						{// A performer object
							// This is the format OnMouseMove sets when a control of this kind
							// starts a drag. A match needs PERFORMER in DropTypes; otherwise the
							// loop moves on to the next format instead of returning.
							IPerformer p = e.Data.GetData(s ) as IPerformer;
							DropData dd = new DropData();
							dd.dropType = new DropType();
							dd.data = p;
							propDescs[ID_DropData].objProperty.setProperty(dd);
							if(p!= null)
							{
								for(int j=0;j<types.Count;j++)
								{
									if(types[j] == enumDroptype.PERFORMER)
									{
										if(drop==true)
										{
											dd.dropType.droptype = enumDroptype.PERFORMER;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
							}
						}
					}
				}
			}
			// Reached when no format produced an accepted match. ret is never changed, so the
			// result is false.
			return ret;
		}
		/// <summary>
		/// Only in run mode with AllowDrop on does a drop go through GotDragData, which fires
		/// DragDrop. Otherwise the base handling runs.
		/// </summary>
		protected override void OnDragDrop(System.Windows.Forms.DragEventArgs drgevent)
		{
			if(clsAppGlobals.RunMode)
			{
				if(clsProperty.ToBool(this.propDescs[ID_AllowDrop].objProperty.getCoreValue()))
				{
					// bDragEnter is cleared on a successful drop so the DragLeave that follows
					// does not fire the DragLeave event.
					if(GotDragData(drgevent,true))
						this.bDragEnter = false;
				}
				else
					base.OnDragDrop (drgevent);
			}
			else
				base.OnDragDrop (drgevent);
		}
		/// <summary>
		/// Set by an accepted DragEnter and cleared by DragLeave or by a successful drop.
		/// </summary>
		bool bDragEnter=false;
		/// <summary>
		/// In run mode with AllowDrop on, an accepted drag sets Effect to allow Move, Copy and
		/// Scroll and then fires DragEnter. A rejected drag fires nothing and skips the base
		/// handling.
		/// </summary>
		protected override void OnDragEnter(System.Windows.Forms.DragEventArgs drgevent)
		{
			if(clsAppGlobals.RunMode)
			{
				if(clsProperty.ToBool(this.propDescs[ID_AllowDrop].objProperty.getCoreValue()))
				{
					if(GotDragData(drgevent,false))
					{
						// DragLeave fires only for drags that were accepted on entry.
						this.bDragEnter=true;
						drgevent.Effect = DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll;
						eDragEnter.epHandler(this, new EventArgs());
					}
				}
				else
					base.OnDragEnter (drgevent);
			}
			else
				base.OnDragEnter (drgevent);
		}
		/// <summary>
		/// Calls the base handling first in every mode, then fires DragLeave only when an accepted
		/// entry is still pending.
		/// </summary>
		protected override void OnDragLeave(System.EventArgs e)
		{
			base.OnDragLeave (e);
			if(this.bDragEnter)
			{
				this.bDragEnter = false;
				eDragLeave.epHandler(this, e);
			}
		}
		/// <summary>
		/// The acceptance test is repeated on every move, so DropData is rewritten and DragOver
		/// fires each time the drag is accepted.
		/// </summary>
		protected override void OnDragOver(System.Windows.Forms.DragEventArgs drgevent)
		{
			if(clsAppGlobals.RunMode)
			{
				if(clsProperty.ToBool(this.propDescs[ID_AllowDrop].objProperty.getCoreValue()))
				{
					if(GotDragData(drgevent,false))
					{
						drgevent.Effect = DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll;
						eDragOver.epHandler(this, new EventArgs());
					}
				}
				else
					base.OnDragOver (drgevent);
			}
			else
				base.OnDragOver (drgevent);
		}
		/// <summary>
		/// Set from the Z-Order property in OnPropertyChange; starts at 0, like the property's
		/// initial value.
		/// </summary>
		private int zorder=0;
		public int ZOrder
		{
			set
			{
				zorder = value;
			}
			get
			{
				return zorder;
			}
		}
		#endregion
		#region EPVB
		/// <summary>
		/// The interop assemblies the chart needs when the application is deployed, as a
		/// comma-separated list.
		/// </summary>
		public string DistributionFiles()
		{
			return "AxInterop.MSChart20Lib.dll,Interop.MSChart20Lib.dll,stdole.dll,MSDATASRC.dll";
		}
		#endregion
	}
}

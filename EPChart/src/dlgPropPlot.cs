/*
 * A modal dialog for editing the settings of a Plot object. LoadData copies the Plot's fields into
 * text boxes, check boxes and combo boxes, and the OK handler writes the edited values back into
 * that same object. The constructor sets default combo texts, runs the shared UI-text setup, and
 * then fills the combos. Their item order must match the index tables in both LoadData and
 * btOK_Click. The class also implements IUIText, so its caption and labels can be localized and,
 * outside run mode, edited through a right-click menu.
 */
namespace EPChart {
    using CyvoLix;
    using MSChart20Lib;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// A caller creates the dialog, calls LoadData with a Plot (or null), shows it modally, and
    /// after an OK result reads the edited object from objRet. Cancel closes through the
    /// DialogResult set on btCancel, so no handler runs and the Plot is left as it was.
    /// </summary>
    public class dlgPropPlot : Form, IUIText {
        private Button btCancel;
        private Button btOK;
        private ComboBox cbxAngleUnit;
        private ComboBox chkPrjType;
        private ComboBox chkSort;
        private ComboBox chkSubLabelLoc;
        private CheckBox chkAutoLayout;
        private CheckBox chkClockWise;
        private CheckBox chkDataSeriesInRow;
        private CheckBox chkUniformAxis;
        /// <summary>
        /// Never assigned anything but null here, so the null check in Dispose skips disposing it.
        /// </summary>
        private Container components;
        /// <summary>
        /// Matches the value returned by SubsetID.
        /// </summary>
        private const ushort nSubsetID = 0x1450;
        /// <summary>
        /// Holds the same reference that was passed to LoadData, or a new Plot when null was
        /// passed. btOK_Click mutates it directly.
        /// </summary>
        public Plot objRet;
        /// <summary>
        /// Holds the 15 message texts used as combo items, indices 0 to 14. It is separate from the
        /// form's own texts in txtUI.
        /// </summary>
        private clsUIMessages objMsg;
        private Label label1;
        private Label label10;
        private Label label11;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        /// <summary>
        /// Filled through the ref argument of SetupMultiUI in the constructor. DefaultText, Count
        /// and SubsetName all read from it.
        /// </summary>
        private string[] txtUI;
        private TextBox txtBargap;
        private TextBox txtDHR;
        private TextBox txtStartAngle;
        private TextBox txtWHR;
        private TextBox txtXGap;
        private TextBox txtZGap;

        public dlgPropPlot() {
            this.components = null;
            this.objRet = null;
            this.txtUI = null;
            // Default texts for indices 0 to 14 are set below. They must line up with the combo
            // items added after SetupMultiUI.
            this.objMsg = new clsUIMessages(0xf, 50, "Chart", 0x146e, "Plot settings");
            this.InitializeComponent();
            this.objMsg.SetDefault(0, "Degrees");
            this.objMsg.SetDefault(1, "Grads");
            this.objMsg.SetDefault(2, "Radians");
            this.objMsg.SetDefault(3, "Frontal");
            this.objMsg.SetDefault(4, "Oblique");
            this.objMsg.SetDefault(5, "Orthogonal");
            this.objMsg.SetDefault(6, "Overhead");
            this.objMsg.SetDefault(7, "Perspective");
            this.objMsg.SetDefault(8, "Ascending");
            this.objMsg.SetDefault(9, "Descending");
            this.objMsg.SetDefault(10, "No sort");
            this.objMsg.SetDefault(11, "Above");
            this.objMsg.SetDefault(12, "Below");
            this.objMsg.SetDefault(13, "Center");
            this.objMsg.SetDefault(14, "None");
            // Runs after InitializeComponent so the controls already exist, and before the combos
            // are filled so GetText returns the text set up here.
            clsAppGlobals.objUIText.SetupMultiUI(this, ref this.txtUI);
            // The order in which items are added here fixes the index mapping in LoadData and
            // btOK_Click. Reordering them changes which enum value each entry stands for.
            this.cbxAngleUnit.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 0));
            this.cbxAngleUnit.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 1));
            this.cbxAngleUnit.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 2));
            this.chkPrjType.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 3));
            this.chkPrjType.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 4));
            this.chkPrjType.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 5));
            this.chkPrjType.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 6));
            this.chkPrjType.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 7));
            this.chkSort.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 8));
            this.chkSort.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 9));
            this.chkSort.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 10));
            this.chkSubLabelLoc.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 11));
            this.chkSubLabelLoc.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 12));
            this.chkSubLabelLoc.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 13));
            this.chkSubLabelLoc.Items.Add(clsAppGlobals.objUIText.GetText(this.objMsg, 14));
        }

        /// <summary>
        /// Disposes the component container when it exists, then lets the base Form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Writes straight into objRet, which is the Plot passed to LoadData, so the caller's
        /// object changes in place. Cancel makes no writes. LoadData must run first, or objRet is
        /// null here and the first assignment throws.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e) {
            // Reused for each numeric text box. Every value is parsed and checked inside its own
            // try block, so one bad box does not stop the others from being applied.
            float num;
            // Combo indices must follow the order the items were added in the constructor. With no
            // selection (-1), no branch matches and the field keeps its old value.
            if (this.cbxAngleUnit.SelectedIndex == 0) {
                this.objRet.angleUnit = VtAngleUnits.VtAngleUnitsDegrees;
            } else if (this.cbxAngleUnit.SelectedIndex == 1) {
                this.objRet.angleUnit = VtAngleUnits.VtAngleUnitsGrads;
            } else if (this.cbxAngleUnit.SelectedIndex == 2) {
                this.objRet.angleUnit = VtAngleUnits.VtAngleUnitsRadians;
            }
            // Check box states are always copied, unlike combos and text boxes, which can leave a
            // field unchanged.
            this.objRet.autoLayout = this.chkAutoLayout.Checked;
            // Text that will not parse, including an empty box, is swallowed and the old value
            // stays. Zero or a negative number is also ignored, so these fields can never be set
            // to zero or below.
            try {
                num = Convert.ToSingle(this.txtBargap.Text);
                if (num > 0f) {
                    this.objRet.bargap = num;
                }
            } catch {
            }
            this.objRet.clockwise = this.chkClockWise.Checked;
            try {
                // Example: "-1" parses but fails the check, so DepthToHeightRatio keeps its old
                // value. "abc" throws, and the throw is caught.
                num = Convert.ToSingle(this.txtDHR.Text);
                if (num > 0f) {
                    this.objRet.DepthToHeightRatio = num;
                }
            } catch {
            }
            this.objRet.DataSeriesInRow = this.chkDataSeriesInRow.Checked;
            // Five items were added to this combo, so indices 0 to 4 map to the five projection
            // types in the order they were added.
            if (this.chkPrjType.SelectedIndex == 0) {
                this.objRet.prjType = VtProjectionType.VtProjectionTypeFrontal;
            } else if (this.chkPrjType.SelectedIndex == 1) {
                this.objRet.prjType = VtProjectionType.VtProjectionTypeOblique;
            } else if (this.chkPrjType.SelectedIndex == 2) {
                this.objRet.prjType = VtProjectionType.VtProjectionTypeOrthogonal;
            } else if (this.chkPrjType.SelectedIndex == 3) {
                this.objRet.prjType = VtProjectionType.VtProjectionTypeOverhead;
            } else if (this.chkPrjType.SelectedIndex == 4) {
                this.objRet.prjType = VtProjectionType.VtProjectionTypePerspective;
            }
            this.objRet.UniformAxis = this.chkUniformAxis.Checked;
            if (this.chkSort.SelectedIndex == 0) {
                this.objRet.sort = VtSortType.VtSortTypeAscending;
            } else if (this.chkSort.SelectedIndex == 1) {
                this.objRet.sort = VtSortType.VtSortTypeDescending;
            } else if (this.chkSort.SelectedIndex == 2) {
                this.objRet.sort = VtSortType.VtSortTypeNone;
            }
            // Unlike the other numeric fields, any parsed value is accepted here, including zero
            // and negatives.
            try {
                num = Convert.ToSingle(this.txtStartAngle.Text);
                this.objRet.startingAngle = num;
            } catch {
            }
            // Index 3 maps to the None location. The "None" text is message 14, added last to this
            // combo.
            if (this.chkSubLabelLoc.SelectedIndex == 0) {
                this.objRet.subLabelLocType = VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeAbove;
            } else if (this.chkSubLabelLoc.SelectedIndex == 1) {
                this.objRet.subLabelLocType = VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeBelow;
            } else if (this.chkSubLabelLoc.SelectedIndex == 2) {
                this.objRet.subLabelLocType = VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeCenter;
            } else if (this.chkSubLabelLoc.SelectedIndex == 3) {
                this.objRet.subLabelLocType = VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeNone;
            }
            try {
                // Same positive-only rule as the bar gap. For example, "1.5" sets
                // WidthToHeightRatio to 1.5, while "0" leaves it unchanged.
                num = Convert.ToSingle(this.txtWHR.Text);
                if (num > 0f) {
                    this.objRet.WidthToHeightRatio = num;
                }
            } catch {
            }
            try {
                num = Convert.ToSingle(this.txtXGap.Text);
                if (num > 0f) {
                    this.objRet.xGap = num;
                }
            } catch {
            }
            try {
                num = Convert.ToSingle(this.txtZGap.Text);
                if (num > 0f) {
                    this.objRet.zGap = num;
                }
            } catch {
            }
            // Setting DialogResult makes ShowDialog return OK to the caller.
            base.DialogResult = DialogResult.OK;
            // Close runs after all fields are written, so a caller that sees OK reads a fully
            // updated objRet.
            base.Close();
        }

        public IUIText[] GetAllUI() {
            // Exposes both text sets for localization: the form's own control texts and the
            // message list used for the combo items.
            return new IUIText[] { this, this.objMsg };
        }

        /// <summary>
        /// Builds and positions every control. The default texts in the boxes, such as "0.5" and
        /// "90", are replaced as soon as LoadData runs. Because btCancel has DialogResult.Cancel,
        /// clicking it closes the dialog without any code of this class running.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new Label();
            this.label2 = new Label();
            this.cbxAngleUnit = new ComboBox();
            this.chkAutoLayout = new CheckBox();
            this.label3 = new Label();
            this.txtBargap = new TextBox();
            this.chkClockWise = new CheckBox();
            this.chkDataSeriesInRow = new CheckBox();
            this.txtDHR = new TextBox();
            this.label4 = new Label();
            this.label5 = new Label();
            this.chkPrjType = new ComboBox();
            this.chkSort = new ComboBox();
            this.label6 = new Label();
            this.txtStartAngle = new TextBox();
            this.label7 = new Label();
            this.chkUniformAxis = new CheckBox();
            this.chkSubLabelLoc = new ComboBox();
            this.label8 = new Label();
            this.txtWHR = new TextBox();
            this.label9 = new Label();
            this.txtXGap = new TextBox();
            this.label10 = new Label();
            this.txtZGap = new TextBox();
            this.label11 = new Label();
            this.btOK = new Button();
            this.btCancel = new Button();
            base.SuspendLayout();
            this.label1.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label1.ForeColor = SystemColors.ActiveCaption;
            this.label1.Location = new Point(0x31, 0x16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x158, 0x17);
            this.label1.TabIndex = 0;
            this.label1.Tag = "1";
            this.label1.Text = "Chart plot settings";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(0x2b, 0x3b);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x3a, 0x10);
            this.label2.TabIndex = 1;
            this.label2.Tag = "2";
            this.label2.Text = "Angle unit:";
            this.cbxAngleUnit.Location = new Point(0xa4, 0x3b);
            this.cbxAngleUnit.Name = "cbxAngleUnit";
            this.cbxAngleUnit.Size = new Size(0x5f, 0x15);
            this.cbxAngleUnit.TabIndex = 2;
            this.chkAutoLayout.Location = new Point(290, 0x3a);
            this.chkAutoLayout.Name = "chkAutoLayout";
            this.chkAutoLayout.Size = new Size(0x95, 0x18);
            this.chkAutoLayout.TabIndex = 3;
            this.chkAutoLayout.Tag = "3";
            this.chkAutoLayout.Text = "Auto layout";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0x2c, 100);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x2f, 0x10);
            this.label3.TabIndex = 4;
            this.label3.Tag = "4";
            this.label3.Text = "Bar gap:";
            this.txtBargap.Location = new Point(0xa2, 0x60);
            this.txtBargap.Name = "txtBargap";
            this.txtBargap.Size = new Size(0x5f, 20);
            this.txtBargap.TabIndex = 5;
            this.txtBargap.Text = "0.5";
            this.chkClockWise.Location = new Point(290, 0x5e);
            this.chkClockWise.Name = "chkClockWise";
            this.chkClockWise.TabIndex = 6;
            this.chkClockWise.Tag = "5";
            this.chkClockWise.Text = "Clockwise";
            this.chkDataSeriesInRow.Location = new Point(290, 0x7e);
            this.chkDataSeriesInRow.Name = "chkDataSeriesInRow";
            this.chkDataSeriesInRow.Size = new Size(0x98, 0x18);
            this.chkDataSeriesInRow.TabIndex = 9;
            this.chkDataSeriesInRow.Tag = "7";
            this.chkDataSeriesInRow.Text = "Data series in row";
            this.txtDHR.Location = new Point(0xa2, 0x80);
            this.txtDHR.Name = "txtDHR";
            this.txtDHR.Size = new Size(0x5f, 20);
            this.txtDHR.TabIndex = 8;
            this.txtDHR.Text = "0.5";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(0x2c, 0x84);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x63, 0x10);
            this.label4.TabIndex = 7;
            this.label4.Tag = "6";
            this.label4.Text = "Depth/Height ratio:";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(0x2b, 0xa4);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x52, 0x10);
            this.label5.TabIndex = 10;
            this.label5.Tag = "8";
            this.label5.Text = "Projection type:";
            this.chkPrjType.Location = new Point(0xa2, 0x9f);
            this.chkPrjType.Name = "chkPrjType";
            this.chkPrjType.Size = new Size(0x5f, 0x15);
            this.chkPrjType.TabIndex = 11;
            this.chkSort.Location = new Point(0xa3, 0xbd);
            this.chkSort.Name = "chkSort";
            this.chkSort.Size = new Size(0x5f, 0x15);
            this.chkSort.TabIndex = 13;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(0x2c, 0xc2);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x41, 0x10);
            this.label6.TabIndex = 12;
            this.label6.Tag = "10";
            this.label6.Text = "Sorting type";
            this.txtStartAngle.Location = new Point(0xa4, 0xda);
            this.txtStartAngle.Name = "txtStartAngle";
            this.txtStartAngle.Size = new Size(0x5f, 20);
            this.txtStartAngle.TabIndex = 15;
            this.txtStartAngle.Text = "90";
            this.label7.AutoSize = true;
            this.label7.Location = new Point(0x2e, 0xde);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x3e, 0x10);
            this.label7.TabIndex = 14;
            this.label7.Tag = "11";
            this.label7.Text = "Start angle:";
            this.chkUniformAxis.Location = new Point(290, 0x9f);
            this.chkUniformAxis.Name = "chkUniformAxis";
            this.chkUniformAxis.Size = new Size(0x95, 0x18);
            this.chkUniformAxis.TabIndex = 0x12;
            this.chkUniformAxis.Tag = "9";
            this.chkUniformAxis.Text = "Uniform axis";
            this.chkSubLabelLoc.Location = new Point(0xa4, 0xf8);
            this.chkSubLabelLoc.Name = "chkSubLabelLoc";
            this.chkSubLabelLoc.Size = new Size(0x5f, 0x15);
            this.chkSubLabelLoc.TabIndex = 0x11;
            this.label8.AutoSize = true;
            this.label8.Location = new Point(0x2b, 0xf8);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x77, 0x10);
            this.label8.TabIndex = 0x10;
            this.label8.Tag = "12";
            this.label8.Text = "Sub-plot label location:";
            this.txtWHR.Location = new Point(0xa4, 0x115);
            this.txtWHR.Name = "txtWHR";
            this.txtWHR.Size = new Size(0x5f, 20);
            this.txtWHR.TabIndex = 20;
            this.txtWHR.Text = "1.0";
            this.label9.AutoSize = true;
            this.label9.Location = new Point(0x2e, 0x119);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x61, 0x10);
            this.label9.TabIndex = 0x13;
            this.label9.Tag = "13";
            this.label9.Text = "Width/Height ratio:";
            this.txtXGap.Location = new Point(0xa4, 0x134);
            this.txtXGap.Name = "txtXGap";
            this.txtXGap.Size = new Size(0x5f, 20);
            this.txtXGap.TabIndex = 0x16;
            this.txtXGap.Text = "1.0";
            this.label10.AutoSize = true;
            this.label10.Location = new Point(0x2e, 0x138);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x26, 0x10);
            this.label10.TabIndex = 0x15;
            this.label10.Tag = "14";
            this.label10.Text = "X-gap:";
            this.txtZGap.Location = new Point(0xa2, 0x150);
            this.txtZGap.Name = "txtZGap";
            this.txtZGap.Size = new Size(0x5f, 20);
            this.txtZGap.TabIndex = 0x18;
            this.txtZGap.Text = "1.0";
            this.label11.AutoSize = true;
            this.label11.Location = new Point(0x2c, 0x154);
            this.label11.Name = "label11";
            this.label11.Size = new Size(0x25, 0x10);
            this.label11.TabIndex = 0x17;
            this.label11.Tag = "15";
            this.label11.Text = "Z-gap:";
            this.btOK.Location = new Point(0xa3, 0x17b);
            this.btOK.Name = "btOK";
            this.btOK.TabIndex = 0x19;
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(0x10a, 0x17a);
            this.btCancel.Name = "btCancel";
            this.btCancel.TabIndex = 0x1a;
            this.btCancel.Text = "Cancel";
            base.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(0x1c3, 0x1a6);
            base.Controls.Add(this.btCancel);
            base.Controls.Add(this.btOK);
            base.Controls.Add(this.txtZGap);
            base.Controls.Add(this.label11);
            base.Controls.Add(this.txtXGap);
            base.Controls.Add(this.label10);
            base.Controls.Add(this.txtWHR);
            base.Controls.Add(this.label9);
            base.Controls.Add(this.chkUniformAxis);
            base.Controls.Add(this.chkSubLabelLoc);
            base.Controls.Add(this.label8);
            base.Controls.Add(this.txtStartAngle);
            base.Controls.Add(this.label7);
            base.Controls.Add(this.chkSort);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.chkPrjType);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.chkDataSeriesInRow);
            base.Controls.Add(this.txtDHR);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.chkClockWise);
            base.Controls.Add(this.txtBargap);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.chkAutoLayout);
            base.Controls.Add(this.cbxAngleUnit);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "dlgPropPlot";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Tag = "13";
            this.Text = "Chart plot settings";
            base.MouseDown += new MouseEventHandler(this.dlgPropPlot_MouseDown);
            base.ResumeLayout(false);
        }

        private void dlgPropPlot_MouseDown(object sender, MouseEventArgs e) {
            // The text-editing menu opens only outside run mode, on a right click, and only when
            // the UI text is editable.
            if (!clsAppGlobals.RunMode && ((e.Button == MouseButtons.Right) && !clsAppGlobals.objUIText.ReadOnly)) {
                // The menu is built from this form's texts only, not from objMsg, so combo item
                // texts cannot be edited from here even though GetAllUI exposes both.
                ContextMenu menu = clsAppGlobals.objUIText.CreateUIMenu(new IUIText[] { this }, this);
                // e.X and e.Y are already relative to the form, so the menu opens at the clicked
                // point.
                menu.Show(this, new Point(e.X, e.Y));
            }
        }
        /// <summary>
        /// Call this before showing the dialog. The controls keep their designer defaults until it
        /// runs, and btOK_Click needs objRet to be set.
        /// </summary>
        public void LoadData(Plot pl) {
            // No copy is made, so the caller's Plot and objRet are the same object.
            this.objRet = pl;
            // A null argument gives a fresh Plot, which the caller can read back from objRet after
            // OK.
            if (this.objRet == null) {
                this.objRet = new Plot();
            }
            // A value with no matching case leaves the combo with no selection. OK then leaves
            // that field unchanged.
            switch (this.objRet.angleUnit) {
                case VtAngleUnits.VtAngleUnitsDegrees:
                    this.cbxAngleUnit.SelectedIndex = 0;
                    break;

                case VtAngleUnits.VtAngleUnitsGrads:
                    this.cbxAngleUnit.SelectedIndex = 1;
                    break;

                case VtAngleUnits.VtAngleUnitsRadians:
                    this.cbxAngleUnit.SelectedIndex = 2;
                    break;
            }
            // Each check box is set directly from its boolean field.
            this.chkAutoLayout.Checked = this.objRet.autoLayout;
            // ToString and the Convert.ToSingle calls in btOK_Click both use the current culture,
            // so the shown text parses back the same way.
            this.txtBargap.Text = this.objRet.bargap.ToString();
            this.chkClockWise.Checked = this.objRet.clockwise;
            this.txtDHR.Text = this.objRet.DepthToHeightRatio.ToString();
            this.chkDataSeriesInRow.Checked = this.objRet.DataSeriesInRow;
            // The case order mirrors the item order added to chkPrjType in the constructor and the
            // branches in btOK_Click. All three places must change together.
            switch (this.objRet.prjType) {
                case VtProjectionType.VtProjectionTypeFrontal:
                    this.chkPrjType.SelectedIndex = 0;
                    break;

                case VtProjectionType.VtProjectionTypeOblique:
                    this.chkPrjType.SelectedIndex = 1;
                    break;

                case VtProjectionType.VtProjectionTypeOrthogonal:
                    this.chkPrjType.SelectedIndex = 2;
                    break;

                case VtProjectionType.VtProjectionTypeOverhead:
                    this.chkPrjType.SelectedIndex = 3;
                    break;

                case VtProjectionType.VtProjectionTypePerspective:
                    this.chkPrjType.SelectedIndex = 4;
                    break;
            }
            this.chkUniformAxis.Checked = this.objRet.UniformAxis;
            // Ascending, Descending and None map to 0, 1 and 2, matching the sort items added from
            // messages 8 to 10.
            switch (this.objRet.sort) {
                case VtSortType.VtSortTypeAscending:
                    this.chkSort.SelectedIndex = 0;
                    break;

                case VtSortType.VtSortTypeDescending:
                    this.chkSort.SelectedIndex = 1;
                    break;

                case VtSortType.VtSortTypeNone:
                    this.chkSort.SelectedIndex = 2;
                    break;
            }
            // Shown without any positive check, matching btOK_Click, which accepts any parsed
            // starting angle.
            this.txtStartAngle.Text = this.objRet.startingAngle.ToString();
            // Above, Below, Center and None map to indices 0 to 3, matching the order of messages
            // 11 to 14.
            switch (this.objRet.subLabelLocType) {
                case VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeAbove:
                    this.chkSubLabelLoc.SelectedIndex = 0;
                    break;

                case VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeBelow:
                    this.chkSubLabelLoc.SelectedIndex = 1;
                    break;

                case VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeCenter:
                    this.chkSubLabelLoc.SelectedIndex = 2;
                    break;

                case VtChSubPlotLabelLocationType.VtChSubPlotLabelLocationTypeNone:
                    this.chkSubLabelLoc.SelectedIndex = 3;
                    break;
            }
            this.txtWHR.Text = this.objRet.WidthToHeightRatio.ToString();
            this.txtXGap.Text = this.objRet.xGap.ToString();
            // The X and Z gap values round-trip through text the same way as the bar gap.
            this.txtZGap.Text = this.objRet.zGap.ToString();
        }

        /// <summary>
        /// The EventHandler-shaped signature lets this method be attached to an event that signals
        /// a change of UI text.
        /// </summary>
        public void SetUIText(object sender, EventArgs e) {
            // Only the caption comes from this form's texts. OK and Cancel take their text from
            // the shared ep.objUIForms set.
            this.Text = clsAppGlobals.objUIText.GetText(this, 0);
            this.btOK.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms, 2);
            this.btCancel.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms, 3);
            // Applies the remaining form texts to the controls after the caption and buttons are
            // set.
            clsAppGlobals.objUIText.SetUIText(this);
        }

        /// <summary>
        /// txtUI is filled by SetupMultiUI in the constructor. Until then this, Count and
        /// SubsetName would fail on null.
        /// </summary>
        public string DefaultText(ushort index) {
            // An index at or past txtUI.Length throws IndexOutOfRangeException.
            return this.txtUI[index];
        }

        /// <summary>
        /// The ushort cast wraps above 65535. With index 3: 50 + 3 + 0x1450 (5200) = 5253.
        /// </summary>
        public ushort TextID(ushort index) {
            return (ushort) ((this.CategoryID + index) + this.SubsetID);
        }

        public string CategoryName {
            get {
                // A fixed category label, independent of the current UI language.
                return "Chart plot";
            }
        }

        public ushort CategoryID {
            get {
                // Matches the category number passed to clsUIMessages in the constructor, and
                // feeds into TextID.
                return 50;
            }
        }

        public ushort Count {
            get {
                // The cast to ushort is lossless as long as txtUI holds no more than 65535
                // entries.
                return (ushort) this.txtUI.Length;
            }
        }

        public string SubsetName {
            get {
                // Entry 0 serves both as the subset name and as the window caption set in
                // SetUIText.
                return this.txtUI[0];
            }
        }

        /// <summary>
        /// Returns nSubsetID.
        /// </summary>
        public ushort SubsetID {
            get {
                // A constant, so TextID results depend only on CategoryID and the index.
                return nSubsetID;
            }
        }
    }
}

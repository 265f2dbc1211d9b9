/*
 * A Windows Forms user control shows a label, a three-item drop-down and a check box, and exposes
 * their current state through two read-only properties. The constructor builds the child controls
 * from resources, preselects the first drop-down item and sets whether the drop-down can be
 * changed. NodeInfo is a separate holder of flags, a tag object and an index, with no behaviour of
 * its own.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace BradeVel.Drivers.ROC_ETIP
{
    public class NodeInfo
    {
        public bool IsScope;
        public bool IsChild;
        public bool IsArrayInfo;
        public object Tag;
        public int Index;
    }

    public class OFDPanelEx : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label	lblTagStruct;
        private System.Windows.Forms.ComboBox cmbTagStruct;
        private System.Windows.Forms.CheckBox chkOnlyCtrlScope;
        private System.ComponentModel.Container components = null;

        public OFDPanelEx(bool bEnableCtrl)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // This must follow InitializeComponent, because the three items are only added there,
            // and selecting index 0 of an empty list throws.
            cmbTagStruct.SelectedIndex = 0;
            cmbTagStruct.Enabled = bEnableCtrl;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on an explicit dispose, not from a finalizer.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OFDPanelEx));
            this.lblTagStruct = new System.Windows.Forms.Label();
            this.cmbTagStruct = new System.Windows.Forms.ComboBox();
            this.chkOnlyCtrlScope = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblTagStruct
            // 
            this.lblTagStruct.AccessibleDescription = resources.GetString("lblTagStruct.AccessibleDescription");
            this.lblTagStruct.AccessibleName = resources.GetString("lblTagStruct.AccessibleName");
            this.lblTagStruct.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTagStruct.Anchor")));
            this.lblTagStruct.AutoSize = ((bool)(resources.GetObject("lblTagStruct.AutoSize")));
            this.lblTagStruct.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTagStruct.Dock")));
            this.lblTagStruct.Enabled = ((bool)(resources.GetObject("lblTagStruct.Enabled")));
            this.lblTagStruct.Font = ((System.Drawing.Font)(resources.GetObject("lblTagStruct.Font")));
            this.lblTagStruct.Image = ((System.Drawing.Image)(resources.GetObject("lblTagStruct.Image")));
            this.lblTagStruct.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTagStruct.ImageAlign")));
            this.lblTagStruct.ImageIndex = ((int)(resources.GetObject("lblTagStruct.ImageIndex")));
            this.lblTagStruct.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTagStruct.ImeMode")));
            this.lblTagStruct.Location = ((System.Drawing.Point)(resources.GetObject("lblTagStruct.Location")));
            this.lblTagStruct.Name = "lblTagStruct";
            this.lblTagStruct.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTagStruct.RightToLeft")));
            this.lblTagStruct.Size = ((System.Drawing.Size)(resources.GetObject("lblTagStruct.Size")));
            this.lblTagStruct.TabIndex = ((int)(resources.GetObject("lblTagStruct.TabIndex")));
            this.lblTagStruct.Text = resources.GetString("lblTagStruct.Text");
            this.lblTagStruct.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTagStruct.TextAlign")));
            this.lblTagStruct.Visible = ((bool)(resources.GetObject("lblTagStruct.Visible")));
            // 
            // cmbTagStruct
            // 
            this.cmbTagStruct.AccessibleDescription = resources.GetString("cmbTagStruct.AccessibleDescription");
            this.cmbTagStruct.AccessibleName = resources.GetString("cmbTagStruct.AccessibleName");
            this.cmbTagStruct.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmbTagStruct.Anchor")));
            this.cmbTagStruct.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmbTagStruct.BackgroundImage")));
            this.cmbTagStruct.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmbTagStruct.Dock")));
            this.cmbTagStruct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTagStruct.Enabled = ((bool)(resources.GetObject("cmbTagStruct.Enabled")));
            this.cmbTagStruct.Font = ((System.Drawing.Font)(resources.GetObject("cmbTagStruct.Font")));
            this.cmbTagStruct.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbTagStruct.ImeMode")));
            this.cmbTagStruct.IntegralHeight = ((bool)(resources.GetObject("cmbTagStruct.IntegralHeight")));
            this.cmbTagStruct.ItemHeight = ((int)(resources.GetObject("cmbTagStruct.ItemHeight")));
            this.cmbTagStruct.Items.AddRange(new object[] {
                                                              resources.GetString("cmbTagStruct.Items"),
                                                              resources.GetString("cmbTagStruct.Items1"),
                                                              resources.GetString("cmbTagStruct.Items2")});
            this.cmbTagStruct.Location = ((System.Drawing.Point)(resources.GetObject("cmbTagStruct.Location")));
            this.cmbTagStruct.MaxDropDownItems = ((int)(resources.GetObject("cmbTagStruct.MaxDropDownItems")));
            this.cmbTagStruct.MaxLength = ((int)(resources.GetObject("cmbTagStruct.MaxLength")));
            this.cmbTagStruct.Name = "cmbTagStruct";
            this.cmbTagStruct.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmbTagStruct.RightToLeft")));
            this.cmbTagStruct.Size = ((System.Drawing.Size)(resources.GetObject("cmbTagStruct.Size")));
            this.cmbTagStruct.TabIndex = ((int)(resources.GetObject("cmbTagStruct.TabIndex")));
            this.cmbTagStruct.Text = resources.GetString("cmbTagStruct.Text");
            this.cmbTagStruct.Visible = ((bool)(resources.GetObject("cmbTagStruct.Visible")));
            // 
            // chkOnlyCtrlScope
            // 
            this.chkOnlyCtrlScope.AccessibleDescription = resources.GetString("chkOnlyCtrlScope.AccessibleDescription");
            this.chkOnlyCtrlScope.AccessibleName = resources.GetString("chkOnlyCtrlScope.AccessibleName");
            this.chkOnlyCtrlScope.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkOnlyCtrlScope.Anchor")));
            this.chkOnlyCtrlScope.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkOnlyCtrlScope.Appearance")));
            this.chkOnlyCtrlScope.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkOnlyCtrlScope.BackgroundImage")));
            this.chkOnlyCtrlScope.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkOnlyCtrlScope.CheckAlign")));
            this.chkOnlyCtrlScope.Checked = true;
            this.chkOnlyCtrlScope.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOnlyCtrlScope.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkOnlyCtrlScope.Dock")));
            this.chkOnlyCtrlScope.Enabled = ((bool)(resources.GetObject("chkOnlyCtrlScope.Enabled")));
            this.chkOnlyCtrlScope.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkOnlyCtrlScope.FlatStyle")));
            this.chkOnlyCtrlScope.Font = ((System.Drawing.Font)(resources.GetObject("chkOnlyCtrlScope.Font")));
            this.chkOnlyCtrlScope.Image = ((System.Drawing.Image)(resources.GetObject("chkOnlyCtrlScope.Image")));
            this.chkOnlyCtrlScope.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkOnlyCtrlScope.ImageAlign")));
            this.chkOnlyCtrlScope.ImageIndex = ((int)(resources.GetObject("chkOnlyCtrlScope.ImageIndex")));
            this.chkOnlyCtrlScope.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkOnlyCtrlScope.ImeMode")));
            this.chkOnlyCtrlScope.Location = ((System.Drawing.Point)(resources.GetObject("chkOnlyCtrlScope.Location")));
            this.chkOnlyCtrlScope.Name = "chkOnlyCtrlScope";
            this.chkOnlyCtrlScope.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkOnlyCtrlScope.RightToLeft")));
            this.chkOnlyCtrlScope.Size = ((System.Drawing.Size)(resources.GetObject("chkOnlyCtrlScope.Size")));
            this.chkOnlyCtrlScope.TabIndex = ((int)(resources.GetObject("chkOnlyCtrlScope.TabIndex")));
            this.chkOnlyCtrlScope.Text = resources.GetString("chkOnlyCtrlScope.Text");
            this.chkOnlyCtrlScope.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkOnlyCtrlScope.TextAlign")));
            this.chkOnlyCtrlScope.Visible = ((bool)(resources.GetObject("chkOnlyCtrlScope.Visible")));
            // 
            // OFDPanelEx
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.chkOnlyCtrlScope);
            this.Controls.Add(this.cmbTagStruct);
            this.Controls.Add(this.lblTagStruct);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "OFDPanelEx";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }
        #endregion 
        #region property
        public IMPORT_DATA_RANGE Range
        {
            get
            {	
                // The drop-down's item order sets the mapping: index 1 gives NEW and index 2 gives
                // EXISTING, while -1 (no selection) falls to ALL.
                switch(cmbTagStruct.SelectedIndex)
                {
                    case 0:
                        return IMPORT_DATA_RANGE.ALL;
                    case 1:
                        return IMPORT_DATA_RANGE.NEW;
                    case 2:
                        return IMPORT_DATA_RANGE.EXISTING;
                    default:
                        return IMPORT_DATA_RANGE.ALL;
                }
            }
        }

        public bool ImportControllerOnly
        {
            // The check box starts checked, so this is true until the user clears it.
            get{return chkOnlyCtrlScope.Checked;}
        }

        #endregion
    }
}

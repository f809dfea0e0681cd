/*
 * Modal dialog for choosing how names are matched (wildcard, regular expression or not at all) and
 * a FileOnly flag. The constructor fills in localised captions and sets the controls to the values
 * passed in. GetFilterOption then shows the dialog and writes the choice back through its ref
 * arguments.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LControl
{
    /// <summary>
    /// 筛选选项对话框
    /// </summary>
    public class Filter : System.Windows.Forms.Form
    {
        private System.Windows.Forms.RadioButton rbWildcard;
        private System.Windows.Forms.RadioButton rbRegularExp;
        private System.Windows.Forms.RadioButton rbNone;
        private System.Windows.Forms.CheckBox cbFileOnly;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// The dialog opens showing the given match type and FileOnly setting.
        /// </summary>
        public Filter(CmpType type, bool fileOnly)
        {
            InitializeComponent();

            this.Text = LControl_Language.strTB_Property;
            rbWildcard.Text = LControl_Language.strFilter_Wildcard;
            rbRegularExp.Text = LControl_Language.strFilter_RegularExp;
            rbNone.Text = LControl_Language.strFilter_None;
            cbFileOnly.Text = LControl_Language.strFilter_FileOnly;
            btnOK.Text = LControl_Language.strOK;
            btnCancel.Text = LControl_Language.strCancel;

            // A type other than these three leaves every radio button unchecked; pressing OK then
            // yields None through the final else below.
            rbWildcard.Checked = (type == CmpType.Wildcard);
            rbRegularExp.Checked = (type == CmpType.RegularExp);
            rbNone.Checked = (type == CmpType.None);
            cbFileOnly.Checked = fileOnly;
        }

        /// <summary>
        /// Shows the dialog; type and fileOnly receive the choice only when the user presses OK.
        /// </summary>
        public void GetFilterOption(IWin32Window owner, ref CmpType type, ref bool fileOnly)
        {
            // OK comes from btnOK's DialogResult or from Enter through AcceptButton. After
            // ShowDialog the form is only hidden, so its controls can still be read below.
            if (this.ShowDialog(owner) == DialogResult.OK)
            {
                if (rbWildcard.Checked)
                {
                    type = CmpType.Wildcard;
                }
                else if (rbRegularExp.Checked)
                {
                    type = CmpType.RegularExp;
                }
                else
                {
                    type = CmpType.None;
                }
                fileOnly = cbFileOnly.Checked;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbWildcard = new System.Windows.Forms.RadioButton();
            this.rbRegularExp = new System.Windows.Forms.RadioButton();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.cbFileOnly = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbWildcard
            // 
            this.rbWildcard.AutoSize = true;
            this.rbWildcard.Location = new System.Drawing.Point(12, 12);
            this.rbWildcard.Name = "rbWildcard";
            this.rbWildcard.Size = new System.Drawing.Size(150, 16);
            this.rbWildcard.TabIndex = 0;
            // 
            // rbRegularExp
            // 
            this.rbRegularExp.AutoSize = true;
            this.rbRegularExp.Location = new System.Drawing.Point(12, 36);
            this.rbRegularExp.Name = "rbRegularExp";
            this.rbRegularExp.Size = new System.Drawing.Size(150, 16);
            this.rbRegularExp.TabIndex = 1;
            // 
            // rbNone
            // 
            this.rbNone.AutoSize = true;
            this.rbNone.Location = new System.Drawing.Point(12, 60);
            this.rbNone.Name = "rbNone";
            this.rbNone.Size = new System.Drawing.Size(150, 16);
            this.rbNone.TabIndex = 2;
            // 
            // cbFileOnly
            // 
            this.cbFileOnly.AutoSize = true;
            this.cbFileOnly.Location = new System.Drawing.Point(12, 90);
            this.cbFileOnly.Name = "cbFileOnly";
            this.cbFileOnly.Size = new System.Drawing.Size(150, 16);
            this.cbFileOnly.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(116, 120);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            // 
            // Filter
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 155);
            this.Controls.Add(this.rbWildcard);
            this.Controls.Add(this.rbRegularExp);
            this.Controls.Add(this.rbNone);
            this.Controls.Add(this.cbFileOnly);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Filter";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
